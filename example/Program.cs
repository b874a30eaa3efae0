// The host's part: registers the build's scenes, builds the objects each scene would hold and runs the game loop
// on the engine stand-in, printing what the game logs and each scene it loads.
using System;
using UnityEngine;

public static class Program
{
	// the scenes in build order: the start walks the first ones by index, the rest are loaded by name
	public static readonly string[] SceneNames = {
		"__preEverythingScene", "Splash", "PoemINTRO", "Language", "Menu",
		"Midgard", "M_L1", "M_L2", "M_L3", "M_L4", "M_L5", "M_L6", "M_L7", "M_L8", "M_L9",
		"Muspelheim", "MP_L1", "MP_L2", "MP_L3_MOBILE", "MP_L4", "MP_L5_MOBILE", "MP_L6_MOBILE", "MP_L7_MOBILE", "MP_L8_MOBILE", "MP_L9_MOBILE",
		"Jotunheim", "J_L1", "J_L2", "J_L3", "J_L4", "J_L5", "J_L6", "J_L7", "J_L8", "J_L9",
		"Helgard", "H_L1", "H_L2", "H_L3", "H_L4", "H_L5", "H_L6", "H_L7", "H_L8", "H_L9",
		"Niefelheim", "NF_L1", "NF_L2_MOBILE", "NF_L3_MOBILE", "NF_L4_MOBILE", "NF_L5_MOBILE", "NF_L6_MOBILE", "NF_L7_MOBILE", "NF_L9_MOBILE",
		"Alfheim", "AF_1", "AF_2", "AF_3", "AF_4", "AF_5", "AF_6", "AF_7", "AF_8", "AF_9",
		"Vanaheim", "V_L1", "V_L2", "V_L3", "V_L4", "V_L5", "V_L6", "V_L7", "V_L8", "V_L9",
		"Svartalfheim", "S_L1", "S_L2", "S_L3", "S_L4", "S_L5", "S_L6", "S_L7", "S_L8", "S_L9",
		"Asgard", "AG_1", "AG_2", "AG_3", "AG_4_MOBILE", "AG_5",
		"WorldTree", "PoemOUTRO", "Credits", "CreditsFromMenu" };

	// the languages of the language screen, as the strings file names them
	public static readonly string[] Languages = { "english", "french", "italian", "german", "spanish", "Portuguese", "brasil", "Russian" };

	public static void RegisterScenes()
	{
		foreach (string name in SceneNames) Host.AddScene(name);
		Host.AddScene("__preEverythingScene", BuildPreEverything);
		Host.AddScene("Splash", BuildSplash);
		Host.AddScene("PoemINTRO", BuildPoemIntro);
		Host.AddScene("Language", BuildLanguage);
		Host.AddScene("Menu", BuildMenu);
	}

	// scene 0: the loader, the objects kept for the whole game, the configuration and the key map
	public static void BuildPreEverything()
	{
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<MeshRenderer>().enabled = false;
		GameObject loader = new GameObject("Loader");
		loader.SetActive(false);
		loader.AddComponent<Loader>().Splash = splash;
		loader.SetActive(true);

		BuildHoldAll();
		new GameObject("GameConfig").AddComponent<GameConfig>();
		GameObject keys = new GameObject("KeyInput");
		keys.SetActive(false);
		keys.AddComponent<KeyInput>().m_keyButtonList = new[] {
			Key("Jump", "space", false), Key("Escape", "escape", false),
			Key("Left", "a", true), Key("Right", "d", true), Key("Forward", "w", true), Key("Backward", "s", true) };
		keys.SetActive(true);
	}

	static KeyInput.KeyButton Key(string action, string key, bool continuous)
	{
		return new KeyInput.KeyButton { m_action = action, m_key = key, m_continuousInput = continuous };
	}

	// HoldAll keeps the music, ambience and sound effect files for the whole game; a scene's lists are empty, never null
	public static void BuildHoldAll()
	{
		GameObject holdAll = new GameObject("HoldAll");
		holdAll.AddComponent<HoldAll>();

		AudioClip menuTheme = new AudioClip { name = "Menu_Theme", length = 90f };
		AudioClip midgardTheme = new AudioClip { name = "Midgard_Theme", length = 120f };
		MusicFiles music = Child(holdAll, "__MusicFiles").AddComponent<MusicFiles>();
		music.m_otherAudios = new[] {
			new MusicFiles.MusicConfig { m_levelName = "Splash", m_audioClip = menuTheme },
			new MusicFiles.MusicConfig { m_levelName = "Language", m_audioClip = menuTheme },
			new MusicFiles.MusicConfig { m_levelName = "Menu", m_audioClip = menuTheme } };
		music.m_midgardAudios = new[] {
			new MusicFiles.MusicConfig { m_levelName = "M_L1", m_audioClip = midgardTheme },
			new MusicFiles.MusicConfig { m_levelName = "M_L2", m_audioClip = midgardTheme } };
		music.m_muspellAudios = music.m_jotunheimAudios = music.m_niefelheimAudios = music.m_helAudios = music.m_vanaheimAudios =
			music.m_alfheimAudios = music.m_svartalfheimAudios = music.m_asgardAudios = new MusicFiles.MusicConfig[0];
		music.m_poemAudios = new[] {
			new MusicFiles.MusicConfig { m_levelName = "PoemINTRO", m_audioClip = new AudioClip { name = "Poem_Theme", length = 60f } } };

		AmbientFiles ambient = Child(holdAll, "__AmbientFiles").AddComponent<AmbientFiles>();
		ambient.m_midgardAudios = new[] {
			new AmbientFiles.MusicConfig { m_levelName = "M_L1", m_audioClip = new AudioClip { name = "Midgard_Forest", length = 60f } } };
		ambient.m_muspellAudios = ambient.m_jotunheimAudios = ambient.m_niefelheimAudios = ambient.m_helAudios =
			ambient.m_vanaheimAudios = ambient.m_alfheimAudios = ambient.m_svartalfheimAudios = ambient.m_asgardAudios = new AmbientFiles.MusicConfig[0];

		Child(holdAll, "__SFXFiles").AddComponent<SFXFiles>().m_sfxAudios = new[] {
			Sound("Cursor_Click", 0.2f, false), Sound("Cursor_Hover", 0.2f, false), Sound("EndLevel", 2f, false),
			Sound("PoemScreens_Click1", 0.3f, false), Sound("PoemScreens_Click2", 0.3f, false), Sound("Swim", 1f, true),
			Sound("Caw4", 0.5f, false), Sound("Caw5", 0.5f, false), Sound("Caw6", 0.5f, false), Sound("Caw7", 0.5f, false),
			Sound("Flap_loop", 1f, true), Sound("WorldTree_UnlockText3", 2f, false) };
	}

	// scene 1: the logos fade in and out in turn; a key skips to the poem
	public static void BuildSplash()
	{
		GameObject camera = SceneCamera("Main Camera");
		UI_Splash splash = camera.AddComponent<UI_Splash>();
		splash.timeDuration = 1f;
		splash.fadeOutDuration = 1f;
		splash.Image1 = Shown("Logo", null, 0f, 0f);
		splash.Image2 = Shown("Engine", null, 0f, 0f);
		splash.Presents = Shown("Presents", null, 0f, 0f);
		splash.Image3 = Shown("Title", null, 0f, 0f);
		camera.SetActive(true);
	}

	// scene 2: the intro poem's lines, shown in turn
	public static void BuildPoemIntro()
	{
		GameObject camera = SceneCamera("Main Camera");
		UI_SpecialPoems poem = camera.AddComponent<UI_SpecialPoems>();
		poem.isIntro = true;
		poem.timeDuration = 3f;
		poem.fadeOutDuration = 1f;
		poem.Text1 = Shown("Line1", null, 0f, 10f);
		poem.Text2 = Shown("Line2", null, 0f, 0f);
		poem.Text3 = Shown("Line3", null, 0f, -10f);
		camera.SetActive(true);
	}

	// scene 3: one word per language; a saved choice skips the screen
	public static void BuildLanguage()
	{
		GameObject camera = SceneCamera("Main Camera");
		Shown("INK", null, 0f, 0f).renderer.enabled = false;
		GameObject page = new GameObject("LANGUAGES");
		UI_Language_Menu menu = camera.AddComponent<UI_Language_Menu>();
		menu.m_languageGroup = new UI_Language_Menu.LanguageTuple[Languages.Length];
		for (int i = 0; i < Languages.Length; i++)
			menu.m_languageGroup[i] = new UI_Language_Menu.LanguageTuple { m_languageName = Languages[i], m_languageTransform = Button(Languages[i], page, 0f, 21f - 6f * i).transform };
		camera.SetActive(true);
	}

	// scene 4: the main menu on the camera, which moves between its pages: the menu at (0, 0), the chapters at
	// (105, -60), the settings at (0, -60) and quitting at (105, 0); the crow looks on beside the wheel
	public static void BuildMenu()
	{
		GameObject camera = SceneCamera("MAIN CAMERA");
		Child(camera, "Menu_Ramp");
		Shown("INK", null, 0f, 0f).renderer.enabled = false;
		GameObject cursor = Shown("MouseCursor", null, 0f, 0f);
		cursor.tag = "MouseCursor";
		cursor.AddComponent<Animator>();
		cursor.AddComponent<Mouse_Pointer>().inGame = false;
		GameObject page = new GameObject("MENU");
		UI_Main_Menu menu = camera.AddComponent<UI_Main_Menu>();
		GameObject stats = (GameObject)Resources.Load("Stats"); // shown in debug builds
		menu.m_statsPrefab = stats.GetComponent<GUIText>() != null ? stats.GetComponent<GUIText>() : stats.AddComponent<GUIText>();
		menu.menu_wheel = Shown("Menu_Wheel", page, -45f, 0f);
		menu.croweye = Child(page, "CrowEye");
		Shown("CROW", page, 32f, 0f).AddComponent<UI_Main_Crow>().crowEye = menu.croweye;
		menu.ExtraCrow = Shown("ExtraCrow", page, 40f, -10f);
		menu.ExtraCrow.SetActive(false);
		menu.Continue = Button("Continue", page, -30f, 12f);
		menu.NewGame = Button("New Game", page, -30f, 8f);
		menu.Chapters = Button("Chapters", page, -30f, 4f);
		menu.Settings = Button("Settings", page, -30f, 0f);
		menu.QuitGame = Button("Quit", page, -30f, -4f);
		menu.NewGameOverwrite_Question = Shown("Overwrite your game?", page, -30f, 12f);
		menu.NewGameOverwrite = Button("Overwrite", page, -30f, 4f);
		menu.NewGameCancel = Button("Cancel", page, -30f, -2f);
		foreach (GameObject hidden in new[] { menu.NewGameOverwrite_Question, menu.NewGameOverwrite, menu.NewGameCancel })
		{
			hidden.layer = 2;
			hidden.renderer.enabled = false;
		}

		GameObject settings = Child(page, "SettingsGROUP");
		menu.SettingsGROUP = settings;
		menu.SettingsMUS = Button("Music Volume", settings, 0f, -58f);
		menu.SettingsAMB = Button("Ambient Volume", settings, 0f, -62f);
		menu.SettingsEditKeys = Button("Edit Keys", settings, 0f, -70f);
		menu.SettingsShowKeys = Button("Show Keys", settings, 0f, -70f);
		menu.SettingsControls = Child(page, "Controls");
		menu.SettingsControlsBack = Button("Back", menu.SettingsControls, 0f, -76f);
		menu.SettingsController = Child(page, "Controller");
		menu.SettingsControllerBack = Button("Back", menu.SettingsController, 0f, -76f);
		menu.BackButton_Settings = Button("Back", page, 0f, -82f);
		menu.BackButton_Load = Button("Back", page, 105f, -82f);
		menu.Yes_Quit = Button("Yes", page, 105f, 0f);
		menu.BackButton_Quit = Button("No", page, 105f, -10f);

		// the chapter select: one picture with its title per world and the credits, the arrows and the chosen one
		foreach (string world in new[] { "Midgard", "Jotun", "Muspel", "Hel", "Nif", "Vana", "Alf", "Svartalf", "Asgard" })
		{
			GameObject title = Shown("TITLE", Shown(world, page, 105f, -60f), 105f, -50f);
			title.AddComponent<TextMesh>();
			title.AddComponent<LocalizedText>().m_tokenId = "world_" + world;
		}
		Shown("TITLE", Shown("CreditsFromMenu", page, 105f, -60f), 105f, -50f);
		GameObject chapter = Shown("Chapter", page, 105f, -60f);
		chapter.AddComponent<BoxCollider>().size = new Vector3(40f, 25f, 1f);
		Child(chapter, "OVERLAY").AddComponent<MeshRenderer>();
		UI_Chapter_Menu chapters = chapter.AddComponent<UI_Chapter_Menu>();
		chapters.Next = Button("Next", page, 145f, -60f);
		chapters.Previous = Button("Previous", page, 65f, -60f);
		camera.SetActive(true);
	}

	// a scene's background, music and camera (tagged MainCamera, with the fader that fades the scene in from black); the
	// camera stays inactive until the screen's fields are set, as a scene sets them before Awake
	public static GameObject SceneCamera(string name)
	{
		new GameObject("BACKGROUND MOBILE").AddComponent<MeshRenderer>();
		new GameObject("Music").AddComponent<Music>();
		GameObject camera = new GameObject(name);
		camera.SetActive(false);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -50f);
		camera.AddComponent<Camera>().orthographicSize = 30f;
		camera.AddComponent<UI_Fader>().StartColor = Color.black;
		return camera;
	}

	// an object the scene shows, with its renderer
	public static GameObject Shown(string name, GameObject parent, float x, float y)
	{
		GameObject shown = parent != null ? Child(parent, name) : new GameObject(name);
		shown.transform.position = new Vector3(x, y, 0f);
		shown.AddComponent<MeshRenderer>();
		return shown;
	}

	// a word of a menu: shown, with the collider that the mouse picks and its highlight, which needs the scene's INK
	public static GameObject Button(string name, GameObject parent, float x, float y)
	{
		GameObject button = Shown(name, parent, x, y);
		button.AddComponent<BoxCollider>().size = new Vector3(12f, 3f, 1f);
		button.AddComponent<UI_Text_Highlight>();
		return button;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static SFXFiles.SFXConfig Sound(string name, float length, bool isLoop)
	{
		return new SFXFiles.SFXConfig { m_sfxName = name, m_audioClip = new AudioClip { name = name, length = length }, m_isLoop = isLoop };
	}

	// runs the start until a screen waits for the player: the language screen, or the menu once a language is saved;
	// a language named in the arguments is clicked on the language screen, and a number caps the frames
	public static void Main(string[] args)
	{
		string language = null;
		int frames = 6000, number, waited = 0;
		foreach (string arg in args)
			if (int.TryParse(arg, out number)) frames = number; else language = arg;
		RegisterScenes();
		Console.WriteLine("Scene loaded: 0 " + Host.Scenes[0]);
		Host.StartScene(Host.Scenes[0]);
		for (int i = 0; i < frames && !Host.QuitRequested; i++)
		{
			int loaded = Host.LoadedScenes.Count;
			Host.Frame();
			if (Host.LoadedScenes.Count > loaded)
			{
				Console.WriteLine("Scene loaded: " + Application.loadedLevel + " " + Application.loadedLevelName);
				waited = 0;
			}
			// a screen waits once it has faded in and taken clicks for a second; once clicked, it fades out to the next
			string scene = Application.loadedLevelName;
			if ((scene != "Language" && scene != "Menu") || ++waited < 120 || waited > 120) continue;
			GameObject word = language != null ? GameObject.Find(language) : null;
			if (scene == "Menu" || word == null)
			{
				Console.WriteLine("Waiting for the player on " + scene);
				break;
			}
			Console.WriteLine("Clicking " + language);
			Host.MousePosition = Camera.main.WorldToScreenPoint(word.transform.position);
			Host.SetMouseButton(0, true);
			Host.Frame();
			Host.SetMouseButton(0, false);
		}
		Host.Quit();
	}
}
