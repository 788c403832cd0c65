using UnityEngine;

namespace Fabric
{
	/// <summary>
	/// Base of the audio components, called by the engine.
	/// </summary>
	public class Component : MonoBehaviour
	{
		public UpdateContext UpdateContext { get; } = new UpdateContext();
	}

	/// <summary>
	/// Volume and pitch that scale every source of a component; game code sets them.
	/// </summary>
	public class UpdateContext
	{
		public float _volume = 1.0f;
		public float _pitch = 1.0f;
	}
}
