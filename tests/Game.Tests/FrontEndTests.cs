/*
 * Drives the start sequence, splash, poems, world intro, main menu, chapter select, credits and
 * fader through the test host. It advances frames and injects clicks and keys, then asserts on
 * loaded scenes, playing sounds, saved values and object state. Open builds scene 0's objects and
 * a fresh Grid before starting a scene. Until and InTurn step frames up to a 3000-frame cap and
 * fail if their condition never holds. Some tests register their own builder for a scene name with
 * Host.AddScene before loading it, and most end by asserting that Host.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start and the front-end screens, built as the example builds them and driven by frames, clicks and keys.
public class FrontEndTests : GameTest
{
	/// <summary>
	/// Both fields are static, so a queued level or a Continue that set fromContinue would
	/// otherwise carry over from an earlier test. xUnit builds a new instance for each test, so
	/// this reset runs every time.
	/// </summary>
	public FrontEndTests()
	{
		LevelData.QueuedLevel = -1;
		UI_Fader.fromContinue = false;
	}

	// scene 0's HoldAll and the saved game, as Loader leaves them, then the scene
	static void Open(string scene)
	{
		Program.BuildHoldAll();
		SteamUnity.Init();
		// NewGrid comes after BuildHoldAll, so Grid's rerun static constructor sees the sound
		// objects just built.
		NewGrid();
		Host.StartScene(scene);
	}

	static void Until(Func<bool> done, float step = 1f / 60f)
	{
		// Steps at most 3000 frames, each step seconds long, and stops as soon as done holds. At
		// the default 1/60 that is 50 seconds of game time. The final assert turns a timeout into
		// a failure instead of a silent pass.
		for (int i = 0; i < 3000 && !done(); i++) Host.Frame(step);
		Assert.True(done());
	}

	static void Until(string scene)
	{
		Until(() => Application.loadedLevelName == scene);
	}

	static void Key(string key)
	{
		// The key is held for exactly one frame and then released, so the screen sees a single
		// press. The release takes effect in the next frame the caller runs.
		Host.SetKey(key, true);
		Host.Frame();
		Host.SetKey(key, false);
	}

	/// <summary>
	/// In these tests visibility means the alpha of the renderer's material colour, so a faded-out
	/// object counts as hidden even while it is active.
	/// </summary>
	static float Alpha(GameObject go) { return go.renderer.material.color.a; }

	static bool Playing(string sound)
	{
		// True when any AudioSource on Grid.SFX is playing a clip whose name starts with the given
		// prefix, so clip names that share that stem all match.
		return Grid.SFX.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name.StartsWith(sound));
	}

	// runs the screen until it loads the next scene: its pictures show one at a time, in order
	static void InTurn(GameObject[] pictures, string next)
	{
		// shown records only first appearances, so the final comparison checks the order in which
		// each picture first became visible. A picture that comes back later is not recorded
		// again.
		List<GameObject> shown = new List<GameObject>();
		string scene = Application.loadedLevelName;
		for (int i = 0; i < 3000 && Application.loadedLevelName == scene; i++)
		{
			GameObject[] visible = pictures.Where(p => Alpha(p) > 0f).ToArray();
			// At every frame at most one picture may have alpha above zero, which is what keeps
			// them from overlapping.
			Assert.True(visible.Length <= 1);
			if (visible.Length == 1 && !shown.Contains(visible[0])) shown.Add(visible[0]);
			Host.Frame();
		}
		// Fails if any picture never showed or they showed out of order. The scene must also have
		// changed to the expected one, not merely stopped.
		Assert.Equal(pictures, shown);
		Assert.Equal(next, Application.loadedLevelName);
	}

	static void Save(int world, int level)
	{
		// Saving a language along with the level keeps flows that check it, such as new game, from
		// detouring through the language screen.
		SaveGame.SetString("Language", "english", true);
		SaveGame.SetInt("Player World", world, true);
		SaveGame.SetInt("Player Level", level, true);
	}

	// the menu, faded in and taking clicks
	static UI_Main_Menu Menu()
	{
		Open("Menu");
		// 90 frames let the menu fade in. Before that the fader's blocker takes the clicks, as the
		// fader test shows.
		Host.Frames(90);
		return Camera.main.GetComponent<UI_Main_Menu>();
	}

	static void Moves(GameObject button, float x, float y)
	{
		Click(button);
		Host.Frames(60);
		// Each page is a fixed camera spot at z −50, and 60 frames must be enough for the move to
		// finish exactly there.
		Assert.Equal(new Vector3(x, y, -50f), Camera.main.transform.position);
	}

	[Fact]
	public void StartGoesFromSceneZeroThroughSplashPoemAndLanguageToTheMenuWithEachScenesMusic()
	{
		// The second run repeats the start after a simulated restart and checks that the saved
		// language skips the click on the language screen.
		for (int run = 1; run <= 2; run++)
		{
			Host.StartScene("__preEverythingScene");
			NewGrid();
			// The source is fetched once, so each later check asserts that this same AudioSource
			// switched to the scene's theme.
			AudioSource music = Grid.Musics.MusicAudioSource;
			foreach (string[] scene in new[] { new[] { "Splash", "Menu_Theme" }, new[] { "PoemINTRO", "Poem_Theme" }, new[] { "Language", "Menu_Theme" } })
			{
				Until(scene[0]);
				// One frame after the load gives the new scene's music time to start.
				Host.Frame();
				Assert.True(music.isPlaying && music.clip.name == scene[1]);
			}
			// the first run waits for a language; the second finds it saved and goes on
			if (run == 1)
			{
				// 120 frames let the language screen finish fading in before the click can
				// register.
				Host.Frames(120);
				Click(GameObject.Find("english"));
			}
			Until("Menu");
			Host.Frames(120);
			Assert.True(music.isPlaying && music.clip.name == "Menu_Theme");
			// The second run asserts the same five scenes, so the list must start afresh after the
			// Host.Reset below.
			Assert.Equal(new[] { "__preEverythingScene", "Splash", "PoemINTRO", "Language", "Menu" }, Host.LoadedScenes);
			Assert.Empty(Host.Errors);

			// a new start of the program, which reads the saved game back
			Host.Reset();
			// Scenes are registered again after the reset, as the constructor does. The data
			// folder is only deleted in Dispose, so the second run starts with the same folder.
			Program.RegisterScenes();
			SaveGame.DeleteAll();
			LanguageManager.CurrentLanguage = null;
		}
	}

	[Fact]
	public void SplashFadesItsLogosInTurnThenLoadsThePoemAndAKeySkipsToItWithAClick()
	{
		Open("Splash");
		UI_Splash splash = Camera.main.GetComponent<UI_Splash>();
		// Each of the four pictures must show alone and in this order before the screen loads the
		// poem by itself.
		InTurn(new[] { splash.Image1, splash.Image2, splash.Presents, splash.Image3 }, "PoemINTRO");

		// On a second pass, a return press after 30 frames plays the click and loads PoemINTRO
		// early, within 65 frames.
		Application.LoadLevel("Splash");
		Host.Frames(30);
		Key("return");
		Assert.True(Playing("PoemScreens_Click"));
		Host.Frames(65);
		Assert.Equal(new[] { "Splash", "PoemINTRO", "Splash", "PoemINTRO" }, Host.LoadedScenes);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PoemsShowTheirLinesInTurnMoveOnAtAClickAndLoadTheNextSceneAtTheEnd()
	{
		// PoemOUTRO is built as the intro with isIntro cleared. This makes the same screen end on
		// Credits rather than Language.
		Host.AddScene("PoemOUTRO", () => { Program.BuildPoemIntro(); Camera.main.GetComponent<UI_SpecialPoems>().isIntro = false; });
		Open("PoemINTRO");
		UI_SpecialPoems poem = Camera.main.GetComponent<UI_SpecialPoems>();
		// After 120 frames the first line takes a click. Within 100 frames of that click, the
		// first line has faded out and the second is showing.
		Host.Frames(120);
		Click(poem.Text1);
		Assert.True(Playing("PoemScreens_Click"));
		Host.Frames(100);
		Assert.True(Alpha(poem.Text1) <= 0f && Alpha(poem.Text2) > 0f);
		InTurn(new[] { poem.Text2, poem.Text3 }, "Language");

		// A looping flap sound is started before the outro loads, and it must have stopped two
		// frames in.
		Grid.SFX.PlaySFX("Flap_loop");
		Application.LoadLevel("PoemOUTRO");
		Host.Frames(2);
		Assert.False(Playing("Flap_loop"));
		// The component is fetched again because the scene load replaced the camera.
		poem = Camera.main.GetComponent<UI_SpecialPoems>();
		InTurn(new[] { poem.Text1, poem.Text2, poem.Text3 }, "Credits");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldIntroPreloadsTheNextLevelAndAKeyActivatesIt()
	{
		// Midgard gets only a camera with UI_KeySkip, which is enough to drive the intro's wait
		// and its skip.
		Host.AddScene("Midgard", () => { GameObject camera = Program.SceneCamera("Main Camera"); camera.AddComponent<UI_KeySkip>(); camera.SetActive(true); });
		Save(1, 0);
		Open("Midgard");
		// After 300 frames the save has moved from level 0 to 1 while the scene stays on Midgard.
		// The level is entered only on the key.
		Host.Frames(300);
		Assert.Equal(1, SaveGame.GetInt("Player Level", 0));
		Assert.Equal("Midgard", Application.loadedLevelName);
		Key("space");
		Assert.True(Playing("PoemScreens_Click"));
		Host.Frames(65);
		Assert.Equal(new[] { "Midgard", "M_L1" }, Host.LoadedScenes);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ContinueShowsOnlyWithASavedLevelAndResumesIt()
	{
		UI_Main_Menu menu = Menu();
		// With no save, the Continue button is inactive.
		Assert.False(menu.Continue.activeSelf);
		Save(5, 3);
		// The menu is reloaded after saving world 5, level 3 so it picks up the save.
		Application.LoadLevel("Menu");
		Host.Frames(90);
		menu = Camera.main.GetComponent<UI_Main_Menu>();
		Assert.True(menu.Continue.activeSelf);
		Click(menu.Continue);
		Assert.True(Playing("EndLevel"));
		// World 5, level 3 resumes as MP_L3_MOBILE, and fromContinue marks the trip, which is why
		// the constructor clears it.
		Until("MP_L3_MOBILE");
		Assert.True(UI_Fader.fromContinue);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("english", new[] { "Menu", "Midgard" })]
	[InlineData("", new[] { "Menu", "Language", "Midgard" })]
	public void NewGameWithoutASaveStartsWorldOneLevelZeroChoosingALanguageFirstIfNoneIs(string language, string[] scenes)
	{
		// An empty saved language counts as none chosen, which inserts the Language scene between
		// Menu and Midgard.
		SaveGame.SetString("Language", language, true);
		Click(Menu().NewGame);
		if (language == "")
		{
			Until("Language");
			Host.Frames(90);
			Click(GameObject.Find("english"));
		}
		Until("Midgard");
		Assert.Equal(scenes, Host.LoadedScenes);
		// The level is read with a default of −1, so a missing key cannot pass as level 0.
		Assert.Equal(new[] { 1, 0 }, new[] { SaveGame.GetInt("Player World", 0), SaveGame.GetInt("Player Level", -1) });
		Assert.Equal("english", LanguageManager.CurrentLanguage);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NewGameOverASaveAsksFirstCancelKeepsTheSaveAndOverwriteWipesIt()
	{
		Save(5, 3);
		// Feathers shows that overwriting clears more than world and level: it reads 0 afterwards.
		SaveGame.SetInt("Feathers", 7, true);
		UI_Main_Menu menu = Menu();
		Click(menu.NewGame);
		// The first click over a save only swaps the New Game button for the overwrite question
		// and cancel, by renderer visibility, and loads nothing.
		Assert.True(menu.NewGameOverwrite_Question.renderer.enabled && menu.NewGameCancel.renderer.enabled);
		Assert.False(menu.NewGame.renderer.enabled);
		Click(menu.NewGameCancel);
		Assert.False(menu.NewGameOverwrite_Question.renderer.enabled);
		Assert.True(menu.NewGame.renderer.enabled);
		Assert.Equal("Menu", Application.loadedLevelName);

		// Asked again, Overwrite starts world 1, level 0 with the earlier progress gone.
		Click(menu.NewGame);
		Click(menu.NewGameOverwrite);
		Until("Midgard");
		Assert.Equal(new[] { 1, 0, 0 }, new[] { SaveGame.GetInt("Player World", 0), SaveGame.GetInt("Player Level", -1), SaveGame.GetInt("Feathers", 0) });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ChaptersSettingsAndQuitMoveTheCameraToTheirPageAndBackAndYesQuits()
	{
		UI_Main_Menu menu = Menu();
		// Chapters sits at (105, −60), Settings at (0, −60) and Quit at (105, 0), and each back
		// button returns to (0, 0).
		Moves(menu.Chapters, 105f, -60f);
		Moves(menu.BackButton_Load, 0f, 0f);
		Moves(menu.Settings, 0f, -60f);
		// without a controller the keys can be edited
		Assert.True(menu.SettingsEditKeys.activeSelf && !menu.SettingsShowKeys.activeSelf);
		Click(menu.SettingsEditKeys);
		Assert.True(menu.SettingsControls.activeSelf);
		Moves(menu.BackButton_Settings, 0f, 0f);
		// Quit is hidden on this platform (left so); shown, as a build that offers quitting would
		menu.QuitGame.SetActive(true);
		Moves(menu.QuitGame, 105f, 0f);
		Moves(menu.BackButton_Quit, 0f, 0f);
		Moves(menu.QuitGame, 105f, 0f);
		Assert.False(Host.QuitRequested);
		Click(menu.Yes_Quit);
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MenuShowsTheFpsLineInTheBuildWithDebugModeOff()
	{
		// The constructor sets MASTER_MODE for every test, so this one switches to DEBUG_MODE_OFF
		// before the menu is built.
		AppVersion.BUILD_MODE = AppVersion.DEBUG_MODE.DEBUG_MODE_OFF;
		Menu();
		// The stats object is spawned as a clone, and its text carries the fps figure.
		Assert.Contains(" fps ", GameObject.Find("Stats(Clone)").guiText.text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CrowOnTheMenuPecksAndCaws()
	{
		Menu();
		UI_Main_Crow crow = GameObject.Find("CROW").GetComponent<UI_Main_Crow>();
		UnityEngine.Random.InitState(3263); // its next roll out of 5000 is 2000: a peck
		// Peck1 starts on the next frame. The eye is at a set spot 27 frames later, and the crow
		// is back to Normal 30 frames after that.
		Host.Frame();
		Assert.Equal(UI_Main_Crow.Crow.Peck1, crow.crowAnimation);
		Host.Frames(27);
		Assert.Equal(new Vector3(29.1f, -0.09f, 28f), crow.crowEye.transform.position);
		Host.Frames(30);
		Assert.Equal(UI_Main_Crow.Crow.Normal, crow.crowAnimation);

		UnityEngine.Random.InitState(11196); // 4000: a caw
		Host.Frame();
		// After 31 frames of the caw animation the Caw sound is playing.
		Assert.Equal(UI_Main_Crow.Crow.Cra1, crow.crowAnimation);
		Host.Frames(31);
		Assert.True(Playing("Caw"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DemoMenuStartsTheNextSceneAndTheDemosEndReturnsToTheMenuOnItsButton()
	{
		// the demo's menu scene: the menu's objects with the demo's script
		Host.AddScene("Menu", () => {
			Program.BuildMenu();
			UI_Main_Menu full = Camera.main.GetComponent<UI_Main_Menu>();
			// The full menu script is disabled, so only the demo script reacts to clicks on the
			// shared objects.
			full.enabled = false;
			UI_Main_Menu_Demo demo = full.gameObject.AddComponent<UI_Main_Menu_Demo>();
			// Each public GameObject field of the demo script is copied from the full menu's field
			// of the same name, so the demo reuses the scene's buttons.
			foreach (FieldInfo f in typeof(UI_Main_Menu_Demo).GetFields())
				if (typeof(UI_Main_Menu).GetField(f.Name) != null && f.FieldType == typeof(GameObject)) f.SetValue(demo, typeof(UI_Main_Menu).GetField(f.Name).GetValue(full));
			// menu_ramp is filled from the camera's Menu_Ramp child rather than by the copy.
			demo.menu_ramp = full.transform.Find("Menu_Ramp").gameObject;
		});
		Host.AddScene("EndDemo", () => {
			GameObject camera = Program.SceneCamera("Main Camera");
			Program.Shown("INK", null, 0f, 0f);
			UI_EndDemo end = camera.AddComponent<UI_EndDemo>();
			// The end screen gets a bare message box with an Animator, whose ShowMessage flag is
			// what the test reads.
			end.MessageBox = new GameObject("MessageBox");
			end.MessageBox.AddComponent<Animator>();
			end.DemoScreen = Program.Shown("Demo Screen", null, 0f, 0f);
			end.Venture = Program.Shown("Venture", null, 0f, 10f);
			end.GoMenu = Program.Button("Go Menu", null, 0f, -10f);
			end.fadeOutDuration = 1f;
			camera.SetActive(true);
		});
		Click(Menu().GetComponent<UI_Main_Menu_Demo>().NewGame);
		Until("Midgard");

		Application.LoadLevel("EndDemo");
		Host.Frames(2);
		UI_EndDemo screen = Camera.main.GetComponent<UI_EndDemo>();
		Assert.True(screen.MessageBox.GetComponent<Animator>().GetBool("ShowMessage") && Playing("WorldTree_UnlockText3"));
		// Go Menu starts unclickable, with its collider turned on only later, so the test waits
		// for it before clicking.
		Assert.False(screen.GoMenu.collider.enabled);
		Until(() => screen.GoMenu.collider.enabled);
		Click(screen.GoMenu);
		Until("Menu");
		Assert.Equal(new[] { "Menu", "Midgard", "EndDemo", "Menu" }, Host.LoadedScenes);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ChapterSelectCyclesChaptersKeepsTheStoryAsideForAWorldAndRestoresItOnReturn()
	{
		Save(5, 3);
		Moves(Menu().Chapters, 105f, -60f);
		UI_Chapter_Menu chapters = GameObject.Find("Chapter").GetComponent<UI_Chapter_Menu>();
		// Previous reaches 0 and then wraps to 9. Next wraps from 9 back to 0 and then counts up
		// to 2.
		foreach (Tuple<GameObject, int> step in new[] { Tuple.Create(chapters.Previous, 0), Tuple.Create(chapters.Previous, 9),
			Tuple.Create(chapters.Next, 0), Tuple.Create(chapters.Next, 1), Tuple.Create(chapters.Next, 2) })
		{
			// Each click is preceded by 60 frames so the previous change has settled.
			Host.Frames(60);
			Click(step.Item1);
			Assert.Equal(step.Item2, chapters.selectedChapter);
		}
		// Clicking the chapter itself opens chapter 2, Jotunheim, as world 2, level 0. Chapter
		// World and Chapter Level hold the story's 5 and 3 aside.
		Click(chapters.gameObject);
		Until("Jotunheim");
		Assert.Equal(new[] { 5, 3, 2, 0 }, new[] { SaveGame.GetInt("Chapter World", 0), SaveGame.GetInt("Chapter Level", 0),
			SaveGame.GetInt("Player World", 0), SaveGame.GetInt("Player Level", -1) });

		Application.LoadLevel("Menu");
		Host.Frames(2);
		// Back on the menu, the camera starts on the chapter page with chapter 2 still selected.
		// Chapter World is cleared to 0 and the player's world 5, level 3 is back.
		Assert.Equal(new Vector3(105f, -60f, -50f), Camera.main.transform.position);
		Assert.Equal(2, GameObject.Find("Chapter").GetComponent<UI_Chapter_Menu>().selectedChapter);
		Assert.Equal(new[] { 0, 5, 3 }, new[] { SaveGame.GetInt("Chapter World", 0), SaveGame.GetInt("Player World", 0), SaveGame.GetInt("Player Level", 0) });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndCreditsScrollFasterOnAKeyThenThankThePlayerAndReturnToTheMenu()
	{
		Host.AddScene("Credits", () => {
			GameObject camera = Program.SceneCamera("Main Camera");
			UI_Credits roll = camera.AddComponent<UI_Credits>();
			roll.Credits = Program.Shown("Credits", null, 0f, 0f);
			roll.ThankYou = Program.Shown("Thank You", null, 0f, 0f);
			roll.MessageBox = new GameObject("MessageBox");
			roll.MessageBox.AddComponent<Animator>();
			roll.fadeOutDuration = 1f;
			camera.SetActive(true);
		});
		Open("Credits");
		UI_Credits credits = Camera.main.GetComponent<UI_Credits>();
		Transform text = credits.Credits.transform;
		// 300 frames bring the roll to about y = 10. At that rate 60 more frames would add about
		// 2, but after the key they add about 115.
		Host.Frames(300);
		Assert.InRange(text.position.y, 9f, 11f);
		Key("return");
		Host.Frames(60);
		Assert.InRange(text.position.y, 115f, 135f);
		// Past y = 1125 the roll has ended, and one frame later the message box is asked to show
		// and its sound plays.
		Until(() => text.position.y > 1125f);
		Host.Frame();
		Assert.True(credits.MessageBox.GetComponent<Animator>().GetBool("ShowMessage") && Playing("WorldTree_UnlockText3"));
		// five seconds on, the thanks fade in over four, whatever the frame rate
		Host.Frames(300);
		float start = Time.time;
		// Frames here are 0.1 s, so the 3.8–4.2 s window allows about two frames either side of
		// four seconds.
		Until(() => Alpha(credits.ThankYou) >= 1f, 0.1f);
		Assert.InRange(Time.time - start, 3.8f, 4.2f);
		Until(() => Application.loadedLevelName == "Menu", 0.1f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CreditsChosenOnTheChapterSelectCompleteTheirAchievementOnlyWhenWatchedAtTheirPace()
	{
		Host.AddScene("CreditsFromMenu", () => {
			GameObject camera = Program.SceneCamera("Main Camera");
			camera.AddComponent<UI_CreditsFromMenu>().Credits = Program.Shown("Credits", null, 0f, 0f);
			camera.SetActive(true);
		});
		Moves(Menu().Chapters, 105f, -60f);
		// One Previous and then a click on the chapter loads CreditsFromMenu.
		Click(GameObject.Find("Previous"));
		Host.Frames(60);
		Click(GameObject.Find("Chapter"));
		Until("CreditsFromMenu");
		// Skipped with return after 300 frames, the credits go back to the menu without completing
		// ACH_CRE.
		Host.Frames(300);
		Key("return");
		Until("Menu");
		Assert.False(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_CRE));

		// Watched through at 0.1-second frames with no key, the same scene returns to the menu and
		// completes the achievement.
		Application.LoadLevel("CreditsFromMenu");
		Host.Frame();
		Until(() => Application.loadedLevelName == "Menu", 0.1f);
		Assert.True(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_CRE));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FaderFadesTheSceneInFromBlackAndStartFadeFadesToAColourWhileIsFadingIsTrue()
	{
		Open("Language");
		UI_Fader fader = Camera.main.GetComponent<UI_Fader>();
		Host.Frame();
		// On the first frame the fade from black is under way: the overlay is nearly opaque and
		// the blocker's collider is on. 62 more frames end it with the overlay fully transparent
		// black.
		Assert.True(fader.isFading && fader.IBlocker.collider.enabled && fader.m_CurrentScreenOverlayColor.a > 0.9f);
		Host.Frames(62);
		Assert.False(fader.isFading || fader.IBlocker.collider.enabled);
		Assert.Equal(new Color(0f, 0f, 0f, 0f), fader.m_CurrentScreenOverlayColor);

		fader.StartFade(Color.white, 0.5f);
		Assert.True(fader.isFading && fader.IBlocker.collider.enabled);
		// 15 frames at 60 a second are half of the 0.5-second fade, so alpha is about 0.5,
		// compared to one decimal. 17 more frames pass the end.
		Host.Frames(15);
		Assert.True(fader.isFading);
		Assert.Equal(0.5f, fader.m_CurrentScreenOverlayColor.a, 1);
		Host.Frames(17);
		Assert.False(fader.isFading);
		Assert.Equal(Color.white, fader.m_CurrentScreenOverlayColor);

		// a longer fade blocks clicks to its end
		fader.StartFade(Color.black, 2f);
		Host.Frames(60);
		// 60 frames into the 2-second fade, the click lands on the blocker: fading still holds and
		// the english entry records no click.
		Click(GameObject.Find("english"));
		Assert.True(fader.isFading && fader.IBlocker.collider.enabled);
		Assert.False(GameObject.Find("english").GetComponent<UI_Text_Highlight>().MouseIsClick);
	}
}
