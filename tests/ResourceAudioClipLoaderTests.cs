/*
 * Builds a temporary Resources folder and checks that the loader finds audio files by bare name,
 * rejects missing and non-audio files, and loads again after unloading.
 */
using System.IO;
using Fabric.Core.Code.Utils;
using UnityEngine;
using Xunit;

namespace Fabric.Tests
{
	public class ResourceAudioClipLoaderTests
	{
		[Fact]
		public void LoadsAudioFilesAndUnloadsThem()
		{
			string folder = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(folder, "Resources"));
			File.WriteAllBytes(Path.Combine(folder, "Resources", "theme.ogg"), new byte[8]);
			File.WriteAllText(Path.Combine(folder, "Resources", "notes.txt"), "text");
			// The loader resolves Resources/ against the current directory, so the test moves
			// there first.
			Directory.SetCurrentDirectory(folder);
			IAudioClipLoader loader = new ResourceAudioClipLoader();

			Assert.True(loader.TryLoadClip("theme", out AudioClip clip));
			Assert.Equal("theme", clip.name);
			Assert.Equal(AudioDataLoadState.Loaded, clip.loadState);
			Assert.False(loader.TryLoadClip("missing", out AudioClip missing));
			Assert.Null(missing);
			// A name whose file exists but is not audio still fails and yields a null clip.
			Assert.False(loader.TryLoadClip("notes", out AudioClip notes));
			Assert.Null(notes);

			loader.UnloadClip(clip);
			Assert.Equal(AudioDataLoadState.Unloaded, clip.loadState);
			// Unloading does not block a later load of the same name.
			Assert.True(loader.TryLoadClip("theme", out AudioClip again));
			Assert.Equal(AudioDataLoadState.Loaded, again.loadState);
		}
	}
}
