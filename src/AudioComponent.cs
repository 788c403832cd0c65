using UnityEngine;

namespace Fabric
{
	/// <summary>
	/// Plays its clip through audio sources on its game object, switched by an AudioSlicer.
	/// </summary>
	public class AudioComponent : Component
	{
		AudioSlicer _audioSlicer;

		/// <summary>
		/// The source of the current slice.
		/// </summary>
		public AudioSource AudioSource { get; set; }

		/// <summary>
		/// Optional sources; with two or more the slicer reuses the second.
		/// </summary>
		public AudioSource[] LoopRegions { get; set; }

		public GameObject AudioSourceGameObject => gameObject;

		public AudioClip AudioClip { get; set; }

		/// <summary>
		/// Index of the current slice.
		/// </summary>
		public int LoopIndex { get; set; }

		void Start()
		{
			if (LoopRegions != null && LoopRegions.Length > 0)
			{
				AudioSource = LoopRegions[0];
			}
			else
			{
				AudioSource = gameObject.AddComponent<AudioSource>();
				AudioSource.playOnAwake = false;
				AudioSource.clip = AudioClip;
			}
			_audioSlicer = new AudioSlicer();
			_audioSlicer.Init(this);
		}

		void Update()
		{
			_audioSlicer.Update();
		}

		public void SetTime(float time, float fadeIn, float fadeOut)
		{
			_audioSlicer.SetTime(time, fadeIn, fadeOut);
		}

		public void SetScheduledTime(float time, double scheduledTime, float fadeIn, float fadeOut)
		{
			_audioSlicer.SetScheduledTime(time, scheduledTime, fadeIn, fadeOut);
		}

		public void SetScheduledTime(float time, double scheduledTime, double endOffset = 0.0)
		{
			_audioSlicer.SetScheduledTime(time, scheduledTime, endOffset);
		}
	}
}
