/*
 * Hands audio playback between two AudioSources so a component can jump to a new time, or switch
 * at a scheduled moment, with a crossfade instead of a cut. AudioSlicer owns two AudioSlice
 * objects and toggles between them. Each switch ends or fades out the current slice, then starts
 * the other one and repoints the component's AudioSource and LoopIndex at it. Init must succeed
 * before any other call, because the slice list is filled only there. Update must run every frame,
 * since slice volumes follow their fade parameters only when it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	internal class AudioSlice
	{
		public Component _component;
		public AudioSource _audioSource;

		bool _stopping;
		
		InterpolatedDelayParameter _fadeParameter = new InterpolatedDelayParameter(0.0f);
		protected System.Random _random = new System.Random();

		float _volume = 1.0f;
		float _pitch = 1.0f;
		
		public AudioSlice()
		{
		}

		public void SetTime(float time, float fadeInTime, float fadeInCurve)
		{
			_fadeParameter.SetTarget((float)AudioSettings.dspTime, 1.0f, fadeInTime, fadeInCurve, 0.0f);
			_audioSource.time = time;
			// The volume is the fade level times the context volume times the slice's own volume;
			// with a fade value of 0.5 and a context volume of 0.8, the source gets 0.4.
			_audioSource.volume = _fadeParameter.Get((float)AudioSettings.dspTime) * _component.UpdateContext._volume * _volume;
			_audioSource.pitch = _component.UpdateContext._pitch * _pitch;
			_audioSource.Play();
			_stopping = false;
		}

		public void Stop(float fadeOutTime, float fadeOutCurve)
		{
			_fadeParameter.SetTarget((float)AudioSettings.dspTime, 0.0f, fadeOutTime, fadeOutCurve, 0.0f);
			// The source keeps playing while the fade runs; Update stops it once the fade reaches
			// 0.
			_stopping = true;
		}

		public void SetScheduledStartTime(float time, double startTime, float fadeInTime, float fadeInCurve)
		{
			// The same offset that is passed to PlayScheduled is given to the fade as its last
			// argument, so the fade is set up against the scheduled start rather than the current
			// time.
			_fadeParameter.SetTarget((float)AudioSettings.dspTime, 1.0f, fadeInTime, fadeInCurve, (float)startTime);
			_audioSource.volume = _fadeParameter.Get((float)AudioSettings.dspTime) * _component.UpdateContext._volume * _volume;
			_audioSource.pitch = _component.UpdateContext._pitch * _pitch;
			_audioSource.time = time;
			_audioSource.PlayScheduled(AudioSettings.dspTime + startTime);
			_stopping = false;
		}

		public void SetScheduledStartTime(float time, double startTime)
		{
			// Resetting the fade to 1 means this slice plays at full fade level; its volume is
			// applied on the next Update.
			_fadeParameter.Reset(1.0f);
			_audioSource.pitch = _component.UpdateContext._pitch * _pitch;
            _audioSource.time = time;
            _audioSource.PlayScheduled(AudioSettings.dspTime + startTime);
            _stopping = false;
		}

		public void SetScheduledEndTime(double time, float fadeOutTime, float fadeOutCurve)
		{
			// This overload and the one below do not set _stopping, so Update never stops the
			// source; it ends at its scheduled end instead.
			_audioSource.SetScheduledEndTime(AudioSettings.dspTime + time);
			_fadeParameter.SetTarget((float)AudioSettings.dspTime, 0.0f, fadeOutTime, fadeOutCurve, (float)time);
		}

        public void SetScheduledEndTime(double time)
        {
            _audioSource.SetScheduledEndTime(AudioSettings.dspTime + time);
        }

        public void Update()
		{
			_audioSource.volume = _fadeParameter.Get((float)AudioSettings.dspTime) * _component.UpdateContext._volume * _volume;
			_audioSource.pitch = _component.UpdateContext._pitch * _pitch;	
			
			// Only a slice that Stop has marked is stopped here.
			if (_stopping && _fadeParameter.HasReachedTarget())
			{
				_audioSource.Stop();	
			}
		}
	}
	
	
	internal class AudioSlicer
	{
		int _audioSliceIndex = 0;
		AudioComponent _audioComponent = null;
		List<AudioSlice> _audioSlices = new List<AudioSlice>(2);

		public AudioSlicer()
		{
		}

		public void Init(AudioComponent audioComponent)
		{
			// On this early return the slice list stays empty.
			if( audioComponent == null || audioComponent.AudioSource == null) {
			    return;	
			}
		
			_audioComponent = audioComponent;
			
			_audioSlices.Add(new AudioSlice());
			_audioSlices.Add(new AudioSlice());
	
			_audioSlices[0]._component = _audioComponent;
			_audioSlices[0]._audioSource = _audioComponent.AudioSource;

			_audioSlices[1]._component = _audioComponent;
            			
			// When at least two loop regions exist, the second slice reuses LoopRegions[1].
			// Otherwise a new source is added to the same GameObject with the same clip and
			// playOnAwake off.
			if (_audioComponent.LoopRegions != null && _audioComponent.LoopRegions.Length > 1)
			{
				_audioSlices[1]._audioSource = _audioComponent.LoopRegions[1];
			}
			else
			{
				_audioSlices[1]._audioSource = _audioComponent.AudioSourceGameObject.AddComponent<AudioSource>();
				_audioSlices[1]._audioSource.playOnAwake = false;
				_audioSlices[1]._audioSource.timeSamples = 0;
				_audioSlices[1]._audioSource.time = 0;
				_audioSlices[1]._audioSource.clip = _audioComponent.AudioClip;
			}
	
			_audioSliceIndex = 0;
			_audioComponent.LoopIndex = _audioSliceIndex;
		}
		
		public AudioSlice GetCurrentAudioSlice()
		{
			return _audioSlices[_audioSliceIndex];
		}
		
		public void SetTime(float time, float fadeIn, float fadeOut)
		{
			AudioSlice audioSlice = GetCurrentAudioSlice();
			audioSlice.Stop(fadeOut, 0.5f);

			// With two slices the index alternates 0, 1, 0; for example, from index 0 slice 0
			// fades out and slice 1 becomes the component's source.
			_audioSliceIndex++;
			if (_audioSliceIndex >= _audioSlices.Count)
			{
				_audioSliceIndex = 0;
			}

			audioSlice = _audioSlices[_audioSliceIndex];
			_audioComponent.LoopIndex = _audioSliceIndex;
			
			_audioComponent.AudioSource = audioSlice._audioSource;
			
			audioSlice.SetTime(time, fadeIn, 0.5f);
		}
	
		public void SetScheduledTime(float time, double scheduledTime, float fadeIn, float fadeOut)
		{
			AudioSlice audioSlice = GetCurrentAudioSlice();
			audioSlice.SetScheduledEndTime(scheduledTime, fadeOut, 0.5f);

			_audioSliceIndex++;
			if (_audioSliceIndex >= _audioSlices.Count)
			{
				_audioSliceIndex = 0;
			}

			audioSlice = _audioSlices[_audioSliceIndex];
			_audioComponent.LoopIndex = _audioSliceIndex;
			
			_audioComponent.AudioSource = audioSlice._audioSource;
			
			audioSlice.SetScheduledStartTime(time, scheduledTime, fadeIn, 0.5f);
		}
        
		public void SetScheduledTime(float time, double scheduledTime, double endOffset = 0.0)
		{
			AudioSlice audioSlice = GetCurrentAudioSlice();
			// The old slice ends endOffset seconds after the new one starts. With scheduledTime
			// 2.0 and endOffset 0.1, the new slice starts 2.0 s from now and the old one stops at
			// 2.1 s, so they overlap by 0.1 s.
			audioSlice.SetScheduledEndTime(scheduledTime + endOffset);

			_audioSliceIndex++;
			if (_audioSliceIndex >= _audioSlices.Count)
			{
				_audioSliceIndex = 0;
			}

			audioSlice = _audioSlices[_audioSliceIndex];
            _audioComponent.LoopIndex = _audioSliceIndex;
			
			_audioComponent.AudioSource = audioSlice._audioSource;
			
			audioSlice.SetScheduledStartTime(time, scheduledTime);
		}

		public void Update()
		{
			// Both slices are updated every frame, so the outgoing slice keeps fading while the
			// incoming one plays.
			for (int slice = 0; slice < _audioSlices.Count; ++slice)
			{
				_audioSlices[slice].Update();
			}
		}
	}
}
