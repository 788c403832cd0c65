using UnityEngine;

namespace Fabric.Core.Code.Utils
{
    /// <summary>
    /// Default audio clip loader, uses resources
    /// </summary>
    public class ResourceAudioClipLoader : IAudioClipLoader
    {
        /// <summary>
        /// Tries to load a clip
        /// </summary>
        /// <param name="audioClipReference">Clip name/reference</param>
        /// <param name="clip">The loaded clip, null if clip failed to load</param>
        /// <returns>True if successful and false otherwise</returns>
        public bool TryLoadClip(string audioClipReference, out AudioClip clip)
        {
            // Resources.Load returns a plain Object, so an asset found under this name but of
            // another type becomes null here and counts as a failed load.
            clip = Resources.Load(audioClipReference) as AudioClip;
            return clip != null;
        }

        /// <summary>
        /// Unloads a clip once it is no longer needed
        /// </summary>
        /// <param name="clip">The clip to unload</param>
        public void UnloadClip(AudioClip clip)
        {
            // Frees the clip's loaded data; a later load of the same reference reads it again.
            Resources.UnloadAsset(clip);
        }
    }
}
