/*
 * Runs a level's pause menu and the scene setup around it. Awake registers the single instance and
 * adds a LevelData component. It also spawns persistent data, a touch gamepad and debug tools
 * where the platform and build allow, and sets gravity and frame rate. Start looks up the menu
 * objects by name while they are still active, then hides them and arranges the buttons. Escape,
 * through ShowMenu, pauses or unpauses; while paused, Update freezes tiles and physics objects and
 * handles button clicks. Restart, WorldTree, ExitMenu and ExitGame wait for the UI_Fader to finish
 * before loading a scene or quitting.
 */
using UnityEngine;

public class UI_InGame : MonoBehaviour
{
	public bool isPaused;
	/// <summary>
	/// Set to true each frame while isPaused is true and to false otherwise; only when it is true
	/// does Update check the menu buttons for clicks.
	/// </summary>
	public bool drawPauseMenu = false;
	/// <summary>
	/// Set in Start. When false, Update hides the WorldTree button every frame, and Start moves the
	/// other buttons to close the gap it leaves.
	/// </summary>
	public bool unlockedTree;
	
	/// <summary>
	/// The click branches run every frame until the fade ends, so this flag keeps PaintToBlack from
	/// being spawned more than once.
	/// </summary>
	private bool paintoblackSPAWN = false;
	
	public GameObject m_holdAllPrefab;
	public GameObject m_keymapPrefab;
	
	public GameObject gamepadPrefab;
	public GameObject debugMenuPrefab;

	public bool forceGamePad = false;

	public GameObject[] Tiles;
	/// <summary>
	/// Filled by tag in Start. These objects are frozen by DisableObjsOnPause and released by
	/// EnableObjsAfterPause.
	/// </summary>
	private GameObject[] MovableObjects;
	private GameObject[] MovablePlatforms;

	private GameObject gamepadObj;
	/// <summary>
	/// Static. OnApplicationPause sets it when the app resumes; Awake clears it, and so does
	/// OnPadInput once it has rebuilt the gamepad.
	/// </summary>
	public static bool needReset;

	//THESE ARE FOR THE MENU UI
	private GameObject MENU;

	private GameObject Resume;
	private GameObject Restart;
	private GameObject WorldTree;
	private GameObject Settings;
	private GameObject ExitMenu;
	private GameObject ExitGame;
	private GameObject MenuFrame1;
	private GameObject MenuFrame2;


	//THIS IS SETTING MENU UI
	private GameObject Settings11;
	private GameObject Settings12;
	private GameObject Settings21;
	private GameObject Settings22;
	private GameObject SettingGROUP;
	private GameObject CancelSettings;
	/// <summary>
	/// True only in the "WorldTree" scene, where pausing leaves physics objects and platforms
	/// alone.
	/// </summary>
	private bool OnWorldTree;
	//THESE ARE FOR THE MENU UI

	private LevelData Level_Data;

	private FramerateCounter m_fpsCounter;
	public GUIText m_statsPrefab;
	private GUIText m_stats;
	private Player_Movement m_player;

	public Color fadeTo = new Color(0f, 0f, 0f);
	public float fadeOutDuration = 1f;//How fast you want the fade how long til the fade is done.

	private int resWidth = 1600;
	private int resHeight = 900;

	// <<<<< Singleton >>>>>
	private static UI_InGame m_instance = null;

	/// <summary>
	/// Finds the instance on first use. It returns null if no UI_InGame exists, and logs that only
	/// in editor debug builds.
	/// </summary>
	public static UI_InGame GetInstance()
	{
		if(m_instance == null)
		{
			m_instance = FindObjectOfType(typeof(UI_InGame)) as UI_InGame;
			if(m_instance == null)
			{
				// Only do an error check in the editor.
				if(Application.isEditor && Debug.isDebugBuild) Debug.LogError("Could not locate a UI_InGame object. You need to have exactly one UI_InGame in the scene.");
			}
		}

		return m_instance;
	}

	public static bool Exists()
	{
		return m_instance != null;
	}
	// <<<<< Singleton >>>>>

	void Awake()
	{
		needReset = false;
		// A second instance only logs an error; the first stays registered, and the rest of Awake
		// still runs for the second.
		if(m_instance != null && m_instance != this)
		{
			if(Debug.isDebugBuild) Debug.LogError("You can only have one instance of this singleton object in existence.");
		}
		else
		{
			m_instance = this;
		}

		// Added here so that Start can query saved world and chapter values.
		Level_Data = gameObject.AddComponent<LevelData>();
		
		// Auto-instantiate global persistent data if we need to.
		if(!HoldAll.m_instance && m_holdAllPrefab)
		{
			Instantiate(m_holdAllPrefab);
		}
		
		// don't bother with the spanwing Gamepad prefab if we aren't a touch device.
		if(MasterInput.HasTouchCapabilities() || MasterInput.forceTouchCapability)
		{
			if(!gamepadPrefab)
			{
				Debug.LogWarning("Gamepad prefab required for this level. Please configure one!");
			}
			else
			{
				gamepadObj = Instantiate(gamepadPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				gamepadObj.name = "_" + gamepadObj.name;
			}
		}

		// Relies on the order of the enum values: any mode at or below DEBUG gets the debug menu
		// and stats text.
		if(AppVersion.BUILD_MODE <= AppVersion.DEBUG_MODE.DEBUG) // Don't show the debug menu/FPS counter for RELEASE or publish builds.
		{
			// debug menu
			if(debugMenuPrefab) Instantiate(debugMenuPrefab);

			// FPS counter
			if(m_statsPrefab)
			{
				// Only set here, so Update refreshes the FPS text only in these builds.
				m_stats = Instantiate(m_statsPrefab) as GUIText;
			}

		} // if(AppVersion.BUILD_MODE <= AppVersion.DEBUG_MODE.DEBUG)

		Physics.gravity = new Vector3(0, -200, 0);

		Application.targetFrameRate = 120;
	}
	  
	void Start()
	{
		//THESE ARE MENU UI
		m_fpsCounter = new FramerateCounter();

		// Start needs an object tagged "Player" that carries Player_Movement.
		m_player = GameObject.FindWithTag("Player").GetComponent<Player_Movement>();

		if (Application.loadedLevelName == "WorldTree") {
			OnWorldTree = true;
		}
		Tiles = GameObject.FindGameObjectsWithTag("Tile"); 
		MovableObjects = GameObject.FindGameObjectsWithTag("Movables");
		MovablePlatforms = GameObject.FindGameObjectsWithTag("MovablePlatforms");
		// GameObject.Find only returns active objects, so every lookup must happen before the
		// SetActive(false) calls below.
		MENU = GameObject.Find("MENU");

		Resume = GameObject.Find("1 Resume");
		Restart = GameObject.Find("2 Restart");
		WorldTree = GameObject.Find("3 WorldTree");

		Settings = GameObject.Find("4 Settings");
		ExitMenu = GameObject.Find("5 ExitMenu");
		ExitGame = GameObject.Find("6 ExitGame");
		MenuFrame1 = GameObject.Find("0 Frame1");
		MenuFrame2 = GameObject.Find("0 Frame2");

		/////////
		//SETTING MENU UI
		Settings11 = GameObject.Find("4 Music");
		Settings12 = GameObject.Find("4 switch");
		Settings21 = GameObject.Find("5 Ambient");
		Settings22 = GameObject.Find("5 switch");
		SettingGROUP = GameObject.Find("SETTINGS");
		CancelSettings = GameObject.Find("CANCEL");
		/////////
		MENU.renderer.enabled = true;
		Resume.renderer.enabled = true;
		Restart.renderer.enabled = true;
		WorldTree.renderer.enabled = true;
		Settings.renderer.enabled = true;
		ExitMenu.renderer.enabled = true;
		ExitGame.renderer.enabled = true;
		MenuFrame1.renderer.enabled = true;
		MenuFrame2.renderer.enabled = true;
		BlurEffect blur = Camera.main.GetComponent<BlurEffect>();
		if (blur)
			blur.enabled = false;
		
		/////////
		//SETTING MENU UI
		foreach(Transform child in SettingGROUP.transform)
		{
			child.renderer.enabled = true;
			if(child.childCount > 0)
				child.GetChild(0).renderer.enabled = true;
		}
		SettingGROUP.SetActive(false);
		/////////
		MENU.SetActive(false);
	
	// Unlocks the tree button when the saved world is above 1, chapter level and chapter world are
	// both 0, and the build is not RELEASE.
	if( Level_Data.Get_Saved_World()>1 &&  Level_Data.Get_ChapterLevel() == 0 && Level_Data.Get_ChapterWorld() == 0 && AppVersion.BUILD_MODE != AppVersion.DEBUG_MODE.RELEASE) // if is not world 1 and is chapter 0 and is not releasing
		unlockedTree = true;
	// Deactivated here; CancelSettings reactivates the other buttons but not this one.
	ExitGame.SetActive(false);
	///////////
	//Changes POSITIONS OF UI
	Resume.transform.position -= new Vector3(0f,7f,0f);
	Restart.transform.position -= new Vector3(0f,7f,0f);
	Settings.transform.position -= new Vector3(0f,7f,0f);
	ExitMenu.transform.position -= new Vector3(0f,7f,0f);
	WorldTree.transform.position -= new Vector3(0f,7f,0f);
	//THEME IN SETTING
	Settings11.transform.position += new Vector3(0f,25f,0f);
	Settings12.transform.position += new Vector3(0f,25f,0f);
	//AMBIENT IN SETTING
	Settings21.transform.position += new Vector3(0f,12.5f,0f);
	Settings22.transform.position += new Vector3(0f,12.5f,0f);
		//Changes POSITIONS OF UI
		///////////
		if (!unlockedTree)
		{
			//Frame Comes Back
			Resume.transform.position = new Vector3(Resume.transform.position.x,Resume.transform.position.y - 7.5f , Resume.transform.position.z);
			Restart.transform.position = new Vector3(Restart.transform.position.x,Restart.transform.position.y - 7.5f, Restart.transform.position.z);
			Settings.transform.position = new Vector3(Settings.transform.position.x,Settings.transform.position.y + 7.5f, Settings.transform.position.z);
			ExitMenu.transform.position = new Vector3(ExitMenu.transform.position.x,ExitMenu.transform.position.y + 7.5f, ExitMenu.transform.position.z);
			ExitGame.transform.position = new Vector3(ExitGame.transform.position.x,ExitGame.transform.position.y + 7.5f, ExitGame.transform.position.z);
		}
		//THESE ARE MENU UI

		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
	}

	/// <summary>
	/// Must run before EnableObjsAfterPause, which reads the velocities saved here. Each movable
	/// needs a rigidbody. Boulders and orbs store their velocity, and velocity is zeroed only on
	/// bodies that are still non-kinematic. Then every body becomes kinematic with no gravity.
	/// Platform movers and the FluidManager are disabled as well.
	/// </summary>
	void DisableObjsOnPause() 
	{
		foreach (GameObject go in MovableObjects)
		{
			if(go.GetComponent<Hazard_Boulder>())
			{
				go.GetComponent<Hazard_Boulder>().savedVelocity = go.rigidbody.velocity;
			}
			if(go.GetComponent<Entity_Orb>())
			{
				go.GetComponent<Entity_Orb>().savedVelocity = go.rigidbody.velocity;
			}

			if (go.rigidbody.isKinematic == false)
			{
				go.rigidbody.velocity = Vector3.zero;
			}
			go.rigidbody.isKinematic = true;
			go.rigidbody.useGravity = false;
		}	

		foreach(GameObject go in MovablePlatforms)
		{
			Mover_Platform platform = go.GetComponent<Mover_Platform>();
			if(platform)
			{
				platform.enabled = false;
			}
		}

		if(FluidManager.Exists())
		{
			FluidManager.GetInstance().enabled = false;
		}
	}

	/// <summary>
	/// Boulders always fall again at their saved velocity. An orb stays kinematic while its
	/// TilesAreRotating is true. Any other movable regains gravity but keeps the zero velocity set
	/// on pause.
	/// </summary>
	void EnableObjsAfterPause() 
	{
		foreach (GameObject go in MovableObjects) 
		{
			// if this is a boulder, let it be set non-kinematic...
			if(go.GetComponent<Hazard_Boulder>())
			{
				go.rigidbody.isKinematic = false;
				go.rigidbody.useGravity = true;
				go.rigidbody.velocity = go.GetComponent<Hazard_Boulder>().savedVelocity;
			}
			if(go.GetComponent<Entity_Orb>())
			{
				if(go.GetComponent<Entity_Orb>().TilesAreRotating == false)
				{
					go.rigidbody.isKinematic = false;
					go.rigidbody.useGravity = true;
					go.rigidbody.velocity = go.GetComponent<Entity_Orb>().savedVelocity;
				}
			}
			// any other movable falls again
			if(!go.GetComponent<Hazard_Boulder>() && !go.GetComponent<Entity_Orb>())
			{
				go.rigidbody.isKinematic = false;
				go.rigidbody.useGravity = true;
			}
		}

		foreach(GameObject go in MovablePlatforms)
		{
			Mover_Platform platform = go.GetComponent<Mover_Platform>();
			if(platform)
			{
				platform.enabled = true;
			}
		}

		if(FluidManager.Exists())
		{
			FluidManager.GetInstance().enabled = true;
		}
	}

	/// <summary>
	/// Menu clicks are checked after the pause branch has set drawPauseMenu for this frame, so a
	/// click only counts while the game is paused.
	/// </summary>
	void Update()
	{
		//THESE ARE MENU UI
		if(m_stats)
		{
			m_fpsCounter.Update();
			m_stats.text = MuninApplication.GetStats(m_fpsCounter);
		}

		// In debug builds the L key fires the "DebugMenu" button.
		if(MasterInput.GetKeyDown("l") && AppVersion.BUILD_MODE <= AppVersion.DEBUG_MODE.DEBUG) // Don't show the debug menu/FPS counter for RELEASE or publish builds.
		{
			MasterInput.SetButtonDown("DebugMenu");
		}

		// Runs every frame because CancelSettings reactivates WorldTree even when the tree is
		// locked.
		if(unlockedTree == false && WorldTree.activeSelf)
		{
			WorldTree.SetActive(false);
		}

		// Every frame while paused, the music is muffled and the player is held in Cinematic. Each
		// tile also has rotation blocked, its rotation script disabled and its renderer hidden.
		if(isPaused)
		{
			Grid.m_muffleTheMusic = true;
			m_player.estadoPlayer = Player_Movement.PlayerState.Cinematic;
			foreach (GameObject tile in Tiles)
			{
				MonoBehaviour mr = tile.GetComponent<Mouse_Rotation>();
				if(mr)
				{
					((Mouse_Rotation)mr).TileCanRotate = false;
				}
				else
				{
					mr = tile.GetComponent<Mouse_RotationLiquid>();
					((Mouse_RotationLiquid)mr).TileCanRotate = false;
				}
				mr.enabled = false;
				tile.renderer.enabled = false;
			}

			drawPauseMenu = true;

			if(MasterInput.GetButtonDown("Escape"))
			{
				ShowMenu(false);
			}
		}
		else
		{
			Grid.m_muffleTheMusic = false;
			// Unpaused, whichever rotation script a tile has is enabled again each frame.
			foreach (GameObject tile in Tiles)
			{
				MonoBehaviour mr = tile.GetComponent<Mouse_Rotation>();
				if(mr)
				{
					mr.enabled = true;
				}
				mr = tile.GetComponent<Mouse_RotationLiquid>();
				if(mr)
				{
					mr.enabled = true;
				}
			}
			drawPauseMenu = false;

			if(MasterInput.GetButtonDown("Escape"))
			{
				ShowMenu(true);
			}
		}

		if(drawPauseMenu)
		{
			// Resume unpauses directly rather than through ShowMenu, so no click sound plays; it
			// restores the backed-up player state and unfreezes objects.
			if(Resume.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{
				Resume.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
				isPaused = false;
				MENU.SetActive(false);
				BlurEffect blur = Camera.main.GetComponent<BlurEffect>();
				if (blur)
					blur.enabled = false;
				m_player.estadoPlayer = m_player.BackupPlayerState;

				//re-enable these objects
				if(!OnWorldTree)
					EnableObjsAfterPause();
			}

			// MouseIsClick is cleared only once UI_Fader reports it is no longer fading. Until
			// then this block repeats each frame, keeping the fade and music fade-out requested,
			// and then it reloads the current scene.
			if(Restart.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{	
				GetComponent<UI_Fader>().StartFade(fadeTo, fadeOutDuration);

				if(!paintoblackSPAWN)
				{
					Instantiate((GameObject)Resources.Load("PaintToBlack"), 
					            new Vector3(transform.position.x,transform.position.y,(transform.position.z + 5)),
					            Quaternion.identity);
					paintoblackSPAWN = true;
				}
				Grid.m_fadeDuration = fadeOutDuration;
				Grid.m_fadeOutTheMusic = true;

				if(!GetComponent<UI_Fader>().isFading)
				{
					Restart.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					isPaused = false;
					MENU.SetActive(false);
					BlurEffect blur = Camera.main.GetComponent<BlurEffect>();
					if (blur)
						blur.enabled = false;
					// This probably isn't going to perfectly reset the level, but it's at least fit for production.
					Application.LoadLevel(Application.loadedLevel);
				}
			}

			// Same wait-for-fade pattern as Restart, but it loads the "WorldTree" scene.
			if(WorldTree.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{	
				GetComponent<UI_Fader>().StartFade(fadeTo, fadeOutDuration);

				if(!paintoblackSPAWN)
				{
					Instantiate((GameObject)Resources.Load("PaintToBlack"), 
					            new Vector3(transform.position.x,transform.position.y,(transform.position.z + 5)),
					            Quaternion.identity);
					paintoblackSPAWN = true;
				}
				Grid.m_fadeDuration = fadeOutDuration;
				Grid.m_fadeOutTheMusic = true;

				if(!GetComponent<UI_Fader>().isFading)
				{
					WorldTree.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					isPaused = false;
					MENU.SetActive(false);
					BlurEffect blur = Camera.main.GetComponent<BlurEffect>();
					if (blur)
						blur.enabled = false;

					Application.LoadLevel("WorldTree");
				}
			}

			///////////
			//Setting MENU UI
			if(Settings.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{	
				Settings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
				SettingGROUP.SetActive(true);
				Resume.SetActive(false);
				Restart.SetActive(false);
				WorldTree.SetActive(false);
				Settings.SetActive(false);
				ExitMenu.SetActive(false);
				ExitGame.SetActive(false);
			}
			
			if(CancelSettings.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{	
				CancelSettings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
				SettingGROUP.SetActive(false);
				Resume.SetActive(true);
				Restart.SetActive(true);
				WorldTree.SetActive(true);
				Settings.SetActive(true);
				ExitMenu.SetActive(true);
			}
			//Setting MENU UI
			///////////

			//GOING BACK TO MAIN MENU
			if(ExitMenu.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{	
				GetComponent<UI_Fader>().StartFade(fadeTo, fadeOutDuration);
				
				if(!paintoblackSPAWN)
				{
					Instantiate((GameObject)Resources.Load("PaintToBlack"), 
					            new Vector3(transform.position.x,transform.position.y,(transform.position.z + 5)),
					            Quaternion.identity);
					paintoblackSPAWN = true;
				}
				Grid.m_fadeDuration = fadeOutDuration;
				Grid.m_fadeOutTheMusic = true;
				
				if(!GetComponent<UI_Fader>().isFading)
				{
					ExitMenu.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					isPaused = false;
					MENU.SetActive(false);

					Application.LoadLevel("Menu");
				}
				Grid.m_demuffleMusicOnNextTrack = true;
			}

			//QUITING GAME
			if(ExitGame.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{	
				GetComponent<UI_Fader>().StartFade(fadeTo, fadeOutDuration);
				
				if(!paintoblackSPAWN)
				{
					Instantiate((GameObject)Resources.Load("PaintToBlack"), 
					            new Vector3(transform.position.x,transform.position.y,(transform.position.z + 5)),
					            Quaternion.identity);
					paintoblackSPAWN = true;
				}
				Grid.m_fadeDuration = fadeOutDuration;
				Grid.m_fadeOutTheMusic = true;
				
				if(!GetComponent<UI_Fader>().isFading)
				{
					ExitGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					isPaused = false;
					MENU.SetActive(false);

					Application.Quit();
				}
			}
		}
	}
			//////////////////
	public void ShowMenu(bool value)
	{
		isPaused = value;

		if(isPaused)
			Grid.SFX.PlaySFX("Cursor_Click");

		MENU.SetActive(value);
		BlurEffect blur = Camera.main.GetComponent<BlurEffect>();
		if(blur)
			blur.enabled = value;
		if (isPaused)
		{
			if (m_player.estadoPlayer != Player_Movement.PlayerState.Cinematic)
				m_player.BackupPlayerState = m_player.estadoPlayer;
			m_player.estadoPlayer = Player_Movement.PlayerState.Cinematic;
		}
		else {
			m_player.estadoPlayer = m_player.BackupPlayerState;
		}

		if (!OnWorldTree && isPaused)
			DisableObjsOnPause();
		
		if(!OnWorldTree && !isPaused)
			EnableObjsAfterPause();
	}

	// Added for android TouchScreen
	public void OnPadInput()
	{
		OnPadInput(null);
	}
	public void OnPadInput(PadInput input)
	{
		// Rebuilds the on-screen gamepad only after a resume and only on touch devices.
		if(needReset)
		{
			if(MasterInput.HasTouchCapabilities() || MasterInput.forceTouchCapability)
			{
				if(!gamepadPrefab)
				{
					Debug.LogWarning("Gamepad prefab required for this level. Please configure one!");
				}
				else
				{
					Destroy(gamepadObj);
					gamepadObj = Instantiate(gamepadPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					gamepadObj.name = "_" + gamepadObj.name;
				}
			}
		}
		// Cleared either way, so later calls do nothing until the next resume.
		needReset = false;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus is false when the app resumes; the gamepad rebuild is deferred by one second
		// through Invoke.
		if(!pauseStatus)
		{
			needReset = true;
			Invoke("OnPadInput", 1.0f);
		}
	}
}
