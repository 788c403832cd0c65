// Does the engine's part (creates the game object, sends Start and Update each frame, advances the
// audio clock) and a game script's calls: dotnet run --project example -- <clip name> <seconds> [<seconds>...]
using System;
using System.Globalization;
using System.Linq;
using Fabric;
using Fabric.Core.Code.Utils;
using UnityEngine;

// Loads the named clip, starts an AudioComponent on it, then makes each timing call in turn and
// prints both playback sources for eight frames after each call. The clip is unloaded at the end.
var loader = new ResourceAudioClipLoader();
// Both checks must pass before anything runs, so times[0] always exists later on.
if (args.Length < 2 || !loader.TryLoadClip(args[0], out AudioClip clip))
{
	Console.WriteLine("No audio clip of that name under Resources/; give: <clip name> <seconds> [<seconds>...]");
	return 1;
}

var gameObject = new GameObject();
var component = gameObject.AddComponent<AudioComponent>();
component.AudioClip = clip;
gameObject.SendMessage("Start");
// Run fills the second slot with whichever source a call switches to, placing it at LoopIndex.
AudioSource[] sources = { component.AudioSource, null };

// Invariant culture makes "1.5" parse the same whatever the machine's locale.
float[] times = args.Skip(1).Select(arg => float.Parse(arg, CultureInfo.InvariantCulture)).ToArray();
foreach (float time in times)
{
	Run($"SetTime({time}, 0.5, 0.5)", () => component.SetTime(time, 0.5f, 0.5f));
}
Run($"SetScheduledTime({times[0]}, 0.3, 0.2, 0.2)", () => component.SetScheduledTime(times[0], 0.3, 0.2f, 0.2f));
Run($"SetScheduledTime({times[0]}, 0.3, 0.1)", () => component.SetScheduledTime(times[0], 0.3, 0.1));

loader.UnloadClip(clip);
Console.WriteLine($"{clip.name}: {clip.loadState}");
return 0;

void Run(string call, Action action)
{
	Console.WriteLine(call);
	action();
	sources[component.LoopIndex] = component.AudioSource;
	for (int frame = 0; frame < 8; frame++)
	{
		// The clock moves before Update so each frame sees 0.1 s elapsed. Eight frames cover 0.8
		// s, which is longer than any fade passed here.
		AudioSettings.dspTime += 0.1;
		gameObject.SendMessage("Update");
		Console.WriteLine($"  clock {AudioSettings.dspTime:0.0}" + string.Concat(sources.Select((source, index) =>
			$" | source {index}: time {source.time:0.00} volume {source.volume:0.00} {(source.isPlaying ? "playing" : "stopped")}")));
	}
}
