/*
 * Drives the game through Host, which starts scenes and advances frames, then checks startup,
 * screen setup, the debug gates in the shipped build, one step of each physics solver and the
 * frame-rate average. Host.Errors collects logged errors, so an empty list means a test ran
 * without any.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SceneZeroLoadsSceneOneAndKeepsHoldAll()
	{
		Host.StartScene("__preEverythingScene");
		Assert.True(GameObject.Find("Splash").renderer.enabled);
		// One frame is enough for scene 0 to hand over to scene 1, named Splash, with HoldAll
		// surviving the load and Loader gone.
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("HoldAll"));
		Assert.True(HoldAll.m_instance);
		Assert.Null(GameObject.Find("Loader"));
		Assert.Equal(120, Application.targetFrameRate);

		// scene 0 loaded again keeps the first HoldAll alone
		HoldAll first = HoldAll.m_instance;
		// Loading scene 0 again would create a second HoldAll, so after two frames only the first
		// one may remain.
		Application.LoadLevel("__preEverythingScene");
		Host.Frames(2);
		Assert.Single(Object.FindObjectsOfType<HoldAll>());
		Assert.Equal(first, HoldAll.m_instance);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameConfigAllowsOnlyLandscape()
	{
		// Portrait is switched on first so the test shows GameConfig turning it off.
		Screen.autorotateToPortrait = true;
		new GameObject("GameConfig").AddComponent<GameConfig>();
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		Assert.False(Screen.lockCursor);
		Assert.Equal(AppVersion.DEBUG_MODE.MASTER_MODE, AppVersion.BUILD_MODE);
	}

	[Fact]
	public void ShippedBuildClosesEveryDebugGate()
	{
		GameObject pad = new GameObject("ControlPad");
		DebugMenu menu = new GameObject("DebugMenu").AddComponent<DebugMenu>();
		menu.m_debugControlPad = pad;
		menu.m_debugButtonsPad = new GameObject("ButtonsPad");
		menu.m_buttonList = new DebugMenu.Tuple[0];
		// One frame lets DebugMenu run its start-up, which hides both pads in this build.
		Host.Frame();
		Assert.False(pad.activeSelf);
		Assert.False(menu.m_debugButtonsPad.activeSelf);

		AppVersion.DEBUG_MODE mode = AppVersion.BUILD_MODE;
		// The build mode must sit above every debug threshold.
		Assert.False(mode <= AppVersion.DEBUG_MODE.DEBUG || mode <= AppVersion.DEBUG_MODE.NONE || mode <= AppVersion.BuildMode.Cheater);
		Assert.False(mode == AppVersion.DEBUG_MODE.LEVEL_TEST || mode == AppVersion.DEBUG_MODE.DEMO);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SolversStepOnce()
	{
		Vector2 pos = new Vector2(1f, 1f), old = new Vector2(1f, 2f), vel = Vector2.zero;
		Verlet verlet = new Verlet();
		verlet.Damping = 0f;
		// With no damping and dt 2, pos goes from (1,1) to (1,-0.5), the previous pos (1,1) moves
		// into old, and vel ends at (0,-3).
		verlet.Solve(ref pos, ref old, ref vel, new Vector2(0f, -4f), 2f, 0.5f);
		Assert.Equal(new Vector2(1f, -0.5f), pos);
		Assert.Equal(new Vector2(1f, 1f), old);
		Assert.Equal(new Vector2(0f, -3f), vel);

		pos = Vector2.zero;
		vel = new Vector2(2f, 0f);
		EulerExplicit euler = new EulerExplicit();
		euler.Damping = 0.5f;
		// With damping 0.5, pos moves only 0.1 along x though vel × dt is 0.2, and gravity -10 ×
		// 0.1 gives vel y of -1.
		euler.Solve(ref pos, ref old, ref vel, new Vector2(0f, -10f), 0.1f);
		Assert.Equal(new Vector2(0.1f, 0f), pos);
		Assert.Equal(Vector2.zero, old);
		Assert.Equal(new Vector2(2f, -1f), vel);
	}

	[Fact]
	public void FramerateCounterAveragesOverItsInterval()
	{
		FramerateCounter counter = new FramerateCounter();
		counter.UpdateInterval = 0.5f;
		for (int i = 0; i < 50; i++)
		{
			// 50 frames of 0.025 s span 1.25 s, two full 0.5 s intervals, and each frame's rate is
			// 1 / 0.025 = 40.
			Host.Frame(0.025f);
			counter.Update();
		}
		Assert.Equal(40f, counter.Fps, 1);
	}
}
