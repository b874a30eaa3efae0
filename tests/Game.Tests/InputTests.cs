/*
 * Checks MasterInput against the test host. It covers presses injected through MasterInput and
 * held through the host's engine input, and switching between controller and touch. It also covers
 * a key remapped on a controls entry and read back after a restart, an on-screen PadInput button
 * laid out and pressed by touch or mouse, and the controller-driven Mouse_Pointer turning a level
 * tile. Build creates components with their fields set while the object is inactive, and Listen
 * adds an InputSample whose guiText shows events for the listed buttons. Tests set MasterInput's
 * static force flags, so Dispose clears them and runs one more frame before the base cleanup.
 */
using System;
using UnityEngine;
using Xunit;

// MasterInput with the engine's input, the key map, the on-screen pad and the controller cursor.
public class InputTests : GameTest
{
	public override void Dispose()
	{
		MasterInput.ForceUseController = false;
		MasterInput.forceTouchCapability = false;
		Host.Frame(); // UseController follows
		base.Dispose();
	}

	// an object whose fields are set before Awake, as a scene sets them
	public static T Build<T>(string name, Action<T> setup) where T : Component
	{
		GameObject go = new GameObject(name);
		// Created inactive, the component's Awake waits until SetActive(true), after setup has
		// filled its fields.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup(c);
		go.SetActive(true);
		return c;
	}

	static InputSample Listen(params string[] buttons)
	{
		return Build<InputSample>("InputSample", s => s.m_listenButtons = buttons);
	}

	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		return go.AddComponent<Camera>();
	}

	[Fact]
	public void InjectedPressIsDownInItsFrameReleasedInTheNextAndOredWithTheEngine()
	{
		// An injected press is down in the frame it is set, reads as released after one frame, and
		// counts toward anyKeyDown then. A second injection in that frame does not read as down,
		// and three frames later nothing is held.
		MasterInput.SetButtonDown("Jump");
		MasterInput.SetMouseButtonDown(1);
		Assert.True(MasterInput.GetButtonDown("Jump") && MasterInput.GetButton("Jump") && MasterInput.GetMouseButtonDown(1));
		Host.Frame();
		Assert.True(MasterInput.GetButtonUp("Jump") && MasterInput.GetMouseButtonUp(1) && MasterInput.anyKeyDown);
		MasterInput.SetButtonDown("Jump");
		Assert.False(MasterInput.GetButtonDown("Jump"));
		Host.Frames(3);
		Assert.False(MasterInput.GetButton("Jump") || MasterInput.GetButtonUp("Jump") || MasterInput.anyKeyDown);

		// Engine input held through the host reads as down. With forceTouchCapability set, only
		// injected presses count as held.
		Host.SetButton("Jump", true);
		Host.Frame();
		Assert.True(MasterInput.GetButtonDown("Jump"));
		MasterInput.forceTouchCapability = true;
		Assert.False(MasterInput.GetButton("Jump"));
		MasterInput.SetButton("Jump");
		Assert.True(MasterInput.GetButton("Jump"));
	}

	[Fact]
	public void ControllerAndTouchSwitchAsTheCodeSays()
	{
		// A named joystick turns UseController on at the next frame and removing it turns it off,
		// while ForceUseController overrides that.
		Host.JoystickNames.Add("Pad");
		MasterInput.GetButton("Jump");
		Host.Frame();
		Assert.True(MasterInput.UseController);
		Host.JoystickNames.Clear();
		Host.Frame();
		Assert.False(MasterInput.UseController);
		MasterInput.ForceUseController = true;
		Host.Frame();
		Assert.True(MasterInput.UseController);
		MasterInput.ForceUseController = false;
		Host.Frame();
		Assert.False(MasterInput.UseController);

		// Touch capability is reported here only when no mouse is present.
		Assert.False(MasterInput.HasTouchCapabilities());
		Host.MousePresent = false;
		Assert.True(MasterInput.HasTouchCapabilities());
	}

	// scene 0 as the example builds it, then the splash
	static void Start()
	{
		Host.StartScene("__preEverythingScene");
		Host.Frame();
	}

	[Fact]
	public void RemappedKeyDrivesItsButtonAndTheKeymapComesBackOnTheNextStart()
	{
		Start();
		InputSample sample = Listen("Jump", "Right");
		// Jump shows its default key, space. A mouse down on the entry then takes the next typed
		// character as the new key and saves it under KeyInput_Jump.
		UI_Text_Controls control = Build<UI_Text_Controls>("Jump_Key", c => { c.gameObject.AddComponent<TextMesh>(); c.m_action = "Jump"; });
		Host.Frame();
		Assert.Equal("space", control.GetComponent<TextMesh>().text);
		control.SendMessage("OnMouseDown");
		Host.InputString = "x";
		Host.Frame();
		Host.InputString = "";
		Assert.Equal("x", SaveGame.GetString("KeyInput_Jump", ""));

		// x now triggers Jump, while d still drives Right.
		Host.SetKey("x", true);
		Host.SetKey("d", true);
		Host.Frame();
		Assert.Contains("Button Jump Down", sample.guiText.text);
		Assert.Contains("Button Right Press", sample.guiText.text);

		// After quit, reset and a fresh start of scene 0, KeyInput must still map Jump to x, so
		// the remap has to survive the restart.
		Host.Quit();
		Host.Reset();
		SaveGame.DeleteAll();
		Program.RegisterScenes();
		Start();
		Assert.Equal("x", KeyInput.Instance.GetKey("Jump"));
		Assert.Empty(Host.Errors);
	}

	static PadInput NewPad()
	{
		// The pad needs a main camera at z −10 and gets one Jump button, laid out from the right,
		// with a blocker.
		MainCamera();
		return Build<PadInput>("Pad", p => {
			p.m_currentLayoutName = "Right";
			p.m_padButtons = new[] { new PadInput.PadButton {
				m_buttonAction = "Jump", m_enabled = true, m_generateBlocker = true, m_onTouchOverlayColor = Color.red,
				m_guiTexture = new GameObject("Button").AddComponent<GUITexture>(),
				m_layoutList = new[] { new PadInput.PadButton.Layout { m_name = "Right", m_rightToLeft = true, m_size = new Vector2(0.2f, 0.2f), m_offset = new Vector2(0.1f, 0.1f) } } } };
		});
	}

	[Fact]
	public void PadButtonsAreLaidOutFromTheScreenHeightAndATouchOrClickPressesThem()
	{
		PadInput pad = NewPad();
		InputSample sample = Listen("Jump");
		GUITexture button = pad.m_padButtons[0].m_guiTexture;
		Host.Frame();
		// The figures fit a 1280×720 screen. The width is 0.2×720 = 144 px and x = 1 − (0.1×720 +
		// 144)/1280 = 0.83125, so sizes and offsets scale with the height and the right-to-left
		// layout measures from the right edge.
		Assert.Equal(144f, button.pixelInset.width, 3);
		Assert.Equal(0.83125f, button.transform.position.x, 4);
		Assert.Equal(0.1f, button.transform.position.y, 4);
		Assert.Equal(new Vector3(2f, 2f, 0f), ((BoxCollider)pad.transform.Find("Jump_blocker").collider).size);
		Assert.Equal("", sample.guiText.text);

		// By those figures the button covers x 1064–1208 and y 72–216 pixels, so this touch and
		// the later mouse press at (1070, 80) both land on it.
		Host.Touches.Add(new Touch { position = new Vector2(1100f, 100f) });
		Host.Frame();
		Assert.Contains("Button Jump Down", sample.guiText.text);
		Assert.Equal(Color.red, button.color);
		// Three frames without a touch return the button to grey.
		Host.Touches.Clear();
		Host.Frames(3);
		Assert.Equal(Color.grey, button.color);
		sample.guiText.text = "";
		Host.MousePosition = new Vector3(1070f, 80f, 0f);
		Host.SetMouseButton(0, true);
		Host.Frame();
		Assert.Contains("Button Jump Down", sample.guiText.text);

		// At 1024×768 the same rules give 0.2×768 = 153.6 px and 1 − (76.8 + 153.6)/1024 = 0.775.
		// Laying out again must not add a second blocker child.
		Screen.SetResolution(1024, 768, false);
		Host.Frame();
		Assert.Equal(153.6f, button.pixelInset.width, 3);
		Assert.Equal(0.775f, button.transform.position.x, 4);
		Assert.Equal(1, pad.transform.childCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PadOnTheCameraPutsItsBlockerJustInFrontOfIt()
	{
		PadInput pad = NewPad();
		pad.transform.parent = Camera.main.transform;
		pad.transform.localPosition = Vector3.zero;
		Host.Frame();
		// With the pad on the camera, the blocker sits 0.01 in front of the near clip plane of the
		// camera at z −10.
		Assert.Equal(-10f + Camera.main.nearClipPlane + 0.01f, pad.transform.Find("Jump_blocker").position.z, 4);
	}

	[Fact]
	public void HeldContinuousKeyAndPadButtonStayHeldInFramesWithoutAFixedStep()
	{
		Start();
		PadInput pad = NewPad();
		pad.m_padButtons[0].m_continuousInput = true;
		Host.SetKey("d", true);
		Host.Touches.Add(new Touch { position = new Vector2(1100f, 100f) });
		// Each of ten 1/120-second frames must still report both buttons held, and a failure names
		// its frame.
		for (int i = 0; i < 10; i++)
		{
			Host.Frame(1f / 120f);
			Assert.True(MasterInput.GetButton("Right") && MasterInput.GetButton("Jump"), "frame " + i);
		}
	}

	[Fact]
	public void ControllerCursorMovesInsideTheScreenHighlightsATileAndMouse1TurnsIt()
	{
		Mouse_Pointer pointer = null;
		LevelScene.Load(() => {
			pointer = Build<Mouse_Pointer>("MouseCursor", p => p.gameObject.AddComponent<Animator>());
			pointer.tag = "MouseCursor";
		});
		Mouse_Rotation tile = LevelScene.Tile(2).GetComponent<Mouse_Rotation>();
		MasterInput.ForceUseController = true;
		// Placed beyond the right edge, the cursor is pulled back to the screen's right border
		// within two frames. One frame of Left then moves it by moveSpeed × deltaTime.
		pointer.transform.position = new Vector3(20f, 2f, -20f);
		Host.Frames(2);
		float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x;
		Assert.Equal(right, pointer.transform.position.x, 3);
		Host.SetButton("Left", true);
		Host.Frame();
		Host.SetButton("Left", false);
		Assert.Equal(right - pointer.moveSpeed * Time.deltaTime, pointer.transform.position.x, 3);
		Assert.True(tile.controllerDisableThis);

		// Over the tile at x 0 it highlights within three frames, and a Mouse1 press turns the
		// tile to side 2 within 30 frames.
		pointer.transform.position = new Vector3(0f, 2f, -20f);
		Host.Frames(3);
		Assert.True(tile.renderer.enabled && pointer.highlighted);
		Host.SetButton("Mouse1", true);
		Host.Frame();
		Host.SetButton("Mouse1", false);
		Host.Frames(30);
		Assert.Equal(2, tile.TileSide);
		Assert.Empty(Host.Errors);
	}
}
