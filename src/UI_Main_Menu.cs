/*
 * Runs a camera-driven title menu in Unity. Awake caches the cursor, ramp and mobile background
 * and their starting scales, and Start uses save data to decide whether Continue is shown and
 * where the buttons sit. Each frame, Update rescales the backdrop to follow the zoom and eases the
 * wheel toward wheelDestination. It then polls every button's UI_Text_Highlight MouseIsClick flag
 * and runs that button's action over several frames until a target is reached. New Game starts the
 * LoadLevel coroutine, which loads a scene in the background but holds it back until ActivateLevel
 * releases it once the zoom-in finishes.
 */
using UnityEngine;
using System.Collections;

public class UI_Main_Menu : MonoBehaviour
{	
	/// <summary>
	/// Set in Start: true only when the "Player Level" save value is above 0 and the build is not
	/// LEVEL_TEST. It decides whether Continue is visible and whether New Game first asks before
	/// overwriting.
	/// </summary>
	public bool hasSavedGame;
	
/* LEVEL STUFF */	
	 private LevelData Level_Data;
/* LEVEL STUFF */

	
	public GameObject menu_wheel;
	/// <summary>
	/// Deactivated when Continue or New Game starts, so the pointer disappears during the zoom-in.
	/// </summary>
	private GameObject mycursor;
	private Transform menuRamp;
	/// <summary>
	/// RampX and RampZ hold the ramp's scale as read in Awake, before Update starts rescaling it,
	/// so every later frame scales from the same base.
	/// </summary>
	private float RampX;
	private float RampZ;
	
	/// <summary>
	/// Found by name in Awake; if no object has that name, reading its scale in Awake throws.
	/// </summary>
	private GameObject mobileBG;
	private float mobileBGX;
	private float mobileBGZ;

	
	
	/// <summary>
	/// Orthographic size at Awake, the base for scaling ramp and background. Example: if the size
	/// drops from 10 to 5, an x scale of 4 becomes 4*5/10 = 2.
	/// </summary>
	private float cameraSize;
	/// <summary>
	/// The Continue and New Game zooms move this object in X and Y toward this object's position,
	/// keeping their own Z.
	/// </summary>
	public GameObject croweye;
	/// <summary>
	/// Turned on in Start when the "Completed Games" save value is above 0.
	/// </summary>
	public GameObject ExtraCrow;
	/// <summary>
	/// Makes "EndLevel" play once; it is never reset, so the sound is heard at most once while this
	/// component lives.
	/// </summary>
	private bool newGameSnd;
	
	/// <summary>
	/// Set true in Start; while true, Update eases the wheel toward wheelDestination.
	/// </summary>
	public bool menuRotator;
		public float wheelrotation;
		/// <summary>
		/// Z angle applied during the zoom-in; it grows by 20 degrees per second and is never
		/// reset.
		/// </summary>
		public float cameraRotation;
		/// <summary>
		/// X Euler angle the wheel eases toward; only 0, -90, -180 and -270 are ever assigned.
		/// </summary>
		public int wheelDestination;
	
	// CHOICES IN THE MENU:
	public GameObject Continue;
	public GameObject NewGame;
	/// <summary>
	/// The question, Overwrite and Cancel objects appear only when New Game is clicked while a
	/// saved game exists.
	/// </summary>
	public GameObject NewGameOverwrite_Question;
	public GameObject NewGameOverwrite;
	public GameObject NewGameCancel;
	public GameObject Chapters;
	public GameObject Settings;
	public GameObject QuitGame;
	
	/// <summary>
	/// Each back button returns this object toward the origin (the Quit one only along X) and sets
	/// its own wheel angle.
	/// </summary>
	public GameObject BackButton_Load;
	public GameObject BackButton_Settings;
	public GameObject BackButton_Quit;
	
	public GameObject SettingsMUS;
	public GameObject SettingsAMB;
	public GameObject SettingsEditKeys;
	public GameObject SettingsControls;
	public GameObject SettingsControlsBack;
	public GameObject SettingsShowKeys;
	public GameObject SettingsController;
	public GameObject SettingsControllerBack;
	/// <summary>
	/// Hidden while either the keyboard controls panel or the controller panel is open, and shown
	/// again when that panel closes.
	/// </summary>
	public GameObject SettingsGROUP;
	
	public GameObject Yes_Quit;
	
	/// <summary>
	/// Instantiated in Awake only when HoldAll.m_instance is null, so entering this scene again
	/// does not add a second one.
	/// </summary>
	public GameObject m_holdAllPrefab;
	public GameObject m_keymapPrefab;

	
	/// <summary>
	/// Null until LoadLevel assigns it. ActivateLevel reads it, so ActivateLevel must only run
	/// after LoadLevel has started.
	/// </summary>
	private AsyncOperation async = null;
	/// <summary>
	/// Shared by every button so the click sound plays only on the first frame of a multi-frame
	/// action. The move actions reset it when they reach their target; Continue and the overwrite
	/// path never reset it.
	/// </summary>
	private bool m_buttonSoundPlayed = false;
	
	/// <summary>
	/// m_stats exists only when BUILD_MODE is at or below NONE and a prefab is assigned. Update
	/// ticks the counter only in that case.
	/// </summary>
	FramerateCounter m_fpsCounter;
	public GUIText m_statsPrefab;
	private GUIText m_stats;

	
	void Awake()
	{
		mycursor = GameObject.FindWithTag("MouseCursor");
		menuRamp = transform.Find("Menu_Ramp");
		mobileBG = (GameObject.Find("BACKGROUND MOBILE"));
		
		// Uses this object's own camera component, so every transform move below moves that
		// camera. The zoom code uses Camera.main instead.
		cameraSize = camera.orthographicSize;
		RampX = menuRamp.localScale.x;
		RampZ = menuRamp.localScale.z;
		
		mobileBGX = mobileBG.transform.localScale.x;
		mobileBGZ = mobileBG.transform.localScale.z;
		
		if((HoldAll.m_instance == null) && m_holdAllPrefab)
			Instantiate(m_holdAllPrefab);
		
		// Compares the enum by its order, so any mode declared at or before NONE gets the stats
		// overlay.
		if((AppVersion.BUILD_MODE <= AppVersion.DEBUG_MODE.NONE) && m_statsPrefab)
			m_stats = Instantiate(m_statsPrefab) as GUIText;
	}
	
	void Start()
	{
		m_fpsCounter = new FramerateCounter();
		
		// SaveGame.GetInt returns the default 0 when the key is missing, so a fresh install shows
		// no extra crow.
		if(SaveGame.GetInt("Completed Games",0) > 0)
		{
			ExtraCrow.SetActive(true);
		}
		
/* LEVEL STUFF */	
		// load the levels and stuff:
		Level_Data = gameObject.AddComponent<LevelData>();
/* LEVEL STUFF */

		if(SaveGame.GetInt("Player Level",0) > 0 &&
			AppVersion.BUILD_MODE != AppVersion.DEBUG_MODE.LEVEL_TEST)
			hasSavedGame = true;
		else
			hasSavedGame = false;

		// QuitGame starts inactive; its position is still shifted below when there is no save.
		QuitGame.SetActive(false);

		// Both key options start hidden; Update activates exactly one of them each frame according
		// to the input mode.
		SettingsEditKeys.SetActive(false);
		SettingsShowKeys.SetActive(false);
		
		mobileBG.SetActive(true);
		
		// MENU BUTTONS
		Continue.transform.position		-= new Vector3(0,0.0f,0);
		// Spaces the buttons 2 units apart: Continue 0, New Game -2, Chapters -4, Settings -6 from
		// their scene positions. Music and ambience settings move up 8 and 4.
		NewGame.transform.position		-= new Vector3(0,2.0f,0);
		Chapters.transform.position		-= new Vector3(0,4.0f,0);
		Settings.transform.position		-= new Vector3(0,6.0f,0);
		SettingsMUS.transform.position	+= new Vector3(0.0f,8.0f,0);
		SettingsAMB.transform.position	+= new Vector3(0.0f,4.0f,0);
		SettingsControls.SetActive(false);
		SettingsController.SetActive(false);
		
		// Without a save, Continue is hidden and the rest move up 7 units to close the gap. For
		// example, New Game ends at -2+7 = +5 from its scene position.
		if(!hasSavedGame)
		{
			Continue.SetActive(false);
			NewGame.transform.position		= new Vector3(NewGame.transform.position.x, NewGame.transform.position.y+7,NewGame.transform.position.z);
			Chapters.transform.position		= new Vector3(Chapters.transform.position.x, Chapters.transform.position.y+7,Chapters.transform.position.z);
			Settings.transform.position		= new Vector3(Settings.transform.position.x, Settings.transform.position.y+7,Settings.transform.position.z);
			QuitGame.transform.position		= new Vector3(QuitGame.transform.position.x, QuitGame.transform.position.y+7,QuitGame.transform.position.z);
		}
		else
		{
			Continue.SetActive(true);
		}
		
		// Turns on the wheel easing that Update performs.
		menuRotator = true;
		
		//Reset Level Effects:
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		// Colour and paint effects are reset the same way as bloom, each through its LevelData
		// getter called with true.
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs every frame so a change of input device mid-menu swaps which key option is offered.
		// An open panel for the other device is closed and the settings group comes back.
		if(MasterInput.UseController)
		{
			SettingsEditKeys.SetActive(false);
			SettingsShowKeys.SetActive(true);
			if(SettingsControls.activeSelf)
			{
				SettingsControls.SetActive(false);
				SettingsGROUP.SetActive(true);
			}
		}
		else
		{
			SettingsEditKeys.SetActive(true);
			SettingsShowKeys.SetActive(false);
			if(SettingsController.activeSelf)
			{
				SettingsController.SetActive(false);
				SettingsGROUP.SetActive(true);
			}
		}
		
		// The overlay only exists in builds chosen in Awake, so this costs nothing otherwise.
		if(m_stats)
		{
			m_fpsCounter.Update();
			m_stats.text = MuninApplication.GetStats(m_fpsCounter);
		}
		
		// Scales X and Z by current size over starting size so the ramp covers the same screen
		// area as the camera zooms. Y keeps its current value.
		menuRamp.localScale = new Vector3(	RampX*camera.orthographicSize/cameraSize,
												 menuRamp.localScale.y,
												 RampZ*camera.orthographicSize/cameraSize);
		
		mobileBG.transform.localScale = new Vector3(	mobileBGX*camera.orthographicSize/cameraSize,
														mobileBG.transform.localScale.y,
														mobileBGZ*camera.orthographicSize/cameraSize);
		
		/************************************************** menu_wheel **********************************************/	
		
		if(menuRotator)
		{
			// t = deltaTime*4.5 moves the wheel a fixed share of the remaining angle each frame,
			// about 7.5% at 60 fps, so it eases out rather than stopping sharply.
			menu_wheel.transform.rotation = Quaternion.Slerp(menu_wheel.transform.rotation,
																Quaternion.Euler( wheelDestination, 270, 90),
													Time.deltaTime*4.5f);
		}
		// Applies only when this object is at the origin in X and Y. Because the tests are joined
		// by OR, the destination falls back to 0 unless all five buttons report hover at once; the
		// hover checks below then override it in the same frame.
		if(transform.position.x == 0.0f && transform.position.y == 0.0f)
		if(Continue.GetComponent<UI_Text_Highlight>().MouseIsOver == false ||
			NewGame.GetComponent<UI_Text_Highlight>().MouseIsOver == false ||
			Chapters.GetComponent<UI_Text_Highlight>().MouseIsOver == false ||
			Settings.GetComponent<UI_Text_Highlight>().MouseIsOver == false ||
			QuitGame.GetComponent<UI_Text_Highlight>().MouseIsOver == false)
		wheelDestination = 0;
		
		// Checked in order, so if several buttons report hover, the last match wins.
		if(Continue.GetComponent<UI_Text_Highlight>().MouseIsOver == true)
		{
			wheelDestination = 0;
		}
		
		if(NewGame.GetComponent<UI_Text_Highlight>().MouseIsOver == true)
		{
			wheelDestination = 0;
		}
		
		if(Chapters.GetComponent<UI_Text_Highlight>().MouseIsOver == true)
		{
			wheelDestination = -90;
			// GameObject.Find runs every frame during hover; if no object is named "CROW", this
			// throws.
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
		}
		
		if(Settings.GetComponent<UI_Text_Highlight>().MouseIsOver == true)
		{
			wheelDestination = -180;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
		}
		
		if(QuitGame.GetComponent<UI_Text_Highlight>().MouseIsOver == true)
		{
			wheelDestination = -270;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
		}
		
		/************************************************** CONTINUE **********************************************/
		if(Continue.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{ 
			// Continue's flag is never cleared here, so this block runs every frame until the
			// scene changes.
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			// Shares its guard with New Game and Overwrite, so only the first of these to run
			// plays "EndLevel".
			if(!newGameSnd)
			{
				Grid.SFX.PlaySFX("EndLevel");
				
				newGameSnd = true;
			}
			
			mycursor.SetActive(false);
			Continue.GetComponent<UI_Text_Highlight>().SelectionInk.renderer.enabled = true;
			Continue.GetComponent<UI_Text_Highlight>().renderer.material.color = Continue.GetComponent<UI_Text_Highlight>().Highlight;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			
			// Layer 2 is Unity's built-in Ignore Raycast layer, so the other buttons drop out of
			// raycast-based picking during the zoom.
			NewGame.layer = 2;
			Chapters.layer = 2;
			Settings.layer = 2;
			QuitGame.layer = 2;
			
			// Glides toward the crow's eye at 20 units per second in X and Y only.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(croweye.transform.position.x, 
																						 croweye.transform.position.y, 
																						 transform.position.z), Time.deltaTime*20);
			// Shrinks the size by 17.5 per second. From a size of 10, the fade starts at 3 after
			// 0.4 s and the size reaches 0.1 after about 0.57 s.
			Camera.main.orthographicSize = Camera.main.orthographicSize - (0.1f*(Time.deltaTime*175));
			transform.rotation = Quaternion.Euler(0,0,cameraRotation);
			cameraRotation += 1.0f*(Time.deltaTime*20);
			
			Grid.m_fadeOutTheMusic = true;
			
			// Static flag set every frame while Continue runs, so it is already set when the scene
			// changes.
			UI_Fader.fromContinue = true;
			if(Camera.main.orthographicSize <= 3)
			{
				// Called on every frame while the size is at or below 3, not just once.
				this.GetComponent<UI_Fader>().StartFade(new Color(0.78f,0.98f,0.98f,1.0f), 0.15f);
			}
				
			
			// At 0.1, LEVEL_TEST builds load the next build index directly; other builds hand off
			// to Level_Data.Get_Level. Continue never starts LoadLevel.
			if(Camera.main.orthographicSize <= 0.1f)
			{
				if(AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.LEVEL_TEST)
					Application.LoadLevel(Application.loadedLevel + 1);
				else
					Level_Data.Get_Level();				
			}
		}
		/************************************************** NEWGAME **********************************************/
		if(NewGame.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			// With a save, New Game only opens the overwrite prompt. Clearing the click flag at
			// the end makes this run for one frame.
			if(hasSavedGame)
			{
				Continue.layer = 2;
				NewGame.layer = 2;
				Chapters.layer = 2;
				Settings.layer = 2;
				QuitGame.layer = 2;
				
				NewGameOverwrite.layer = 0;
				NewGameOverwrite.renderer.enabled = true;
				
				NewGameOverwrite_Question.renderer.enabled = true;
				
				NewGameCancel.layer = 0;
				NewGameCancel.renderer.enabled = true;
				
				Continue.renderer.enabled = false;
				NewGame.renderer.enabled = false;
				Chapters.renderer.enabled = false;
				Settings.renderer.enabled = false;
				QuitGame.renderer.enabled = false;
				
				NewGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;	
				
				Grid.SFX.PlaySFX("Cursor_Click");
			}
			else
			{
				//**************** LOAD THE LEVEL FROM TITLE LEVEL  ************************
				if(AppVersion.BUILD_MODE != AppVersion.DEBUG_MODE.LEVEL_TEST && async == null)
				{
					// StartCoroutine runs the body up to its first yield at once, so async is set
					// before the next frame's null check and the load starts only once.
					StartCoroutine("LoadLevel");
				}
					
				
				if(!newGameSnd)
				{
					Grid.SFX.PlaySFX("EndLevel");
					
					newGameSnd = true;
				}
				
				// The zoom, fade and camera rotation below repeat the Continue sequence every
				// frame until the size reaches 0.1.
				mycursor.SetActive(false);
				NewGame.GetComponent<UI_Text_Highlight>().SelectionInk.renderer.enabled = true;
				NewGame.GetComponent<UI_Text_Highlight>().renderer.material.color = NewGame.GetComponent<UI_Text_Highlight>().Highlight;
				GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
				
				Continue.layer = 2;
				NewGame.layer = 2;
				Chapters.layer = 2;
				Settings.layer = 2;
				QuitGame.layer = 2;
				
				transform.position = Vector3.MoveTowards(transform.position, new Vector3(croweye.transform.position.x, 
																							 croweye.transform.position.y, 
																							 transform.position.z), Time.deltaTime*20);
				Camera.main.orthographicSize = Camera.main.orthographicSize - (0.1f*(Time.deltaTime*175));
				transform.rotation = Quaternion.Euler(0,0,cameraRotation);
				cameraRotation += 1.0f*(Time.deltaTime*20);
				
				Grid.m_fadeOutTheMusic = true;
				
				if(Camera.main.orthographicSize <= 3)
				{
					this.GetComponent<UI_Fader>().StartFade(new Color(0.78f,0.98f,0.98f,1.0f), 0.15f);
					
				}
				
				if(Camera.main.orthographicSize <= 0.1f)
				{
					if(AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.LEVEL_TEST)
					{
						Application.LoadLevel(Application.loadedLevel + 1);
					}
					else
					{
						// The saves are deleted before level 0 and world 1 are written, so the
						// fresh values are not wiped. Clearing the flag stops the sequence, and
						// ActivateLevel releases the scene loaded in the background.
						Level_Data.DeleteSaveGames();
						Level_Data.Save_Level(0);
						Level_Data.Save_World(1);
						NewGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;	
						ActivateLevel();
					}
				}
			}
		}
		
		/************************************************** CANCEL OVERWRITE **********************************************/
		if(NewGameCancel.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			// Reverses the overwrite prompt: it goes back to layer 2 and hides, and the main
			// buttons return to layer 0 and show again.
			Grid.SFX.PlaySFX("Cursor_Click");
			
			NewGameOverwrite.layer = 2;
			NewGameOverwrite.renderer.enabled = false;
			
			NewGameOverwrite_Question.renderer.enabled = false;
			
			NewGameCancel.layer = 2;
			NewGameCancel.renderer.enabled = false;
			
			Continue.layer = 0;
			NewGame.layer = 0;
			Chapters.layer = 0;
			Settings.layer = 0;
			QuitGame.layer = 0;
			
			Continue.renderer.enabled = true;
			NewGame.renderer.enabled = true;
			Chapters.renderer.enabled = true;
			Settings.renderer.enabled = true;
			QuitGame.renderer.enabled = true;
			
			NewGameCancel.GetComponent<UI_Text_Highlight>().MouseIsClick = false;	
				
		}
		/************************************************** OVERWRITE SAVED GAME **********************************************/
		if(NewGameOverwrite.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			//**************** LOAD THE LEVEL FROM TITLE LEVEL  ************************
			if(AppVersion.BUILD_MODE != AppVersion.DEBUG_MODE.LEVEL_TEST && async == null)
			{
				StartCoroutine("LoadLevel");
			}
				
			
			if(!newGameSnd)
			{
				Grid.SFX.PlaySFX("EndLevel");
				
				newGameSnd = true;
			}
			
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			// Unlike the other paths, this keeps the cursor object active and disables only its
			// Mouse_Pointer and that component's renderer, checking each for null.
			if(mycursor)
			{
				Mouse_Pointer mouse = mycursor.GetComponent<Mouse_Pointer>();
				if(mouse)
				{
					mouse.enabled = false;
					mouse.renderer.enabled = false;
				}
			}
			
			
			
			NewGameOverwrite.GetComponent<UI_Text_Highlight>().SelectionInk.renderer.enabled = true;
			NewGameOverwrite.GetComponent<UI_Text_Highlight>().renderer.material.color = NewGameOverwrite.GetComponent<UI_Text_Highlight>().Highlight;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			
			Continue.layer = 2;
			NewGame.layer = 2;
			Chapters.layer = 2;
			Settings.layer = 2;
			QuitGame.layer = 2;
			
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(croweye.transform.position.x, 
																						 croweye.transform.position.y, 
																						 transform.position.z), Time.deltaTime*20);
			Camera.main.orthographicSize = Camera.main.orthographicSize - (0.1f*(Time.deltaTime*175));
			transform.rotation = Quaternion.Euler(0,0,cameraRotation);
			cameraRotation += 1.0f*(Time.deltaTime*20);
			
			Grid.m_fadeOutTheMusic = true;
			
			if(Camera.main.orthographicSize <= 3)
			{
				this.GetComponent<UI_Fader>().StartFade(new Color(0.78f,0.98f,0.98f,1.0f), 0.15f);
			}
			
			if(Camera.main.orthographicSize <= 0.1f)
			{
				if(AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.LEVEL_TEST)
				{
					Application.LoadLevel(Application.loadedLevel + 1);
				}
				else
				{
					// Same reset and activation order as a New Game with no save.
					Level_Data.DeleteSaveGames();
					Level_Data.Save_Level(0);
					Level_Data.Save_World(1);
					NewGameOverwrite.GetComponent<UI_Text_Highlight>().MouseIsClick = false;	
					ActivateLevel();
				}
			}
		}
		
		/************************************************** CHAPTERS **********************************************/
		if(Chapters.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			// The wheel goes to -270 while this object moves toward (105, -60) at 175 units per
			// second.
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			wheelDestination = -270;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(105,-60,transform.position.z), Time.deltaTime*175);
			// MoveTowards lands exactly on the target once the remaining distance is within one
			// step, so these exact comparisons do become true and end the action.
			if(transform.position.x == 105)
				if(transform.position.y == -60)
				{
					Chapters.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					m_buttonSoundPlayed = false;
				}
		}
		
		/************************************************** QUIT GAME **********************************************/
		if(QuitGame.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			wheelDestination = 0;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			// Moves only along X at 250 units per second; Y and Z stay where they are.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(105,transform.position.y,transform.position.z), Time.deltaTime*250);
			if(transform.position.x == 105)
			{	
				QuitGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;	
				m_buttonSoundPlayed = false;
			}
		}
		
		/************************************************** SETTINGS **********************************************/
		if(Settings.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			wheelDestination = -90;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			// Moves only along Y toward -60, keeping the current X.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x,-60,transform.position.z), Time.deltaTime*175);
			if(transform.position.y == -60)
			{	
				Settings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;	
				m_buttonSoundPlayed = false;
			}
		}
		
		
		/************************************************** SETTINGS **********************************************/
		if(SettingsEditKeys.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			// These panel toggles act in one frame: the flag is cleared at once and the sub-panel
			// replaces the settings group.
			SettingsEditKeys.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			SettingsControls.SetActive(true);
			SettingsGROUP.SetActive(false);
		}
		
		if(SettingsControlsBack.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			SettingsControlsBack.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			SettingsControls.SetActive(false);
			SettingsGROUP.SetActive(true);
		}
		
		/************************************************** CONTROLLER **********************************************/
		if(SettingsShowKeys.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			SettingsShowKeys.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			SettingsController.SetActive(true);
			SettingsGROUP.SetActive(false);
		}
		
		if(SettingsControllerBack.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			SettingsControllerBack.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			SettingsController.SetActive(false);
			SettingsGROUP.SetActive(true);

		}
		
		/************************************************** BACK BUTTON **********************************************/
		if(BackButton_Load.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			// Returns to the origin in X and Y, ending once both are exactly 0.
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			wheelDestination = -90;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(0,0,transform.position.z), Time.deltaTime*175);
			if(transform.position.y == 0)
				if(transform.position.x == 0)
				{	
					BackButton_Load.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					m_buttonSoundPlayed = false;
				}
		}
		
		if(BackButton_Settings.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			wheelDestination = -180;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(0,0,transform.position.z), Time.deltaTime*175);
			if(transform.position.x == 0)
				if(transform.position.y == 0)
				{
					BackButton_Settings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					m_buttonSoundPlayed = false;
				}
		}
		
		if(BackButton_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			if(!m_buttonSoundPlayed)
			{
				Grid.SFX.PlaySFX("Cursor_Click");
				m_buttonSoundPlayed = true;
			}
			
			wheelDestination = -270;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			// Moves only X back to 0, mirroring the Quit move.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(0,transform.position.y,transform.position.z), Time.deltaTime*250);
			if(transform.position.x == 0)
				{	
					BackButton_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
					m_buttonSoundPlayed = false;
				}
		}
		
		if(Yes_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick == true)
		{
			// Application.Quit has no effect inside the Unity editor; it ends the application in a
			// built player.
			Grid.SFX.PlaySFX("Cursor_Click");
			
			Yes_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Forces a garbage collection first. With no language set, it queues the next build index in
	/// LevelData.QueuedLevel and loads the "Language" scene instead. Otherwise it loads a queued
	/// level if one is at or above 0 and resets the queue to -1, else the next build index.
	/// </summary>
	private IEnumerator LoadLevel()
	{
		System.GC.Collect();
		
		if(LevelData.GetLanguage() == string.Empty)
		{
			LevelData.QueuedLevel = Application.loadedLevel+1;
			async = Application.LoadLevelAsync("Language");
		}
		else
		{
			if(LevelData.QueuedLevel >= 0)
			{
				async = Application.LoadLevelAsync(LevelData.QueuedLevel);
				LevelData.QueuedLevel = -1;
			}
			else
				async = Application.LoadLevelAsync((Application.loadedLevel+1));
		}
		// With activation held back, the loaded scene waits and does not replace this menu until
		// ActivateLevel sets this back to true.
		async.allowSceneActivation = false;
		yield return async;
	}
	
	/// <summary>
	/// Releases the scene held by LoadLevel; with async still null it throws, so it must only
	/// follow LoadLevel.
	/// </summary>
	private void ActivateLevel()
	{
		async.allowSceneActivation = true;
	}
}
