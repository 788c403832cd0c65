// A plain stand-in for the Unity engine's UnityEngine namespace, which can't run here: only the
// members that the project's scripts, the example and the tests call. It is not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component
	{
	}

	public class SerializeField : Attribute
	{
	}

	public class GameObject : Object
	{
		readonly List<Component> _components = new List<Component>();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			_components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the method of that name on each component, as the engine does for Start and Update.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in _components.ToArray())
			{
				component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			}
		}
	}

	public static class AudioSettings
	{
		/// <summary>
		/// The audio clock in seconds; the host (the example or a test) advances it.
		/// </summary>
		public static double dspTime;
	}

	public enum AudioDataLoadState
	{
		Unloaded,
		Loaded
	}

	public class AudioClip : Object
	{
		public AudioDataLoadState loadState { get; set; }
	}

	/// <summary>
	/// Plays from its start time on the audio clock until its end time or Stop.
	/// </summary>
	public class AudioSource : Component
	{
		double? _start;
		double _end;
		float _time;

		public AudioClip clip { get; set; }
		public int timeSamples { get; set; }
		public float volume { get; set; } = 1.0f;
		public float pitch { get; set; } = 1.0f;
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying => _start <= AudioSettings.dspTime && AudioSettings.dspTime < _end;

		/// <summary>
		/// The position in the clip: where it was set, moved on by the clock while the source plays.
		/// </summary>
		public float time
		{
			get => _start == null ? _time : _time + (float)(Math.Max(0.0, Math.Min(AudioSettings.dspTime, _end) - _start.Value) * pitch);
			set => _time = value;
		}

		public void Play() => PlayScheduled(AudioSettings.dspTime);

		public void PlayScheduled(double time)
		{
			_start = time;
			_end = double.PositiveInfinity;
		}

		public void SetScheduledEndTime(double time) => _end = time;

		public void Stop() => _start = null;
	}

	public static class Resources
	{
		/// <summary>
		/// Loads the file under ./Resources whose name, less its extension, is path: an audio file
		/// as a loaded AudioClip, any other as a plain Object; null where there is none.
		/// </summary>
		public static Object Load(string path)
		{
			string wanted = Path.Combine("Resources", path);
			string folder = Path.GetDirectoryName(wanted);
			string file = Directory.Exists(folder) ? Directory.EnumerateFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(wanted)) : null;
			if (file == null)
			{
				return null;
			}
			Object asset = new[] { ".wav", ".ogg", ".mp3" }.Contains(Path.GetExtension(file).ToLowerInvariant()) ? new AudioClip { loadState = AudioDataLoadState.Loaded } : new Object();
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static void UnloadAsset(Object asset)
		{
			if (asset is AudioClip clip)
			{
				clip.loadState = AudioDataLoadState.Unloaded;
			}
		}
	}
}
