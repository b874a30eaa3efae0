/*
 * Drives single game components through the Host frame loop and checks what they visibly change:
 * text, camera sizes, material values, transforms and destroyed objects. Each test builds its
 * objects with new GameObject and AddComponent, or through the InputTests and LevelScene helpers.
 * It then advances time with Host.Frame, whose optional argument is that frame's length in
 * seconds, or with Host.Frames for a count of frames. Buttons reach components through MasterInput
 * for a single press, or through Host.SetButton, which stays held until it is set false. Many
 * expected numbers assume the untimed Host.Frame advances 1/60 s, and every test ends by requiring
 * Host.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The debug aids, the screen bars, the material animators, the backgrounds, the crows and the small level pieces.
public class ComponentTests : GameTest
{
	/// <summary>
	/// Marks the button down through MasterInput rather than Host.SetButton, then runs one frame so
	/// the debugger has reacted before the next assertion.
	/// </summary>
	static void Press(string button)
	{
		MasterInput.SetButtonDown(button);
		Host.Frame();
	}

	/// <summary>
	/// Compares within a distance of 0.001 rather than with ==, and puts both vectors in the
	/// failure message; Vector2 arguments convert implicitly with z set to 0.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);
	}

	[Fact]
	public void DebugAidsListButtonsStepThroughRenderersAndShowTheVersion()
	{
		// The sample listens to Jump only, and its text lists that button's events, each on a new
		// line.
		InputSample sample = InputTests.Build<InputSample>("InputSample", s => s.m_listenButtons = new[] { "Jump" });
		Renderer a = new GameObject("A").AddComponent<MeshRenderer>();
		Renderer b = new GameObject("B").AddComponent<MeshRenderer>();
		GUIText output = new GameObject("Output").AddComponent<GUIText>();
		InputTests.Build<SceneDebugger>("SceneDebugger", d => {
			d.m_showButtonName = "Next"; d.m_hideButtonName = "Previous"; d.m_applyButtonName = "Apply";
			d.m_showAllButtonName = "ShowAll"; d.m_hideAllButtonName = "HideAll"; d.m_outputText = output; });
		GameObject version = new GameObject("Version");
		version.AddComponent<GUIText>();
		version.AddComponent<VersionDisplay>();
		// One frame lets the version display fill its text and the debugger select the first
		// renderer, A, which starts enabled.
		Host.Frame();
		Assert.Equal("v" + AppVersion.VERSION, version.guiText.text);
		Assert.Equal("A : True", output.text);
		// With two renderers, Previous from A wraps to B and Next from B wraps back to A; Apply
		// flips the selected renderer's enabled flag, so B then reads False.
		Press("Previous");
		Assert.Equal("B : True", output.text);
		Press("Apply");
		Assert.Equal("B : False", output.text);
		Press("Next");
		Assert.Equal("A : True", output.text);
		// HideAll and ShowAll act on every renderer, whichever one is selected.
		Press("HideAll");
		Assert.False(a.enabled || b.enabled);
		Press("ShowAll");
		Assert.True(a.enabled && b.enabled);

		// Held through Host.SetButton, the button gives Down and Press on the first frame and only
		// Press on the nine held frames after it; the release frame ends with UP after the last
		// Press.
		Host.SetButton("Jump", true);
		Host.Frame();
		Assert.Equal("\nButton Jump Down\nButton Jump Press", sample.guiText.text);
		Host.Frames(9);
		Assert.Equal("\nButton Jump Press", sample.guiText.text);
		Host.SetButton("Jump", false);
		Host.Frame();
		Assert.EndsWith("Press\nButton Jump UP", sample.guiText.text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CameraScreenKeepsSixteenByNineWithTwoBarsAndRedoesItOnResize()
	{
		Camera cam = InputTests.MainCamera();
		Screen.SetResolution(1024, 768, false);
		new GameObject("CameraScreen").AddComponent<CameraScreen>();
		Host.Frame();
		GUITexture top = GameObject.Find("BarTop").guiTexture, bottom = GameObject.Find("BarBottom").guiTexture;
		// At 1024x768 (4:3), a 16:9 picture is 1024 / (16/9) = 576 pixels high, leaving (768 -
		// 576) / 2 = 96 pixels for each black bar; the orthographic size is 5 scaled by (16/9) /
		// (4/3) = 1.7777 * 0.75, about 6.67.
		Assert.Equal(5f * 1.7777f * 0.75f, cam.orthographicSize, 4);
		Assert.Equal(96f, bottom.pixelInset.height, 1);
		// The top bar's inset starts at the top edge, y 768, with a negative height of the same 96
		// pixels, so it reaches downward.
		Assert.Equal(new Rect(0f, 768f, 1024f, -bottom.pixelInset.height), top.pixelInset);
		Assert.Equal(Color.black, top.color);

		// At exactly 16:9 the size goes back to 5 and the bars shrink to zero height, so the
		// component recomputes after the resolution changes.
		Screen.SetResolution(1280, 720, false);
		Host.Frame();
		Assert.Equal(5f, cam.orthographicSize, 3);
		Assert.Equal(new Rect(0f, 0f, 1280f, 0f), bottom.pixelInset);

		// a camera set on it, not the main one, is the one resized
		Camera other = new GameObject("Other Camera").AddComponent<Camera>();
		other.orthographicSize = 10f;
		CameraScreen screen = new GameObject("CameraScreen").AddComponent<CameraScreen>();
		screen.m_camera = other;
		// With a 4:3 original on a 16:9 screen, the set camera's size of 10 is scaled by (4/3) /
		// (16/9) = 0.75 to 7.5, while the main camera keeps 5.
		screen.m_originalAspectRatio = CameraScreen.AspectRatio.AR_4_3;
		Host.Frame();
		Assert.Equal(7.5f, other.orthographicSize, 3);
		Assert.Equal(5f, cam.orthographicSize, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnimateMeStepsTheTextureFramesAndStopsAtTheLastWithoutLoop()
	{
		GameObject go = new GameObject("Lava");
		Material m = go.AddComponent<MeshRenderer>().material;
		AnimateMe anim = go.AddComponent<AnimateMe>();
		anim.Loop = false;
		// The untimed first frame starts the animator; after the 0.2 s frame, all three texture
		// properties have a scale of 0.2 on each axis and the offset (0.6, 0.8).
		Host.Frame();
		Host.Frame(0.2f);
		foreach (string property in new[] { "_MainTex", "_BumpMap", "_baseText" })
		{
			Assert.Equal(new Vector2(0.2f, 0.2f), m.GetTextureScale(property));
			Near(new Vector2(0.6f, 0.8f), m.GetTextureOffset(property));
		}
		// Another 1.4 s reaches the end with Loop off, so StopAnimation is set, and a further 0.2
		// s frame finds the offset at (0.8, 0).
		Host.Frame(1.4f);
		Assert.True(anim.StopAnimation);
		Host.Frame(0.2f);
		Near(new Vector2(0.8f, 0f), m.GetTextureOffset("_MainTex"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DistortionRandomisesEnabledValuesEachIntervalAndSyncsScaledCopies()
	{
		GameObject go = new GameObject("Distortion");
		Material m = go.AddComponent<MeshRenderer>().material;
		DistortionController d = go.AddComponent<DistortionController>();
		d.m_updateInterval = 0.5f;
		// Two randomizers are enabled: a float range for _Strength and a tile-x range for _Noise;
		// the third keeps m_enabled false and must never be written.
		d.m_RandomizerPropertyList = new[] {
			new DistortionController.PropertyRandomizer { m_enabled = true, m_propertyName = "_Strength", m_min = 1f, m_max = 2f },
			new DistortionController.PropertyRandomizer { m_enabled = true, m_propertyName = "_Noise", m_type = DistortionController.T_PROPERTY.TILE_X, m_min = 3f, m_max = 4f },
			new DistortionController.PropertyRandomizer { m_propertyName = "_Off", m_min = 5f, m_max = 6f } };
		// _Glow follows _Strength times 2 in the same update, so it equals twice the drawn value
		// exactly.
		d.m_syncPropertyList = new[] { new DistortionController.SyncProperty { m_enabled = true, m_basePropertyName = "_Strength", m_targetPropertyName = "_Glow", m_scaleFactor = 2f } };
		Host.Frame();
		// Values are only drawn once a 0.5 s interval has passed, so after the untimed first frame
		// _Strength is still absent.
		Assert.False(m.HasProperty("_Strength"));
		Host.Frame(0.5f);
		float strength = m.GetFloat("_Strength");
		Assert.InRange(strength, 1f, 2f);
		Assert.InRange(m.GetTextureScale("_Noise").x, 3f, 4f);
		// A TILE_X randomizer changes only the x of the texture scale, and y keeps 1.
		Assert.Equal(1f, m.GetTextureScale("_Noise").y);
		Assert.Equal(2f * strength, m.GetFloat("_Glow"));
		Assert.False(m.HasProperty("_Off"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WaterLineBouncesOrWrapsItsValues()
	{
		GameObject go = new GameObject("WaterLine");
		Material m = go.AddComponent<MeshRenderer>().material;
		WaterLineController line = go.AddComponent<WaterLineController>();
		line.m_propertyList = new[] {
			new WaterLineController.Property { m_propertyName = "_Bounce", m_speed = 1f, m_max = 1f, m_bounce = true },
			new WaterLineController.Property { m_propertyName = "_Wrap", m_speed = 1f, m_max = 1f } };
		Host.Frame();
		// After the untimed 1/60 s frame and this 1 s frame, both values have gone 1 + 1/60:
		// _Bounce stops at its max of 1, while _Wrap passes 1 and restarts at 1/60.
		Host.Frame(1f);
		Assert.Equal(1f, m.GetFloat("_Bounce"));
		Assert.Equal(1f / 60f, m.GetFloat("_Wrap"), 4);
		// The next 0.5 s takes _Bounce back down from 1 to 0.5 and raises _Wrap to 0.5 + 1/60.
		Host.Frame(0.5f);
		Assert.Equal(0.5f, m.GetFloat("_Bounce"), 4);
		Assert.Equal(0.5f + 1f / 60f, m.GetFloat("_Wrap"), 4);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EffectsFadeOutDieOnTimeAndScaleDownInALevel()
	{
		GameObject fx = new GameObject("Smoke");
		Material m = fx.AddComponent<MeshRenderer>().material;
		fx.AddComponent<EFX_Kill>().fadeOut = true;
		Host.Frame();
		Host.Frame(0.5f);
		// The expected alpha is 1 minus the time elapsed over both frames: 1 - (1/60 + 0.5) = 0.5
		// - 1/60.
		Assert.Equal(0.5f - 1f / 60f, m.GetColor("_TintColor").a, 4);
		// After about 1.1 s in all, the effect's object is destroyed; comparing the GameObject
		// with null uses the engine's destroyed-object check.
		Host.Frame(0.6f);
		Assert.True(fx == null);

		// An object named LevelProper is created first; the checks below run straight after
		// AddComponent, before any frame, so the scaling happens when the component is added: 2 *
		// 0.047 = 0.094 and 10 * 0.047 = 0.47.
		new GameObject("LevelProper");
		GameObject sparks = new GameObject("Sparks");
		sparks.AddComponent<ParticleEmitter>().maxSize = 2f;
		sparks.AddComponent<ParticleSystem>().startSpeed = 10f;
		sparks.AddComponent<EFX_ScaleDown>();
		Assert.Equal(Vector3.one * 0.047f, sparks.transform.localScale);
		Assert.Equal(0.094f, sparks.particleEmitter.maxSize, 5);
		Assert.Equal(0.47f, sparks.GetComponent<ParticleSystem>().startSpeed, 5);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BackgroundsFollowThePlayerBobAndTheGiantWalks()
	{
		GameObject player = new GameObject("Girl");
		player.tag = "Player";
		// The player at (10, 4) drives the worked numbers below: the vertical follower sits at
		// -0.1 times it, (-1, -0.4); Hela's local position is 0.1 times it, (1, 0.4); and the
		// camera x is 0.02 * 10 = 0.2.
		player.transform.position = new Vector3(10f, 4f, 0f);
		Camera cam = InputTests.MainCamera();
		Background_Follow far = new GameObject("Far").AddComponent<Background_Follow>();
		far.IsVertical = true;
		Background_Hela hela = new GameObject("Hela").AddComponent<Background_Hela>();
		Background_Bobbing cloud = new GameObject("Cloud").AddComponent<Background_Bobbing>();
		cloud.Offset = 2f;
		GameObject giant = new GameObject("Jotnar");
		giant.AddComponent<AudioSource>();
		GameObject legs = new GameObject("JotunGiant");
		// The Animator sits on a child named JotunGiant, and the giant reacts to the state names
		// set on it further down.
		legs.transform.parent = giant.transform;
		Animator steps = legs.AddComponent<Animator>();
		giant.AddComponent<Background_Jotnar>();
		Host.Frame();
		Near(new Vector3(-1f, -0.4f, 0f), far.transform.position);
		Assert.Equal(0.2f, cam.transform.position.x, 4);
		Near(new Vector3(1f, 0.4f, 0f), hela.transform.localPosition);
		Assert.Equal(0.005f + 2f / 400f, cloud.transform.position.y, 4);
		// After 150 frames, 2.5 s at 1/60 s each, the cloud's moveTo is position2.
		Host.Frames(150);
		Assert.Equal(cloud.position2, cloud.moveTo);

		steps.m_currentState = "StepLeft";
		Host.Frame(0.1f);
		Assert.Equal(5f, giant.transform.position.x, 4);
		steps.m_currentState = "ContactLeft";
		Host.Frame(0.1f);
		Assert.True(giant.audio.isPlaying);
		Assert.Equal(1f - 5.5f / 500f, giant.audio.volume, 4);
		// Moved far away, to x 600 here, the giant destroys its own object within one frame.
		giant.transform.position = new Vector3(600f, 0f, 0f);
		Host.Frame();
		Assert.True(giant == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RotatorTurnsAndEnforceWorldPositionHoldsItsAxes()
	{
		Rotator rotator = new GameObject("Wheel").AddComponent<Rotator>();
		// Only Z rotates: 90 degrees per second over a 1 s frame gives 90 on z.
		rotator.RotateAroundX = false;
		rotator.RotateAroundZ = true;
		rotator.rotationSpeed = 90f;
		GameObject parent = new GameObject("Tile");
		GameObject pinned = new GameObject("Pinned");
		pinned.transform.parent = parent.transform;
		EnforceWorldPosition enforce = pinned.AddComponent<EnforceWorldPosition>();
		// Only X and Z are pinned, so after the parent moves to (5, 2, 7) the child keeps x 3 and
		// z -1 but takes the parent's y of 2.
		enforce.X = enforce.Z = true;
		enforce.XPosition = 3f;
		enforce.ZPosition = -1f;
		Host.Frame(1f);
		Assert.Equal(90f, rotator.transform.eulerAngles.z, 3);
		parent.transform.position = new Vector3(5f, 2f, 7f);
		Host.Frame();
		Near(new Vector3(3f, 2f, -1f), pinned.transform.position);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WaterIsEmittedOnceAndRespawnVolumesSendThingsBack()
	{
		GameObject drop = new GameObject("Drop");
		drop.AddComponent<Rigidbody>();
		drop.AddComponent<SphereCollider>().radius = 0.1f;
		WaterEmitter emitter = new GameObject("Emitter").AddComponent<WaterEmitter>();
		emitter.transform.position = new Vector3(3f, 0f, 0f);
		emitter.water = drop;
		emitter.waterLimit = 4;
		// The four rigidbodies found are the template drop, first in the array, plus three copies
		// the emitter placed at its own x of 3.
		Host.Frames(2);
		Rigidbody[] drops = Object.FindObjectsOfType<Rigidbody>();
		Assert.Equal(4, drops.Length);
		Assert.Equal(3f, drops[3].transform.position.x);

		// what falls into a respawn volume goes back to the spawn point; the ball's volume sends back the ball alone
		Transform spawn = new GameObject("Spawn").transform;
		spawn.position = new Vector3(1f, 2f, 0f);
		// The ball starts at x -0.5, above the BallRespawn box that spans x -1 to 1 at y -1, so it
		// falls in and returns to the spawn x of 1.
		GameObject ball = LevelScene.Child("Ball", null, new Vector3(-0.5f, 0f, 0f));
		ball.AddComponent<SphereCollider>().radius = 0.1f;
		ball.AddComponent<Rigidbody>();
		Trigger_BallRespawn ballRespawn = LevelScene.Box("BallRespawn", "Untagged", null, new Vector3(0f, -1f, 0f), new Vector3(2f, 0.2f, 1f), true).AddComponent<Trigger_BallRespawn>();
		ballRespawn.spawnpoint = spawn;
		ballRespawn.ball = ball;
		LevelScene.Box("WaterRespawn", "Untagged", null, new Vector3(3f, -1f, 0f), new Vector3(1f, 0.2f, 1f), true).AddComponent<WaterRespawn>().spawnpoint = spawn;
		Host.Frames(40);
		Assert.Equal(1f, ball.transform.position.x);
		// The template drop at x 0 falls through the same BallRespawn box but stays lost below
		// -1.2, because that volume sends back only its ball; the copies at x 3 land in the
		// WaterRespawn box there and come back to x 1.
		Assert.True(drop.transform.position.x == 0f && drop.transform.position.y < -1.2f);
		Assert.All(drops.Skip(1), d => Assert.Equal(1f, d.transform.position.x));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CrowsFlyToThePlayerOrAway()
	{
		Crow_NPC hugin = null;
		// Hugin is looked up inside the load callback and starts at x -200 scaled by the level's
		// Scale.
		LevelScene.Load(() => { hugin = GameObject.Find("Hugin").GetComponent<Crow_NPC>(); });
		Vector3 girl = LevelScene.Girl.transform.position;
		Assert.Equal(-200f * LevelScene.Scale, hugin.transform.position.x, 2);
		// idle, each crow keeps its drift for a few seconds
		Vector3 drift = hugin.target;
		// While idle for 30 frames (0.5 s), the crow's drift target stays unchanged.
		Host.Frames(30);
		Assert.Equal(drift, hugin.target);
		// Set to Travel, it flies for 60 frames to within 20 scaled units of the girl in x and y,
		// at its own z, then turns Idle.
		hugin.estadoCorvo = Crow_NPC.Estado.Travel;
		Host.Frames(60);
		Assert.Equal(Crow_NPC.Estado.Idle, hugin.estadoCorvo);
		Vector3 crow = hugin.transform.position;
		Assert.True(Vector3.Distance(new Vector3(girl.x, girl.y, crow.z), crow) <= 20f * LevelScene.Scale);
		hugin.estadoCorvo = Crow_NPC.Estado.Travel;
		// Touching the girl's collider while travelling ends the trip at once, without running a
		// frame.
		hugin.SendMessage("OnTriggerEnter", LevelScene.Girl.collider);
		Assert.Equal(Crow_NPC.Estado.Idle, hugin.estadoCorvo);

		Crow_Munin munin = new GameObject("Munin").AddComponent<Crow_Munin>();
		// Munin faces y 180 as soon as it is added, and its timer reads 0.5 after 30 frames of
		// 1/60 s; when travelling it moves right past x 5, stays at z -10 and turns to y 0.
		Assert.Equal(180f, munin.transform.eulerAngles.y, 3);
		Host.Frames(30);
		Assert.Equal(0.5f, munin.timer, 2);
		munin.estadoCorvo = Crow_Munin.Estado.Travel;
		Host.Frame(0.1f);
		Assert.True(munin.transform.position.x > 5f);
		Assert.Equal(-10f, munin.transform.position.z);
		Assert.Equal(0f, munin.transform.eulerAngles.y, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TileSideShowsTheTextAndEasesTheJotunTree()
	{
		Mouse_Rotation tile = new GameObject("Tile_1").AddComponent<Mouse_Rotation>();
		// The tile's own script is disabled so the test can set TileSide by hand.
		tile.enabled = false;
		GameObject text = new GameObject("Text");
		text.transform.parent = tile.transform;
		text.AddComponent<MeshRenderer>();
		text.AddComponent<Trigger_TextAppear>().sideThatEnables = 2;
		HingeJoint hinge = new GameObject("Tree").AddComponent<HingeJoint>();
		hinge.limits = new JointLimits { min = -10f, max = 60f };
		Jotun_TreeFix fix = hinge.gameObject.AddComponent<Jotun_TreeFix>();
		fix.ParentTile = tile.gameObject;
		fix.Side = 2;
		Host.Frame();
		Assert.False(text.renderer.enabled);
		// On side 2 the text shows, and the tree's upper limit eases down from 60: it is 35 after
		// one 1 s frame and -15 once 3 s more have passed.
		tile.TileSide = 2;
		Host.Frame(1f);
		Assert.True(text.renderer.enabled);
		Assert.Equal(35f, hinge.limits.max, 3);
		Host.Frame(2f);
		Host.Frame(1f);
		Assert.Equal(-15f, hinge.limits.max, 3);
		// Leaving side 2 puts both original limits back, 60 and -10, within a single frame.
		tile.TileSide = 3;
		Host.Frame();
		Assert.Equal(60f, hinge.limits.max);
		Assert.Equal(-10f, hinge.limits.min);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FluidRenderingBuildsItsQuadsCameraAndCounter()
	{
		Camera cam = InputTests.MainCamera();
		Metaballs ball = new GameObject("Metaball").AddComponent<Metaballs>();
		// The metaball quad's first vertex is (width, -height, 0), and SetSize rewrites the same
		// mesh at once, without a frame.
		ball.m_width = 2f;
		ball.m_height = 1f;
		Material material = new Material();
		material.mainTexture = new RenderTexture();
		FluidRenderer fluid = new GameObject("FluidRenderer").AddComponent<FluidRenderer>();
		fluid.m_renderMaterial = material;
		new GameObject("FluidManager").AddComponent<FluidManager>();
		TextMesh fpsText = new GameObject("FPS").AddComponent<TextMesh>();
		FPSCounter fps = fpsText.gameObject.AddComponent<FPSCounter>();
		fps.updateInterval = 0.1f;
		Host.Frame();
		Mesh quad = ball.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new Vector3(2f, -1f, 0f), quad.vertices[0]);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, quad.triangles);
		ball.SetSize(3f, 0.5f);
		Assert.Equal(new Vector3(3f, -0.5f, 0f), quad.vertices[0]);

		Camera fluidCam = GameObject.Find("FluidCamera").camera;
		// The fluid camera and the fluid renderer are both parented to the main camera, and the
		// fluid camera draws into the material's render texture at depth -1.
		Assert.True(fluidCam.transform.parent == cam.transform && fluid.transform.parent == cam.transform);
		Assert.True(fluidCam.targetTexture == material.mainTexture && fluid.renderer.sharedMaterial == material);
		Assert.Equal(-1f, fluidCam.depth);
		// The renderer's quad sits at -10 + nearClipPlane on z, and its first vertex gives the
		// view's half-extents, 5 * 16/9 by 5; after size 6 at 1024x768 it becomes 6 * 4/3 = 8 by
		// 6, and the fluid camera copies the size.
		Near(new Vector3(0f, 0f, -10f + cam.nearClipPlane), fluid.transform.position);
		Near(new Vector3(5f * 16f / 9f, -5f, 0.01f), fluid.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
		cam.orthographicSize = 6f;
		Screen.SetResolution(1024, 768, false);
		Host.Frame();
		Assert.Equal(6f, fluidCam.orthographicSize);
		Near(new Vector3(8f, -6f, 0.01f), fluid.GetComponent<MeshFilter>().sharedMesh.vertices[0]);

		// Eight frames alternate 0.02 s and 0.04 s against an update interval of 0.1 s; the
		// counter's text then shows fps and ends with the particle count, which is 0 here.
		for (int i = 0; i < 4; i++)
		{
			Host.Frame(0.02f);
			Host.Frame(0.04f);
		}
		Assert.Equal(37.5f, fps.GetFPS(), 1);
		Assert.Contains(" fps\n", fpsText.text);
		Assert.EndsWith("Particle Count: 0", fpsText.text);
		Assert.False(fps.HasFPS());
		Assert.Empty(Host.Errors);
	}
}
