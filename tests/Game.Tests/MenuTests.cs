/*
 * Builds the world tree, the main level's pause menu and the debug tools object by object, with
 * the names, tags and fields their scripts look up. The tests then drive them with frames, pointer
 * moves, mouse button changes and button presses. Save seeds progress keys, while Point, Click,
 * Press and Choose move the mouse cursor or the controller cursor. Each test asserts on saved
 * values, states, colours, sounds and the loaded scene. Dispose resets the static input and music
 * flags tests change, so one test's settings do not carry over into the next.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The world tree, level progression, the pause menu, settings widgets, the controller cursor, the tutorial sign and the
// debug tools, each screen built as its scene holds it and driven by frames, mouse messages and key presses.
public class MenuTests : GameTest
{
	/// <summary>
	/// The save keys and icon names for worlds 1 to 9, in order. World w uses index w − 1.
	/// </summary>
	static readonly string[] Worlds = { "Midgard", "Jotun", "Hel", "Nif", "Muspel", "Vana", "Alf", "Svartalf", "Asgard" };
	/// <summary>
	/// The hub scene names in the same order. NextLevel starts from each hub's index in
	/// Program.SceneNames.
	/// </summary>
	static readonly string[] Hubs = { "Midgard", "Jotunheim", "Helgard", "Niefelheim", "Muspelheim", "Vanaheim", "Alfheim", "Svartalfheim", "Asgard" };
	/// <summary>
	/// The colour of every icon's labels. Labels checks that its RGB never changes, only its alpha.
	/// </summary>
	static readonly Color Label = new Color(0.9f, 0.6f, 0.3f);

	public override void Dispose()
	{
		// These are static fields, so they keep their values from one test to the next unless
		// reset here.
		MasterInput.ForceUseController = false;
		Grid.m_fadeOutTheMusic = Grid.m_muffleTheMusic = Grid.m_demuffleMusicOnNextTrack = false;
		base.Dispose();
	}

	static void Save(string keys, params int[] values)
	{
		// Keys split on commas are paired with values by index. For example, "Player World,Player
		// Level" with 2 and 3 stores 2 and 3. Fewer values than keys throws
		// IndexOutOfRangeException.
		string[] names = keys.Split(',');
		for (int i = 0; i < names.Length; i++) SaveGame.SetInt(names[i], values[i], true);
	}

	static void Frames(int max, Func<bool> until)
	{
		// The condition is checked before each frame, so the loop stops at the first frame where
		// it holds, or after max frames.
		for (int i = 0; i < max && !until(); i++) Host.Frame();
	}

	static void Point(Vector3 world)
	{
		Host.MousePosition = Camera.main.WorldToScreenPoint(world);
		// One frame lets the scripts see the cursor at its new place before anything else happens.
		Host.Frame();
	}

	// the cursor comes over the object a frame before the click
	static void Click(GameObject go)
	{
		Point(go.transform.position);
		// GameTest.Click then performs the click on the object.
		GameTest.Click(go);
	}

	static void Press(string button)
	{
		// The press and the release each get a frame, so the scripts see both changes.
		Host.SetButton(button, true);
		Host.Frame();
		Host.SetButton(button, false);
		Host.Frame();
	}

	/// <summary>
	/// Icons are found by the world's save key, which is also the object's name.
	/// </summary>
	static UI_World_Highlight Icon(string world) { return GameObject.Find(world).GetComponent<UI_World_Highlight>(); }

	// an object with a renderer, placed in world space under its parent
	static GameObject Part(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = LevelScene.Child(name, parent, new Vector3(x, y, z));
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// a menu text that highlights under the mouse
	static GameObject Item(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = Part(name, parent, x, y, z);
		// The collider is 3 wide so the pointer can hit the whole text.
		go.AddComponent<BoxCollider>().size = new Vector3(3f, 1f, 1f);
		go.AddComponent<UI_Text_Highlight>();
		return go;
	}

	static Mouse_Pointer Cursor()
	{
		GameObject go = new GameObject("MouseCursor");
		go.tag = "MouseCursor";
		go.AddComponent<Animator>();
		Mouse_Pointer pointer = go.AddComponent<Mouse_Pointer>();
		// inGame is false: this is the menu cursor, not the in-level one.
		pointer.inGame = false;
		return pointer;
	}

	// the pause menu: the selection ink, frames, the items (Start moves them 7 down) and the settings, whose music and
	// ambience switches Start moves 25 and 12.5 up
	static GameObject PauseMenu(params string[] items)
	{
		// INK is found by name. The highlight test expects it to move under the hovered item and
		// its renderer to switch on.
		new GameObject("INK").AddComponent<MeshRenderer>();
		GameObject menu = Part("MENU", null, 0f, 0f, -5f);
		Part("0 Frame1", menu.transform, 0f, 0f, -5f);
		Part("0 Frame2", menu.transform, 0f, 0f, -5f);
		// Items step down from y 9.5 by 1.5. The second sits at 8 and the fourth at 5, before
		// Start moves them 7 lower.
		for (int i = 0; i < items.Length; i++) Item(items[i], menu.transform, 0f, 9.5f - 1.5f * i, -6f);
		Transform settings = Part("SETTINGS", menu.transform, 0f, 0f, -6f).transform;
		Part("4 Music", settings, -2f, -24f, -6f);
		// Start moves these up by 25 and 12.5, so the music switch ends at y 1 and the ambience
		// switch at -1.
		Switch("4 switch", settings, -24f, UI_Text_CountTo10.SOUND_TYPE.MUSIC);
		Part("5 Ambient", settings, -2f, -13.5f, -6f);
		Switch("5 switch", settings, -13.5f, UI_Text_CountTo10.SOUND_TYPE.AMBIENT);
		Item("CANCEL", settings, 0f, -2f, -6f);
		return menu;
	}

	static void Switch(string name, Transform settings, float y, UI_Text_CountTo10.SOUND_TYPE type)
	{
		GameObject go = Part(name, settings, 2f, y, -6f);
		go.AddComponent<BoxCollider>();
		go.AddComponent<TextMesh>();
		go.AddComponent<UI_Text_CountTo10>().m_soundType = type;
	}

	// the world tree: its camera carries the tree, its animator, LevelData, fader and blur; nine world icons with their
	// label, the message box, the debug balloon, the cursor and the pause menu
	static void BuildWorldTree()
	{
		// The camera at z -10 looks at the icons on the z 0 plane.
		GameObject cam = LevelScene.Child("Main Camera", null, new Vector3(0f, 0f, -10f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Animator>();
		cam.AddComponent<LevelData>();
		cam.AddComponent<UI_Fader>();
		cam.AddComponent<BlurEffect>();
		LevelScene.Child("Menu_Ramp", cam.transform, Vector3.zero);
		new GameObject("BACKGROUND MOBILE");
		Cursor();
		for (int i = 0; i < Worlds.Length; i++)
		{
			// Icons sit at x = 2i − 8, so Midgard is at -8 and Asgard at 8, all at y 2.
			GameObject icon = Part(Worlds[i], null, 2f * i - 8f, 2f, 0f);
			icon.AddComponent<BoxCollider>();
			UI_World_Highlight world = icon.AddComponent<UI_World_Highlight>();
			world.enabledTexture = new Texture2D();
			world.playedTexture = new Texture2D();
			// The icon starts fully transparent. Its saved state decides whether it fades in.
			world.IconColor = new Color(1f, 1f, 1f, 0f);
			world.OverScale = 1.5f;
			world.fadeColor = Color.white;
			icon.renderer.material.SetTexture("_baseText", world.enabledTexture);
			// Both labels sit 1 below the icons, under their own icon, in the Label colour.
			Part("Canvas", icon.transform, icon.transform.position.x, 1f, 0f).renderer.material.color = Label;
			Part("Text", icon.transform, icon.transform.position.x, 1f, 0f).renderer.material.color = Label;
		}
		GameObject box = Part("MessageBox", null, 0f, -3f, 0f);
		box.AddComponent<Animator>();
		GameObject message = LevelScene.Child("Message", box.transform, box.transform.position);
		message.AddComponent<TextMesh>();
		message.AddComponent<LocalizedText>().m_tokenId = "";
		// The balloon's m_time is 2. The last test holds the mouse on it for 60 frames, then for
		// 125.
		LevelScene.Box("Balloon", "Untagged", null, new Vector3(7f, -3f, 0f), Vector3.one, false).AddComponent<Unlocker>().m_time = 2f;

		// The tree script is added after the menu and the icons exist, and its fields are then
		// pointed at them by name.
		UI_WorldTree tree = cam.AddComponent<UI_WorldTree>();
		tree.MENU = PauseMenu("1 Resume", "4 Settings", "5 ExitMenu", "6 ExitGame");
		tree.SettingGROUP = GameObject.Find("SETTINGS");
		tree.SettingsFS = Part("FullScreen", tree.SettingGROUP.transform, 0f, 0f, -6f);
		tree.SettingsVS = Part("VSync", tree.SettingGROUP.transform, 0f, 0f, -6f);
		tree.CancelSettings = GameObject.Find("CANCEL");
		tree.Frame1 = GameObject.Find("0 Frame1");
		tree.Frame2 = GameObject.Find("0 Frame2");
		tree.Resume = GameObject.Find("1 Resume");
		tree.Settings = GameObject.Find("4 Settings");
		tree.ExitMenu = GameObject.Find("5 ExitMenu");
		tree.ExitGame = GameObject.Find("6 ExitGame");
	}

	// the world tree over scene 0's HoldAll with the tree's sounds, which Grid finds, after its first frame
	static UI_WorldTree WorldTree()
	{
		Host.AddScene("WorldTree", BuildWorldTree);
		Program.BuildHoldAll();
		SFXFiles sfx = GameObject.Find("__SFXFiles").GetComponent<SFXFiles>();
		// The two tree sounds are added to the file list before NewGrid, so the grid it builds can
		// play them. Each clip is 0.2 s long.
		sfx.m_sfxAudios = sfx.m_sfxAudios.Concat(new[] { "WorldTree_WorldAppear", "WorldTree_WorldSelect" }.Select(n =>
			new SFXFiles.SFXConfig { m_sfxName = n, m_audioClip = new AudioClip { name = n, length = 0.2f } })).ToArray();
		NewGrid();
		Host.StartScene("WorldTree");
		Host.Frame();
		// One frame has run, so the tree's start-up has already read the saved progress.
		return UnityEngine.Object.FindObjectOfType<UI_WorldTree>();
	}

	static bool Playing(string sound) { return Grid.SFX.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == sound); }

	// frames until the scene changes: the icon's label fades, its colour stays
	static void Labels(UI_World_Highlight icon, int frames)
	{
		// The loop stops early once another scene is loaded, because the icon is gone then.
		for (int i = 0; i < frames && Application.loadedLevelName == "WorldTree"; i++)
		{
			foreach (Transform part in new[] { icon.myCanvas, icon.myText })
				Assert.Equal(new Color(Label.r, Label.g, Label.b, part.renderer.material.color.a), part.renderer.material.color);
			Host.Frame();
		}
	}

	[Fact]
	public void WorldIconsShowTheirSavedStatesHighlightUnderTheMouseAndAClickResumesTheWorld()
	{
		// back from Helgard's level 5 through the pause menu, Jotunheim left at level 4
		Save("Midgard,Jotun,Hel,Nif,Player World,Player Level,Jot_Level", 3, 2, 2, 1, 3, 5, 4);
		WorldTree();
		Assert.Equal(Icon("Midgard").playedTexture, Icon("Midgard").renderer.material.GetTexture("_baseText"));
		Assert.Equal(UI_World_Highlight.Estado.Enabled, Icon("Jotun").estadoWorld);
		Assert.Equal(UI_World_Highlight.Estado.Unlock, Icon("Nif").estadoWorld);
		Assert.InRange(Icon("Nif").renderer.material.color.a, 0.01f, 0.1f);
		Assert.Equal(UI_World_Highlight.Estado.Locked, Icon("Muspel").estadoWorld);
		Assert.Equal(0f, Icon("Muspel").renderer.material.color.a);
		Assert.Equal(5, SaveGame.GetInt("Hel_Level", 0));
		// the appear sound plays once as the icon fades in
		Assert.True(Playing("WorldTree_WorldAppear"));
		Host.Frames(20);
		// The 0.2 s appear sound has ended 20 frames later.
		Assert.False(Playing("WorldTree_WorldAppear"));
		Host.Frames(42);
		// After 62 more frames, the fade-in is over and Nif has turned Enabled.
		Assert.Equal(UI_World_Highlight.Estado.Enabled, Icon("Nif").estadoWorld);

		UI_World_Highlight jotun = Icon("Jotun");
		Point(jotun.transform.position);
		Labels(jotun, 10);
		Assert.True(jotun.MouseIsOver && GameObject.FindWithTag("MouseCursor").GetComponent<Mouse_Pointer>().highlighted);
		// Under the pointer the icon grows towards its OverScale of 1.5 and its label shows.
		Assert.True(jotun.transform.localScale.x > 1.2f && jotun.myText.renderer.material.color.a > 0.1f);
		Point(Vector3.zero);
		Labels(jotun, 5);
		Click(jotun.gameObject);
		// The select sound starts on the click frame and has ended 20 frames later.
		Assert.True(Playing("WorldTree_WorldSelect"));
		Labels(jotun, 20);
		Assert.False(Playing("WorldTree_WorldSelect"));
		Labels(jotun, 120);
		// Jot_Level 4 makes Jotunheim resume at J_L4, with Player World 2 and Player Level 4. The
		// saved Nif value reads 2 afterwards.
		Assert.Equal("J_L4", Application.loadedLevelName);
		Assert.Equal(new[] { 2, 4, 2 }, new[] { SaveGame.GetInt("Player World", 0), SaveGame.GetInt("Player Level", 0), SaveGame.GetInt("Nif", 0) });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FinishedWorldUnlocksTheNextWorldsShowsTheMessageInTheLanguageAndAdvancesTheTree()
	{
		// Niefelheim's level 10 just finished, the last of the three middle worlds
		Save("Midgard,Jotun,Hel,Nif,Player World,Player Level,ShowMessage,TreeState", 3, 3, 3, 3, 4, 10, 4, 2);
		LevelData.SetLanguage("german");
		UI_WorldTree tree = WorldTree();
		// The test expects Muspel and Vana to be unlocked, Alf to stay locked, and ShowMessage to
		// be cleared.
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { SaveGame.GetInt("Muspel", 0), SaveGame.GetInt("Vana", 0), SaveGame.GetInt("Alf", 0), SaveGame.GetInt("ShowMessage", -1) });
		// With the language set to German, the message is read in German.
		Assert.Equal("Niefelheim freigeschaltet", GameObject.Find("Message").GetComponent<TextMesh>().text);
		Assert.True(GameObject.Find("MessageBox").GetComponent<Animator>().GetBool("ShowMessage"));
		Assert.Equal(UI_World_Highlight.Estado.Locked, Icon("Muspel").estadoWorld);

		// Seven seconds at 60 frames a second, plus two frames, take the tree from state 2 to 3.
		Host.Frames(7 * 60 + 2);
		Assert.Equal(3, tree.TreeState);
		// The animator's state is set by hand to the second idle, which makes the tree advance to
		// state 4.
		tree.GetComponent<Animator>().m_currentState = "WorldTree_Idle2";
		Host.Frame();
		Assert.Equal(4, tree.TreeState);
		Assert.Equal(UI_World_Highlight.Estado.Unlock, Icon("Vana").estadoWorld);
		Host.Frames(62);
		// Sixty-two frames later Muspel has finished unlocking, while Alf is still locked.
		Assert.Equal(UI_World_Highlight.Estado.Enabled, Icon("Muspel").estadoWorld);
		Assert.Equal(UI_World_Highlight.Estado.Locked, Icon("Alf").estadoWorld);
		Assert.Equal(4, tree.GetComponent<Animator>().GetInteger("TreeState"));
		Assert.Empty(Host.Errors);
	}

	static string NextLevel()
	{
		// A fresh LevelData asks for the next level. The frame lets the load take place before the
		// name is read.
		new GameObject("LevelData").AddComponent<LevelData>().Get_Next_Level();
		Host.Frame();
		return Application.loadedLevelName;
	}

	[Fact]
	public void NextLevelWalksEachWorldsScenesAndEndsAtTheTreeTheMenuOrTheOutro()
	{
		for (int w = 1; w <= 9; w++)
		{
			Save("Player World,Player Level", w, 0);
			int scene = Array.IndexOf(Program.SceneNames, Hubs[w - 1]);
			// Each world's levels follow its hub in Program.SceneNames, so every call must load
			// the next name. The loop runs until level 9, or level 5 in Asgard.
			while (SaveGame.GetInt("Player Level", 0) < (w == 9 ? 5 : 9))
				Assert.Equal(Program.SceneNames[++scene], NextLevel());
			// After its last level, a world returns to the tree. Asgard's last level leads to the
			// outro.
			Assert.Equal(w == 9 ? "PoemOUTRO" : "WorldTree", NextLevel());
			// Each finished world is stored as 3, and its number becomes the message to show.
			Assert.Equal(new[] { 3, w }, new[] { SaveGame.GetInt(Worlds[w - 1], 0), SaveGame.GetInt("ShowMessage", 0) });
		}
		// Finishing all nine worlds must complete every achievement from ACH_MID to ACH_ASG, count
		// one completed game and leave TreeState at 1.
		for (Achievements.ACH_NAMES a = Achievements.ACH_NAMES.ACH_MID; a <= Achievements.ACH_NAMES.ACH_ASG; a++)
			Assert.True(Achievements.IsAchievementCompleted(a));
		Assert.Equal(1, SaveGame.GetInt("Completed Games", 0));
		Assert.Equal(1, SaveGame.GetInt("TreeState", 0));

		// a chapter played from the menu goes back to the menu
		Save("Player World,Player Level,Jotun", 2, 9, 2);
		// Saving the chapter data marks the run as played from the menu, so the next level is the
		// menu itself. Jotun's value stays 2.
		new GameObject("LevelData").AddComponent<LevelData>().Save_ChaptersData();
		Assert.Equal("Menu", NextLevel());
		Assert.Equal(2, SaveGame.GetInt("Jotun", 0));
		Assert.Empty(Host.Errors);
	}

	// the level's camera carries the pause menu's script and blur, and the prefabs a debug build spawns
	static UI_InGame InGame()
	{
		PauseMenu("1 Resume", "2 Restart", "3 WorldTree", "4 Settings", "5 ExitMenu", "6 ExitGame");
		GameObject cam = Camera.main.gameObject;
		cam.AddComponent<BlurEffect>();
		// The camera is switched off while the script's fields are set, so its Awake sees them
		// once the camera is active again.
		cam.SetActive(false);
		UI_InGame ui = cam.AddComponent<UI_InGame>();
		ui.debugMenuPrefab = DebugMenuPrefab();
		GameObject stats = (GameObject)Resources.Load("Stats");
		// Resources are shared by all tests, so the GUIText is added to Stats only the first time.
		ui.m_statsPrefab = stats.GetComponent<GUIText>() != null ? stats.GetComponent<GUIText>() : stats.AddComponent<GUIText>();
		cam.SetActive(true);
		return ui;
	}

	[Fact]
	public void EscapePausesFreezesAndMufflesThenResumesAndSettingsSwitchMusicAndAmbience()
	{
		Save("Player World,Player Level", 2, 3);
		UI_InGame ui = null;
		Hazard_Boulder boulder = null;
		LevelScene.Load(() => {
			ui = InGame();
			boulder = LevelScene.Boulder(LevelScene.Tile(4), new Vector3(-4f, -2f, 0f));
			// This extra floor lies under the boulder on Tile_4, so it rolls instead of falling.
			LevelScene.Box("Floor", "Untagged", LevelScene.Tile(4), new Vector3(-4f, -2.8f, 0f), new Vector3(4f, 1f, 1f), false);
		});
		Vector3 rolling = new Vector3(0.5f, 0f, 0f);
		boulder.rigidbody.velocity = rolling;
		Mouse_Rotation tile = LevelScene.Tile(2).GetComponent<Mouse_Rotation>();

		Press("Escape");
		// Escape pauses the game, shows the menu and turns on the blur.
		Assert.True(ui.isPaused && GameObject.Find("MENU").activeSelf && Camera.main.GetComponent<BlurEffect>().enabled);
		Assert.Equal(Player_Movement.PlayerState.Cinematic, LevelScene.Player.estadoPlayer);
		// While paused, the tile cannot turn and the music is muffled.
		Assert.True(!tile.enabled && !tile.TileCanRotate && Grid.m_muffleTheMusic);
		// The boulder is frozen: no speed and no gravity.
		Assert.True(boulder.rigidbody.velocity == Vector3.zero && !boulder.rigidbody.useGravity);

		Click(GameObject.Find("4 Settings"));
		// Settings replaces the items. "1 Resume" is inactive, so Find returns null.
		Assert.True(GameObject.Find("SETTINGS").activeSelf && GameObject.Find("1 Resume") == null);
		float music = Grid.MusicVolume, ambient = Grid.AmbientVolume;
		Click(GameObject.Find("4 switch"));
		Click(GameObject.Find("5 switch"));
		Assert.True(Grid.MusicVolume != music && Grid.AmbientVolume != ambient);
		// Each switch changes its volume and saves the new value.
		Assert.Equal(new[] { Grid.MusicVolume, Grid.AmbientVolume }, new[] { SaveGame.GetFloat("Music Volume", -1f), SaveGame.GetFloat("Ambient Volume", -1f) });
		Click(GameObject.Find("CANCEL"));
		Assert.True(GameObject.Find("SETTINGS") == null && GameObject.Find("1 Resume").activeSelf);

		Press("Escape");
		Assert.True(!ui.isPaused && GameObject.Find("MENU") == null && !Grid.m_muffleTheMusic && tile.enabled);
		Assert.Equal(Player_Movement.PlayerState.Normal, LevelScene.Player.estadoPlayer);
		// Resuming gives the boulder back exactly the speed it had when the game paused.
		Assert.True(boulder.rigidbody.velocity == rolling && boulder.rigidbody.useGravity);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("2 Restart", LevelScene.Name)]
	[InlineData("3 WorldTree", "WorldTree")]
	[InlineData("5 ExitMenu", "Menu")]
	public void PauseMenuItemFadesOutAndLoadsItsScene(string item, string scene)
	{
		Save("Player World,Player Level", 2, 3);
		LevelScene.Load(() => InGame());
		int loads = Host.LoadedScenes.Count;
		Press("Escape");
		Click(GameObject.Find(item));
		// An item that leaves the level fades out the screen and the music before the load.
		Assert.True(Grid.m_fadeOutTheMusic && Camera.main.GetComponent<UI_Fader>().isFading);
		Frames(120, () => Host.LoadedScenes.Count > loads);
		Assert.Equal(scene, Host.LoadedScenes[loads]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HighlightInksTheHoveredItemAndClicksWhileResolutionOptionsHideThemselves()
	{
		Program.BuildHoldAll();
		LevelScene.Child("Main Camera", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>().tag = "MainCamera";
		new GameObject("INK").AddComponent<MeshRenderer>();
		Mouse_Pointer cursor = Cursor();
		UI_Text_Highlight item = Item("Controls", null, 2f, 1f, 0f).GetComponent<UI_Text_Highlight>();
		// The resolution options are built through InputTests' helper and checked inactive after
		// one frame.
		GameObject resolution = InputTests.Build<UI_Text_ScreenResolution>("Resolution", r => { }).gameObject;
		UI_Text_YesNo full = InputTests.Build<UI_Text_YesNo>("FullScreen", y => y.m_playerPreferenceString = "FullScreen");
		UI_Text_YesNo vsync = InputTests.Build<UI_Text_YesNo>("VSync", y => y.m_playerPreferenceString = "VSync");
		UI_Text_ApplySettings apply = InputTests.Build<UI_Text_ApplySettings>("Apply", a => {
			a.gameObject.AddComponent<BoxCollider>();
			a.gameObject.AddComponent<MeshRenderer>();
			a.ResolutionSelector = resolution;
			a.Fullscreen = full.gameObject;
			a.VSync = vsync.gameObject;
		});
		Host.Frame();
		Assert.False(resolution.activeSelf || full.gameObject.activeSelf || vsync.gameObject.activeSelf || apply.gameObject.activeSelf);

		GameObject ink = GameObject.Find("INK");
		Point(item.transform.position);
		Assert.True(item.MouseIsOver && cursor.highlighted && ink.renderer.enabled);
		Assert.Equal(item.Highlight, item.renderer.material.color);
		// The ink moves to the hovered item's x and y, (2, 1).
		Assert.Equal(new Vector2(2f, 1f), (Vector2)ink.transform.position);
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
		Assert.True(item.MouseIsClick);
		// The click marks the item clicked and puts its colour back to Normal.
		Assert.Equal(item.Normal, item.renderer.material.color);
		Point(new Vector3(-5f, -3f, 0f));
		// Moving the pointer away drops the highlight and hides the ink.
		Assert.False(item.MouseIsOver || cursor.highlighted || ink.renderer.enabled);
		Assert.Empty(Host.Errors);
	}

	// the controller moves the cursor in front of a point, then presses Mouse1
	static void Choose(Vector3 at)
	{
		// The cursor is placed 3 units nearer the camera than the point, with the same x and y.
		GameObject.FindWithTag("MouseCursor").transform.position = at - new Vector3(0f, 0f, 3f);
		Host.Frame();
		Press("Mouse1");
	}

	[Fact]
	public void ControllerCursorChoosesAMenuItemAWorldAndAChapterWithMouse1()
	{
		// Midgard is enabled, and play stands at world 1 level 4.
		Save("Midgard,Player World,Player Level", 2, 1, 4);
		UI_WorldTree tree = WorldTree();
		MasterInput.ForceUseController = true;
		Press("Escape");
		Assert.True(tree.isPaused);
		Choose(tree.Resume.transform.position);
		// Mouse1 on Resume closes the pause menu.
		Assert.False(tree.isPaused || tree.MENU.activeSelf);
		Choose(Icon("Midgard").transform.position);
		Frames(120, () => Application.loadedLevelName != "WorldTree");
		// Choosing Midgard's icon loads the Midgard hub scene.
		Assert.Equal("Midgard", Application.loadedLevelName);

		Application.LoadLevel("Menu");
		Host.Frames(90);
		Choose(GameObject.Find("Chapters").transform.position);
		Host.Frames(60);
		// Chapters moves the menu camera to the chapters screen at (105, -60, -50).
		Assert.Equal(new Vector3(105f, -60f, -50f), Camera.main.transform.position);
		Choose(GameObject.Find("Next").transform.position);
		Host.Frames(60);
		Choose(GameObject.Find("Chapter").transform.position);
		Frames(200, () => Application.loadedLevelName != "Menu");
		// Next moves to the following chapter, and choosing it loads the Jotunheim hub.
		Assert.Equal("Jotunheim", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TutorialSignTurnsWithItsTileFadesInAndFadesOutOnSideThree()
	{
		UI_TextTutorial sign = null;
		LevelScene.Load(() => {
			sign = InputTests.Build<UI_TextTutorial>("Tutorial_Rotate", t => {
				t.gameObject.AddComponent<MeshRenderer>();
				t.currentType = UI_TextTutorial.Type.Rotate;
			});
			sign.transform.parent = LevelScene.Tile(2);
		});
		Mouse_Rotation tile = LevelScene.Tile(2).GetComponent<Mouse_Rotation>();
		// Before any turn, the sign is only partly visible.
		Assert.InRange(sign.renderer.material.color.a, 0.3f, 0.35f);

		Click(tile.gameObject);
		Host.Frames(5);
		Assert.True(tile.TileIsRotating && tile.TileSide == 2);
		// While the tile turns, the sign's right axis is turned by Euler(90, -90 × lerpTime, 0),
		// so it follows the turn step by step.
		Assert.True(Vector3.Distance(Quaternion.Euler(90f, -90f * tile.lerpTime, 0f) * Vector3.right, sign.transform.localRotation * Vector3.right) < 0.01f);
		Host.Frames(80);
		// Once side 2 is reached, the sign is fully visible and not yet finished.
		Assert.True(!tile.TileIsRotating && sign.renderer.material.color.a >= 1f && !sign.Finished);

		Click(tile.gameObject);
		Host.Frames(60);
		Assert.Equal(3, tile.TileSide);
		Assert.True(sign.Finished);
		// A turn to side 3 finishes the sign, and it is fading out, with alpha near 0.5 sixty
		// frames later.
		Assert.InRange(sign.renderer.material.color.a, 0.4f, 0.6f);
		Assert.Empty(Host.Errors);
	}

	// the debug menu prefab: its two pads, the menu on the button "DebugMenu", every other action on a button of its name
	static GameObject DebugMenuPrefab()
	{
		GameObject prefab = (GameObject)Resources.Load("DebugMenu");
		// Resources are shared by all tests, so the prefab is set up once.
		if (prefab.GetComponent<DebugMenu>() != null) return prefab;
		DebugMenu menu = prefab.AddComponent<DebugMenu>();
		menu.m_debugControlPad = (GameObject)Resources.Load("DebugMenu/ControlPad");
		menu.m_debugButtonsPad = (GameObject)Resources.Load("DebugMenu/ButtonsPad");
		menu.m_debugControlPad.transform.parent = menu.m_debugButtonsPad.transform.parent = prefab.transform;
		// Every action has a button named after it, except DA_ENABLE_MENU, which is on
		// "DebugMenu".
		menu.m_buttonList = Array.ConvertAll((DebugMenu.DEBUG_ACTION[])Enum.GetValues(typeof(DebugMenu.DEBUG_ACTION)), a => new DebugMenu.Tuple {
			m_buttonName = a == DebugMenu.DEBUG_ACTION.DA_ENABLE_MENU ? "DebugMenu" : a.ToString(), m_debugAction = a });
		return prefab;
	}

	static void DebugButton(DebugMenu.DEBUG_ACTION action)
	{
		// The button is marked pressed, and one frame lets DebugMenu act on it.
		MasterInput.SetButtonDown(action.ToString());
		Host.Frame();
	}

	[Fact]
	public void DebugBuildShowsStatsAndItsMenuSwitchesEffectsAchievementsController()
	{
		// A debug build spawns the stats text and the debug menu.
		AppVersion.BUILD_MODE = AppVersion.DEBUG_MODE.Debug;
		Save("Player World,Player Level", 1, 1);
		LevelScene.Load(() => InGame());
		GUIText stats = GameObject.Find("Stats(Clone)").guiText;
		// The stats line shows the level, the resolution and three effect switches, all on at the
		// start.
		Assert.Contains("\nLevel M_L1 Resolution: 1280 x 720@60\nBloom True ColorCorrection: True Paint FX: True", stats.text);
		DebugMenu debug = UnityEngine.Object.FindObjectOfType<DebugMenu>();
		Assert.False(debug.m_debugButtonsPad.activeSelf || debug.m_debugControlPad.activeSelf);
		Host.SetKey("l", true);
		Host.Frame();
		Host.SetKey("l", false);
		// The "l" key opens the buttons pad.
		Assert.True(debug.m_debugButtonsPad.activeSelf);

		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOGGLE_BLOOM);
		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOGGLE_COLORCORRECTION);
		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOGGLE_PAINTERLY);
		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOOGLE_STEAMSET_ACH);
		// Each toggle turns an effect off, and the stats text shows it.
		Assert.Contains("\nBloom False ColorCorrection: False Paint FX: False", stats.text);
		Assert.False(LevelData.GetBloomFX() || LevelData.GetColorFX() || LevelData.GetPaintFX());
		Assert.True(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_DIE));
		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOGGLE_STEAMCLEAR_ACH);
		Assert.False(Achievements.IsAchievementCompleted(Achievements.ACH_NAMES.ACH_DIE));
		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOOGLE_STEAMSET_ACH_PROGRESS);
		Assert.Equal(1, SaveGame.GetInt("ACH_VER", 0));
		DebugButton(DebugMenu.DEBUG_ACTION.DA_TOOGLE_CONTROLLER);
		Assert.True(MasterInput.ForceUseController);
		DebugButton(DebugMenu.DEBUG_ACTION.DA_ERASE_SAVEDATA);
		// Erasing the save data removes Player World, so the default -1 is returned.
		Assert.Equal(-1, SaveGame.GetInt("Player World", -1));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_MAIN_MENU, 1, 1, "Menu")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_NEXT_LEVEL, 1, 1, "M_L2")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_PREVIOUS_LEVEL, 5, 2, "MP_L1")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_PREVIOUS_LEVEL, 3, 0, "J_L9")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_MIDGARDR, 5, 2, "Midgard")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_HELGARDR, 1, 1, "Helgard")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_JOTUNHEIM, 1, 1, "Jotunheim")]
	[InlineData(DebugMenu.DEBUG_ACTION.DA_GO_VANHEIM, 1, 1, "Vanaheim")]
	public void DebugMenuGoesToTheMenuALevelOrAWorld(DebugMenu.DEBUG_ACTION action, int world, int level, string scene)
	{
		AppVersion.BUILD_MODE = AppVersion.DEBUG_MODE.Debug;
		Save("Player World,Player Level", world, level);
		// A copy of the prefab is enough. A LevelData is added so the debug actions can load
		// scenes.
		UnityEngine.Object.Instantiate(DebugMenuPrefab());
		new GameObject("LevelData").AddComponent<LevelData>();
		Host.Frame();
		DebugButton(action);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HoldingTheMouseOnTheBalloonSwitchesToDebugMode()
	{
		WorldTree();
		GameObject balloon = GameObject.Find("Balloon");
		// The balloon's m_time is 2, which is 120 frames at 60 a second.
		Point(balloon.transform.position);
		Host.SetMouseButton(0, true);
		Host.Frames(60);
		Host.SetMouseButton(0, false);
		Host.Frame();
		// A 60-frame hold is shorter than m_time, so the test expects master mode.
		Assert.Equal(AppVersion.DEBUG_MODE.MASTER_MODE, AppVersion.BUILD_MODE);
		// a tap of the controller's button on it is let go too
		MasterInput.ForceUseController = true;
		Choose(balloon.transform.position);
		Host.Frames(125);
		// The controller tap is released at once, so 125 frames later the mode has not changed.
		Assert.Equal(AppVersion.DEBUG_MODE.MASTER_MODE, AppVersion.BUILD_MODE);
		MasterInput.ForceUseController = false;
		Host.SetMouseButton(0, true);
		Host.Frames(125);
		// Holding the mouse for 125 frames, longer than m_time, switches the build to Debug.
		Assert.Equal(AppVersion.DEBUG_MODE.Debug, AppVersion.BUILD_MODE);
		Assert.Empty(Host.Errors);
	}
}
