using UnityEngine;

namespace Fabric.Core.Code.Utils
{
    /// <summary>
    /// Provides options for loading and unloading clips during runtime. 
    /// Implement this if you want to use assetbundles.
    /// </summary>
    public interface IAudioClipLoader
    {
        /// <summary>
        /// Tries to load a clip
        /// </summary>
        /// <param name="audioClipReference">Clip name/reference</param>
        /// <param name="clip">The loaded clip, null if clip failed to load</param>
        /// <returns>True if successful and false otherwise</returns>
        bool TryLoadClip(string audioClipReference, out AudioClip clip);

        /// <summary>
        /// Unloads a clip once it is no longer needed
        /// </summary>
        /// <param name="clip">The clip to unload</param>
        void UnloadClip(AudioClip clip);
    }
}
