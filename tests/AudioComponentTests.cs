/*
 * Drives an AudioComponent through its switch and fade calls by stepping the audio clock and
 * sending Update. Each test then reads volume, time and play state off the outgoing and incoming
 * sources.
 */
using UnityEngine;
using Xunit;

namespace Fabric.Tests
{
	/// <summary>
	/// Drives an AudioComponent on a GameObject as the example does; one class, as the audio clock is shared.
	/// </summary>
	public class AudioComponentTests
	{
		readonly GameObject _gameObject = new GameObject();
		readonly AudioComponent _component;

		public AudioComponentTests()
		{
			// xUnit builds a new instance for each test, so the static clock restarts at zero
			// every time.
			AudioSettings.dspTime = 0.0;
			_component = _gameObject.AddComponent<AudioComponent>();
		}

		void Frame(double seconds)
		{
			// The clock moves first so that Update measures the whole step.
			AudioSettings.dspTime += seconds;
			_gameObject.SendMessage("Update");
		}

		/// <summary>
		/// Starts the component and plays its second source at full volume; returns that source.
		/// </summary>
		AudioSource StartPlaying()
		{
			_gameObject.SendMessage("Start");
			// Zero fades let one frame finish the switch, so each test begins from a single steady
			// source.
			_component.SetTime(0.0f, 0.0f, 0.0f);
			Frame(0.1);
			return _component.AudioSource;
		}

		[Fact]
		public void SetTimeCrossfadesAndStopsTheOutgoingSource()
		{
			AudioSource outgoing = StartPlaying();
			_component.SetTime(2.0f, 1.0f, 1.0f);
			AudioSource incoming = _component.AudioSource;
			// Halfway through both one-second fades, each source sits at 0.5.
			Frame(0.5);
			Assert.Equal(0.5f, outgoing.volume, 0.01f);
			Assert.Equal(0.5f, incoming.volume, 0.01f);
			Assert.True(outgoing.isPlaying);

			// A target volume raised mid-fade is picked up, and the incoming source ends at 0.8.
			// Its time of 3.1 is the start of 2.0 plus 1.1 s of frames.
			_component.UpdateContext._volume = 0.8f;
			Frame(0.6);
			Assert.Equal(0.8f, incoming.volume, 0.001f);
			Assert.Equal(3.1f, incoming.time, 0.01f);
			Assert.True(incoming.isPlaying);
			Assert.False(outgoing.isPlaying);
			Assert.NotSame(outgoing, incoming);
			// StartPlaying left index 1 active, so this crossfade switches back to 0.
			Assert.Equal(0, _component.LoopIndex);
		}

		[Fact]
		public void SetScheduledTimeWithFadesSwitchesAtTheScheduledPoint()
		{
			AudioSource outgoing = StartPlaying();
			_component.SetScheduledTime(1.0f, 0.5, 0.2f, 0.2f);
			AudioSource incoming = _component.AudioSource;
			// The switch waits 0.5 s. At 0.6 s the incoming source is 0.1 s into its 0.2 s
			// fade-in, which gives a volume of 0.5.
			Frame(0.3);
			Assert.False(incoming.isPlaying);
			Assert.Equal(0.0f, incoming.volume);
			Assert.True(outgoing.isPlaying);

			Frame(0.3);
			Assert.True(incoming.isPlaying);
			Assert.Equal(0.5f, incoming.volume, 0.01f);
			Assert.False(outgoing.isPlaying);
			Frame(0.2);
			Assert.Equal(1.0f, incoming.volume);
		}

		[Fact]
		public void SetScheduledTimeWithEndOffsetOverlapsBothSources()
		{
			AudioSource outgoing = StartPlaying();
			_component.SetScheduledTime(1.0f, 0.5, 0.2);
			AudioSource incoming = _component.AudioSource;
			Frame(0.3);
			Assert.False(incoming.isPlaying);
			// The overload without fade times leaves the incoming source at full volume. Both
			// sources then play together for a while after the switch.
			Assert.Equal(1.0f, incoming.volume);

			Frame(0.3);
			Assert.True(incoming.isPlaying);
			Assert.True(outgoing.isPlaying);
			Frame(0.2);
			Assert.False(outgoing.isPlaying);
			Assert.True(incoming.isPlaying);
		}

		[Fact]
		public void SetTimeSwitchesToTheSecondLoopRegion()
		{
			AudioSource[] loopRegions = { _gameObject.AddComponent<AudioSource>(), _gameObject.AddComponent<AudioSource>() };
			_component.LoopRegions = loopRegions;
			_gameObject.SendMessage("Start");
			Assert.Same(loopRegions[0], _component.AudioSource);

			// With zero fades the switch to region 1 happens inside the call, with no frame
			// needed.
			_component.SetTime(1.0f, 0.0f, 0.0f);
			Assert.Same(loopRegions[1], _component.AudioSource);
			Assert.True(loopRegions[1].isPlaying);
		}
	}
}
