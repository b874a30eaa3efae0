using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void GameConfigAllowsOnlyLandscape()
	{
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
		AppVersion.DEBUG_MODE mode = AppVersion.BUILD_MODE;
		Assert.False(mode <= AppVersion.DEBUG_MODE.DEBUG);
		Assert.False(mode <= AppVersion.DEBUG_MODE.NONE);
		Assert.False(mode <= AppVersion.BuildMode.Cheater);
		Assert.True(mode > AppVersion.APP_BUILD_TYPE.ABT_SHIPPING);
		Assert.False(mode == AppVersion.DEBUG_MODE.LEVEL_TEST || mode == AppVersion.DEBUG_MODE.DEMO);
	}

	[Fact]
	public void SolversStepOnce()
	{
		Vector2 pos = new Vector2(1f, 1f), old = new Vector2(1f, 2f), vel = Vector2.zero;
		Verlet verlet = new Verlet();
		verlet.Damping = 0f;
		verlet.Solve(ref pos, ref old, ref vel, new Vector2(0f, -4f), 2f, 0.5f);
		Assert.Equal(new Vector2(1f, -0.5f), pos);
		Assert.Equal(new Vector2(1f, 1f), old);
		Assert.Equal(new Vector2(0f, -3f), vel);

		pos = Vector2.zero;
		vel = new Vector2(2f, 0f);
		EulerExplicit euler = new EulerExplicit();
		euler.Damping = 0.5f;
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
			Host.Frame(0.025f);
			counter.Update();
		}
		Assert.Equal(40f, counter.Fps, 1);
	}
}
