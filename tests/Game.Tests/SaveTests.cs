/*
 * Tests that saved progress, settings and achievements outlast a simulated restart, and that
 * achievements reach the Steam client as well as SaveGame. Every test except the marshalling one
 * calls Boot first and may call Restart, which tears the host down and boots again on the same
 * data folder, so a value read after Restart has to come back from stored data. Achievement checks
 * compare the local record from Achievements with the flag read back from SteamUserStats through
 * OnSteam. The last test needs no Steam client and only round-trips callback structs through
 * unmanaged memory.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Steamworks;
using UnityEngine;
using Xunit;

// Saved progress through SaveGame and the Steam client's remote storage, and the achievements.
public class SaveTests : GameTest
{
	public SaveTests()
	{
		// a new program: the Steam client holds nothing in memory yet
		SteamAPI.Shutdown();
	}

	// the start as Loader makes it
	static void Boot()
	{
		// Each test boots itself after the constructor has shut the Steam API down, so the client
		// starts every test empty.
		SteamUnity.Init();
	}

	// quits, forgets the world and memory, and starts again with the same data folder
	static void Restart()
	{
		// The order matters: the host quits and resets before SaveGame is cleared, and scenes are
		// registered again before Boot, so Boot runs on a fresh host as at program start.
		Host.Quit();
		Host.Reset();
		SaveGame.DeleteAll();
		Program.RegisterScenes();
		Boot();
	}

	static LevelData NewLevelData()
	{
		return new GameObject("LevelData").AddComponent<LevelData>();
	}

	/// <summary>
	/// Looks the achievement up on the Steam client by the enum member's name and returns the flag
	/// the client reports, not the local record.
	/// </summary>
	static bool OnSteam(Achievements.ACH_NAMES name)
	{
		bool achieved;
		SteamUserStats.GetAchievement(name.ToString(), out achieved);
		return achieved;
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Boot();
		LevelData data = NewLevelData();
		data.Save_Level(4);
		data.Save_World(3);
		Restart();
		// The data file must exist in the folder the test base provides, since only it carries the
		// values over Restart.
		Assert.True(File.Exists(Path.Combine(m_dataDir, "savegame.dat")));
		data = NewLevelData();
		Assert.Equal(4, data.Get_Saved_Level());
		Assert.Equal(3, data.Get_Saved_World());
	}

	[Fact]
	public void ValuesOfEachKindComeBackAndNoSavingWaitsForSave()
	{
		Boot();
		// The call with false and the one with no flag are back after a restart without Save,
		// while the value set with true reads back as the default "none" until Save has been
		// called.
		SaveGame.SetFloat("Music Volume", 0.25f, false);
		SaveGame.SetString("Language", "french");
		SaveGame.SetString("Screen Resolution", "800x600", true);
		Restart();
		Assert.Equal(0.25f, SaveGame.GetFloat("Music Volume", 1f));
		Assert.Equal("french", SaveGame.GetString("Language", ""));
		Assert.Equal("none", SaveGame.GetString("Screen Resolution", "none"));
		SaveGame.SetString("Screen Resolution", "800x600", true);
		SaveGame.Save();
		Restart();
		Assert.Equal("800x600", SaveGame.GetString("Screen Resolution", "none"));
	}

	[Fact]
	public void LevelDataClearsUnlocksAndCompletesWorlds()
	{
		Boot();
		LevelData data = NewLevelData();
		data.Save_World(2);
		data.Save_Level(5);
		data.Save_ChaptersData();
		data.SaveWorldLevel(3, 7);
		data.SaveWorldState(1, 3);
		// Some keys are removed, since "Player World" and "Chapter Level" return the -1 default,
		// while "Midgard" reads 0, so it is rewritten rather than removed.
		data.DeleteSaveGames();
		Assert.Equal(-1, SaveGame.GetInt("Player World", -1));
		Assert.Equal(-1, SaveGame.GetInt("Chapter Level", -1));
		Assert.Equal(0, data.GetWorldLevel(3));
		Assert.Equal(0, SaveGame.GetInt("Midgard", -1));

		// Unlocking with 2 sets Jotun, Hel and Nif to 1 and leaves Muspel at 0.
		data.GameWorld_Unlocker(2);
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { SaveGame.GetInt("Jotun", 0), SaveGame.GetInt("Hel", 0), SaveGame.GetInt("Nif", 0), SaveGame.GetInt("Muspel", 0) });

		// With state 9 saved as 3, CheckLevelsCompleted must complete ACH_ASG both locally and on
		// Steam and leave ACH_JOT incomplete in both places.
		data.SaveWorldState(9, 3);
		data.CheckLevelsCompleted();
		Assert.True(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_ASG) && OnSteam(Achievements.ACH_NAMES.ACH_ASG));
		Assert.False(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_JOT) || OnSteam(Achievements.ACH_NAMES.ACH_JOT));
	}

	[Fact]
	public void CompletedAchievementIsSavedAndReachesSteam()
	{
		Boot();
		Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_CIR);
		// A completed achievement is stored under its own name as 0xFFFFFF, and the restart shows
		// that this stored value is what marks it as completed.
		Assert.Equal(0xFFFFFF, SaveGame.GetInt("ACH_CIR", 0));
		Assert.True(OnSteam(Achievements.ACH_NAMES.ACH_CIR));
		Restart();
		Assert.True(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_CIR));
	}

	[Fact]
	public void ProgressIsReportedEveryIntervalAndCompletesAtMax()
	{
		Boot();
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		// Console output is captured to count the progress reports and is restored before any
		// assertion. With interval 3 the eight steps 1 to 8 give two reports, the last step 8 is
		// saved, and Steam stays unaware until progress reaches the max 9.
		Console.SetOut(log);
		for (int i = 1; i < 9; i++) Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_ORB, i, 9, 3);
		Console.SetOut(stdout);
		Assert.Equal(2, log.ToString().Split("stored achievement progress").Length - 1);
		Assert.Equal(8, SaveGame.GetInt("ACH_ORB", 0));
		Assert.False(OnSteam(Achievements.ACH_NAMES.ACH_ORB));
		Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_ORB, 9, 9, 3);
		Assert.True(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_ORB) && OnSteam(Achievements.ACH_NAMES.ACH_ORB));
	}

	[Fact]
	public void DeathAchievementNeedsAllFiveDeathsAndClearResetsIt()
	{
		Boot();
		Achievements.ACH_DEATH_TYPE[] deaths = { Achievements.ACH_DEATH_TYPE.FIRE, Achievements.ACH_DEATH_TYPE.BEAM, Achievements.ACH_DEATH_TYPE.SQUASHED, Achievements.ACH_DEATH_TYPE.BOULDER };
		// Each death type is set twice, so repeats must not count toward the five: four distinct
		// types are not enough.
		foreach (Achievements.ACH_DEATH_TYPE death in deaths)
		{
			Achievements.SetDeathAchievement(death);
			Achievements.SetDeathAchievement(death);
		}
		Assert.False(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_DIE));
		// the deaths so far are kept over a restart
		Restart();
		Achievements.SetDeathAchievement(Achievements.ACH_DEATH_TYPE.SPIKES);
		Assert.True(OnSteam(Achievements.ACH_NAMES.ACH_DIE));

		// Clearing resets the local record and the Steam flag, and it removes the ACH_DIE key,
		// which then reads the -1 default.
		Achievements.ClearAchievements();
		Assert.False(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_DIE) || OnSteam(Achievements.ACH_NAMES.ACH_DIE));
		Assert.Equal(-1, SaveGame.GetInt("ACH_DIE", -1));
	}

	[Fact]
	public void FourRunesAndTheRaceCompleteTheirAchievements()
	{
		Boot();
		for (int i = 0; i < 4; i++)
		{
			Trigger_Rune rune = new GameObject("Rune" + i).AddComponent<Trigger_Rune>();
			// The runes are disabled so their own per-frame code does not run and only runeEnabled
			// matters, with rune 0 starting off.
			rune.enabled = false;
			rune.runeEnabled = i > 0;
		}
		ACH_4Runes runes = new GameObject("Runes").AddComponent<ACH_4Runes>();
		Host.Frame();
		Assert.False(OnSteam(Achievements.ACH_NAMES.ACH_QUA));
		// Switching on the rune that FindObjectOfType returns must complete ACH_QUA on the next
		// frame.
		UnityEngine.Object.FindObjectOfType<Trigger_Rune>().runeEnabled = true;
		Host.Frame();
		Assert.True(OnSteam(Achievements.ACH_NAMES.ACH_QUA));

		GameObject feather = new GameObject("Feather");
		feather.tag = "Feather";
		feather.AddComponent<MeshRenderer>();
		// The feather is found by its tag, and its renderer is what ACH_Race watches. The Feather
		// component is disabled so it does not change that renderer.
		feather.AddComponent<Feather>().enabled = false;
		GameObject race = new GameObject("Race");
		race.AddComponent<ACH_Race>();
		// Hiding the feather only after the first race has had a 47f frame does not complete
		// ACH_RAC, but a new ACH_Race that sees the hidden feather on its first frame does.
		Host.Frame(47f);
		feather.renderer.enabled = false;
		Host.Frame();
		Assert.False(OnSteam(Achievements.ACH_NAMES.ACH_RAC));
		UnityEngine.Object.Destroy(race);
		new GameObject("Race").AddComponent<ACH_Race>();
		Host.Frame();
		Assert.True(OnSteam(Achievements.ACH_NAMES.ACH_RAC));
	}

	[Fact]
	public void EffectSwitchesSetComponentsAndKeywordsAndAreSaved()
	{
		Boot();
		GameObject camera = new GameObject("Camera");
		BloomAndFlaresCS bloom = camera.AddComponent<BloomAndFlaresCS>();
		ColorCorrectionCurvesCS color = camera.AddComponent<ColorCorrectionCurvesCS>();
		// All three effects are on by default. Switching them off disables the camera components,
		// and paint is switched through global shader keywords rather than a component.
		Assert.True(LevelData.GetBloomFX() && LevelData.GetColorFX() && LevelData.GetPaintFX());
		MuninApplication.SwitchBloomFX(false);
		MuninApplication.SwitchColorFX(false);
		MuninApplication.SwitchPaintFX(false);
		Assert.False(bloom.enabled || color.enabled);
		Assert.True(Shader.IsKeywordEnabled("SKIP_PAINT_ON") && !Shader.IsKeywordEnabled("SKIP_PAINT_OFF"));
		MuninApplication.SwitchBloomFX(true);
		Assert.True(bloom.enabled);
		Restart();
		// After the restart bloom reads true while color and paint read false, so each switch was
		// saved on its own.
		Assert.True(LevelData.GetBloomFX(false));
		Assert.False(LevelData.GetColorFX() || LevelData.GetPaintFX());
	}

	[Fact]
	public void NativePayloadMarshalsIntoCallbackStructs()
	{
		int size = Marshal.SizeOf<AppProofOfPurchaseKeyResponse_t>();
		IntPtr payload = Marshal.AllocHGlobal(size);
		IntPtr msg = Marshal.AllocHGlobal(Marshal.SizeOf<CallbackMsg_t>());
		try
		{
			// The managed array is zeroed, and copying all of it over the uninitialised HGlobal
			// block leaves the bytes after the key zero, which terminates the marshalled string.
			// The 1 at offset 0 reads back as k_EResultOK, and the app ID sits at offset 4 and the
			// key at offset 8.
			byte[] bytes = new byte[size];
			BitConverter.GetBytes(1).CopyTo(bytes, 0);
			BitConverter.GetBytes(480u).CopyTo(bytes, 4);
			System.Text.Encoding.ASCII.GetBytes("ABCD-1234").CopyTo(bytes, 8);
			Marshal.Copy(bytes, 0, payload, size);
			// false is passed because msg holds no earlier structure to release.
			Marshal.StructureToPtr(new CallbackMsg_t { m_hSteamUser = 1, m_iCallback = AppProofOfPurchaseKeyResponse_t.k_iCallback, m_pubParam = payload, m_cubParam = size }, msg, false);

			CallbackMsg_t envelope = Marshal.PtrToStructure<CallbackMsg_t>(msg);
			Assert.Equal(1013, envelope.m_iCallback);
			Assert.Equal(72, envelope.m_cubParam);
			AppProofOfPurchaseKeyResponse_t key = Marshal.PtrToStructure<AppProofOfPurchaseKeyResponse_t>(envelope.m_pubParam);
			Assert.Equal(EResult.k_EResultOK, key.m_eResult);
			Assert.Equal(480u, key.m_nAppID);
			Assert.Equal("ABCD-1234", key.m_rgchKey);
		}
		finally
		{
			// The finally block frees both blocks even when an assertion throws.
			Marshal.FreeHGlobal(payload);
			Marshal.FreeHGlobal(msg);
		}
	}
}
