using UnityEngine;

namespace Fabric
{
    /// <summary>
    /// Parameter data for a modular synth.
    /// </summary>
    [System.Serializable]
    public class ModularSynthParameterData
    {
        /// <summary>
        /// Name identifying which synth parameter this entry sets.
        /// </summary>
        [SerializeField]
        public string _name;

        [SerializeField]
        public float _value;
    }
}
