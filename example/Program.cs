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
		"WorldTree", "PoemOUTRO", "CreditsFromMenu" };

	public static void RegisterScenes()
	{
		foreach (string name in SceneNames) Host.AddScene(name);
		Host.AddScene("__preEverythingScene", BuildPreEverything);
	}

	// scene 0: the loader, the objects kept for the whole game, the configuration and the key map
	public static void BuildPreEverything()
	{
		BuildHoldAll();
		new GameObject("GameConfig").AddComponent<GameConfig>();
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
			new MusicFiles.MusicConfig { m_levelName = "Menu", m_audioClip = menuTheme } };
		music.m_midgardAudios = new[] {
			new MusicFiles.MusicConfig { m_levelName = "M_L1", m_audioClip = midgardTheme },
			new MusicFiles.MusicConfig { m_levelName = "M_L2", m_audioClip = midgardTheme } };
		music.m_muspellAudios = music.m_jotunheimAudios = music.m_niefelheimAudios = music.m_helAudios = music.m_vanaheimAudios =
			music.m_alfheimAudios = music.m_svartalfheimAudios = music.m_asgardAudios = music.m_poemAudios = new MusicFiles.MusicConfig[0];

		AmbientFiles ambient = Child(holdAll, "__AmbientFiles").AddComponent<AmbientFiles>();
		ambient.m_midgardAudios = new[] {
			new AmbientFiles.MusicConfig { m_levelName = "M_L1", m_audioClip = new AudioClip { name = "Midgard_Forest", length = 60f } } };
		ambient.m_muspellAudios = ambient.m_jotunheimAudios = ambient.m_niefelheimAudios = ambient.m_helAudios =
			ambient.m_vanaheimAudios = ambient.m_alfheimAudios = ambient.m_svartalfheimAudios = ambient.m_asgardAudios = new AmbientFiles.MusicConfig[0];

		Child(holdAll, "__SFXFiles").AddComponent<SFXFiles>().m_sfxAudios = new[] {
			Sound("Cursor_Click", 0.2f, false), Sound("Cursor_Hover", 0.2f, false), Sound("EndLevel", 2f, false),
			Sound("PoemScreens_Click1", 0.3f, false), Sound("PoemScreens_Click2", 0.3f, false), Sound("Swim", 1f, true) };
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

	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 120;
		RegisterScenes();
		Console.WriteLine("Starting scene 0: " + Host.Scenes[0]);
		Host.StartScene(Host.Scenes[0]);
		for (int i = 0; i < frames && !Host.QuitRequested; i++)
		{
			int loaded = Host.LoadedScenes.Count;
			Host.Frame();
			if (Host.LoadedScenes.Count > loaded) Console.WriteLine("Scene loaded: " + Application.loadedLevel + " " + Application.loadedLevelName);
		}
		Host.Quit();
	}
}
