/*
 * Tests for music, ambience, volume settings and sound effects on the objects that
 * Program.BuildHoldAll creates, reached through Grid. The constructor clears SaveGame and builds
 * this sound setup, and Dispose clears SaveGame again and refinds Grid, so each test starts from
 * default volumes. Level tests register scenes M_L1 and M_L2, which build Music and Ambient
 * objects, and they check what carries over or stops when Application.LoadLevel changes scene.
 * Effect tests inspect the AudioSource components on Grid.SFX, and Playing picks the one playing a
 * given clip.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Music, ambience, volumes and sound effects through Grid and scene 0's HoldAll as the example builds it.
public class SoundTests : GameTest
{
	public SoundTests()
	{
		SaveGame.DeleteAll();
		StartSound();
	}

	// leaves Grid with the volumes and switches a new program starts with, for the tests that follow
	public override void Dispose()
	{
		SaveGame.DeleteAll();
		NewGrid();
		base.Dispose();
	}

	// scene 0's sound objects, the saved game loaded as Loader does, and Grid found afresh as a new program would
	static void StartSound()
	{
		Program.BuildHoldAll();
		SteamUnity.Init();
		// Grid is found only after the saved game has been loaded, so it picks up the stored
		// volumes.
		NewGrid();
	}

	static AudioSource Playing(string clipName)
	{
		// SingleOrDefault returns null when no source plays the clip and throws if two do, so each
		// test keeps one source per clip at a time.
		return Grid.SFX.GetComponents<AudioSource>().SingleOrDefault(s => s.isPlaying && s.clip.name == clipName);
	}

	[Fact]
	public void MusicFadesInItsLevelsClipAndGoesOnInALevelWithTheSameClip()
	{
		Host.AddScene("M_L1", () => new GameObject("Music").AddComponent<Music>());
		Host.AddScene("M_L2", () => new GameObject("Music").AddComponent<Music>());
		Host.StartScene("M_L1");
		Host.Frame();
		AudioSource music = Grid.Musics.MusicAudioSource;
		Assert.Equal("Midgard_Theme", music.clip.name);
		// The music starts almost silent and reaches the 0.5 MusicVolume after 60 frames.
		Assert.True(music.isPlaying && music.volume < 0.1f);
		Host.Frames(60);
		Assert.Equal(0.5f, Grid.MusicVolume);
		Assert.Equal(0.5f, music.volume, 2);

		music.Stop(); // playing it again would show as a restart
		Application.LoadLevel("M_L2");
		Host.Frames(2);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void AmbientPlaysItsLevelsAmbienceOrStopsIt()
	{
		Host.AddScene("M_L1", () => new GameObject("Ambient").AddComponent<Ambient>());
		Host.AddScene("M_L2", () => new GameObject("Ambient").AddComponent<Ambient>().m_stopAmbient = true);
		Host.StartScene("M_L1");
		Host.Frames(30);
		AudioSource ambient = Grid.Ambients.AmbientAudioSource;
		Assert.Equal("Midgard_Forest", ambient.clip.name);
		// The ambience plays at or above AmbientVolume, which is 0.3.
		Assert.True(ambient.isPlaying && ambient.volume >= Grid.AmbientVolume);
		Assert.Equal(0.3f, Grid.AmbientVolume);

		Application.LoadLevel("M_L2");
		Host.Frames(2);
		Assert.False(ambient.isPlaying);
	}

	[Fact]
	public void FadeOutAndMuffleReachMusicAndAmbienceUntilTheNextTrack()
	{
		Action build = () => { new GameObject("Music").AddComponent<Music>(); new GameObject("Ambient").AddComponent<Ambient>(); };
		Host.AddScene("M_L1", build);
		Host.AddScene("M_L2", build);
		Host.StartScene("M_L1");
		Host.Frames(60);
		Grid.m_fadeOutTheMusic = true;
		Grid.m_muffleTheMusic = true;
		Host.Frames(60);
		AudioLowPassFilter[] filters = { Grid.Musics.GetComponent<AudioLowPassFilter>(), Grid.Ambients.GetComponent<AudioLowPassFilter>() };
		// After 60 frames of fading out, music and ambience are both at zero volume and both
		// low-pass filters are on.
		Assert.True(Grid.Musics.MusicAudioSource.volume <= 0f && Grid.Ambients.AmbientAudioSource.volume <= 0f);
		Assert.True(filters.All(f => f.enabled));

		Grid.m_demuffleMusicOnNextTrack = true;
		Host.Frame();
		// The demuffle request waits for the next track: a frame alone leaves the filters on, and
		// only loading M_L2 clears the fade flag and the filters.
		Assert.True(filters.All(f => f.enabled));
		Application.LoadLevel("M_L2");
		Host.Frames(2);
		Assert.False(Grid.m_fadeOutTheMusic || filters.Any(f => f.enabled));
	}

	[Fact]
	public void VolumeCountersWrapAndTheSavedVolumesComeBackOnANewStart()
	{
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		// The orthographic camera at z -10 faces the three counters at x -2, 0 and 2, so clicks
		// can reach their BoxColliders, and the counter's index gives its sound type.
		camera.AddComponent<Camera>().orthographicSize = 5f;
		camera.transform.position = new Vector3(0f, 0f, -10f);
		UI_Text_CountTo10[] counters = new UI_Text_CountTo10[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject text = new GameObject("Volume" + i, typeof(TextMesh), typeof(BoxCollider));
			text.transform.position = new Vector3(i * 2f - 2f, 0f, 0f);
			counters[i] = text.AddComponent<UI_Text_CountTo10>();
			counters[i].m_soundType = (UI_Text_CountTo10.SOUND_TYPE)i;
		}
		Host.Frame();
		Assert.All(counters, c => Assert.Equal("10", c.GetComponent<TextMesh>().text));

		// left click raises, right click lowers, both wrap
		foreach (int button in new[] { 0, 1, 1 }) Click(counters[0].gameObject, button);
		Click(counters[1].gameObject, 0);
		foreach (int button in new[] { 0, 0, 0 }) Click(counters[2].gameObject, button);
		// Counter 0 goes 10, 0, 10, 9, counter 1 goes 10 to 0, and counter 2 goes 10, 0, 1, 2. The
		// music at 0.9 and the stored ambience at 0.2 show that types 0 and 2 are music and
		// ambience.
		Assert.Equal(new[] { 9, 0, 2 }, counters.Select(c => c.counter));
		Assert.Equal(0.9f, Grid.Musics.MusicAudioSource.volume, 4);
		Assert.Equal(0.2f, SaveGame.GetFloat("Ambient Volume", 1f), 4);

		Host.Quit();
		Host.Reset();
		SaveGame.DeleteAll();
		Program.RegisterScenes();
		StartSound();
		// A new start with the same data restores 0.9, 0 and 0.2, rounded to absorb float error.
		Assert.Equal(new[] { 0.9f, 0f, 0.2f }, new[] { Grid.MusicVolume, Grid.SFXVolume, Grid.AmbientVolume }.Select(v => (float)Math.Round(v, 4)));
	}

	[Fact]
	public void SoundEffectsPlayByNameStopByNameAndTagAndReportUnknownNames()
	{
		Grid.SFXVolume = 0.5f;
		Grid.SFX.PlaySFX("Cursor_Click");
		Grid.SFX.PlaySFX("Swim", "girl");
		Grid.SFX.PlaySFX("Swim", "crow", false, null, 0.5f);
		Assert.Equal(0.5f, Playing("Cursor_Click").volume);
		// Both Swim sources loop. With SFXVolume 0.5 the crow's extra factor 0.5 gives 0.25, and
		// stopping Swim with the girl tag leaves only the crow's source.
		Assert.Equal(new[] { 0.5f, 0.25f }, Grid.SFX.GetComponents<AudioSource>().Where(s => s.isPlaying && s.loop).Select(s => s.volume));

		Grid.SFX.StopSFX("Swim", "girl");
		Assert.Equal(0.25f, Playing("Swim").volume);
		Grid.SFX.StopSFX("Cursor_Click");
		Assert.Null(Playing("Cursor_Click"));

		Grid.SFX.PlaySFXRandom(new[] { "PoemScreens_Click1", "PoemScreens_Click2" });
		// Exactly one of the two clips plays.
		Assert.True(Playing("PoemScreens_Click1") != null ^ Playing("PoemScreens_Click2") != null);

		int sources = Grid.SFX.GetComponents<AudioSource>().Length;
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		Grid.SFX.PlaySFX("Thunder", "sky");
		Console.SetOut(stdout);
		Assert.Contains("Thunder", log.ToString());
		// An unknown clip name is logged with the name and adds no AudioSource.
		Assert.Equal(sources, Grid.SFX.GetComponents<AudioSource>().Length);
	}

	[Fact]
	public void PlayingSoundIsRestartedOnlyWhenAsked()
	{
		Grid.SFX.PlaySFX("EndLevel");
		Host.Frame(1.5f);
		Grid.SFX.PlaySFX("EndLevel");
		Host.Frame(1f);
		// Played again without the restart flag, the clip keeps running and has ended 2.5f after
		// the first call. With true it restarts and is still playing at the same point.
		Assert.Null(Playing("EndLevel"));

		Grid.SFX.PlaySFX("EndLevel");
		Host.Frame(1.5f);
		Grid.SFX.PlaySFX("EndLevel", null, true);
		Host.Frame(1f);
		Assert.NotNull(Playing("EndLevel"));
	}

	[Fact]
	public void PassedSourcePlaysTheClipItselfAndLoopSoundLoops()
	{
		AudioSource rune = new GameObject("Rune").AddComponent<AudioSource>();
		Grid.SFX.PlaySFXRandom(new[] { "Cursor_Hover" }, "rune", true, rune, 1f);
		Assert.True(rune.isPlaying && rune.clip.name == "Cursor_Hover" && !rune.loop);
		// A passed source plays the clip itself, without looping and with no Grid.SFX source used.
		Assert.Null(Playing("Cursor_Hover"));

		AudioSource beam = new GameObject("Beam").AddComponent<AudioSource>();
		Grid.SFX.PlayLoopSFX(beam, "EndLevel");
		Host.Frame(3f);
		// The looping clip still plays after 3f, past the 2.5f at which the non-looping EndLevel
		// had stopped above.
		Assert.True(beam.isPlaying && beam.clip.name == "EndLevel");
	}
}
