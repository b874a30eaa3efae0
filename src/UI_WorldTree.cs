/*
 * Runs the world-selection screen. Start looks up the nine world markers and the menu objects by
 * name, turns each world's saved integer state into a highlight state, and, when a saved message
 * flag is set, unlocks further worlds, shows an unlock message and schedules a tree-state step.
 * Update then does all per-frame work: it feeds TreeState to the tree Animator and scales the
 * background to the camera. It moves a clicked enabled world toward the camera and, once the fade
 * ends, saves progress and hands off to LevelData. It also runs the pause menu, the settings
 * panel, exit to the menu and quit. Awake registers the singleton and spawns helper prefabs, and
 * Start must finish its lookups before Update reads those fields.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Scene-wide singleton: Awake stores the first instance in m_instance and GetInstance finds one on
/// demand, so other scripts can reach the world tree without holding a reference.
/// </summary>
public class UI_WorldTree : MonoBehaviour
{
	// local vars
    public GameObject gamepadPrefab;
    public GameObject m_holdAllPrefab;

	public GameObject debugMenuPrefab;
	
    /// <summary>
    /// Returns the cached instance, or searches the scene once with FindObjectOfType when the cache
    /// is empty and caches whatever it finds. In the editor in a debug build, a failed search is
    /// logged and null is returned.
    /// </summary>
    public static UI_WorldTree GetInstance() {
        if ( m_instance == null ) {
            m_instance = FindObjectOfType( typeof( UI_WorldTree ) ) as UI_WorldTree;
            if ( Application.isEditor && Debug.isDebugBuild && m_instance == null ) {
                Debug.LogError( "Could not locate a UI_WorldTree object. You need to have exactly one UI_WorldTree in the scene." );
            }
        }
        return m_instance;
    }

    /// <summary>
    /// Unlike GetInstance this does no search, so it returns false until Awake or a GetInstance
    /// call has filled m_instance.
    /// </summary>
    public static bool Exists() {
        return m_instance != null;
    }

	public bool forceGamePad = false;
	static UI_WorldTree m_instance = null;
	/// <summary>
	/// Created in Start and only updated while m_stats exists, so the stats line costs nothing when
	/// no stats object was spawned.
	/// </summary>
	FramerateCounter m_fpsCounter;
	public GUIText m_statsPrefab;
	/// <summary>
	/// Set only in Awake, and only when the build mode passes the cheat check and a stats prefab is
	/// assigned, so Update must null-check it.
	/// </summary>
	GUIText m_stats;
    // Begin FadetoBlack
    public Color fadeTo = new Color ( 0.0f, 0.0f, 0.0f, 1.0f );
	public float fadeOutDuration = 1.0f;
	/// <summary>
	/// One flag shared by all nine world blocks in Update: it is set once the clicked world has
	/// grown enough to start the fade, and the save-and-load step waits for it so it cannot run
	/// before any fade began.
	/// </summary>
	bool startedFade = false;

    public GameObject mycursor;
    /// <summary>
    /// The ramp and the mobile background keep their starting scales here, and cameraSize keeps the
    /// starting orthographic size, so Update can rescale both in proportion to later camera size
    /// changes.
    /// </summary>
    Transform menuRamp;
    float RampX;
    float RampY;
    GameObject mobileBG;
    float mobileBGX;
    float mobileBGZ;
    float cameraSize;

    /// <summary>
    /// Loop bound for UnlockWorlds: indices 0 to 9 are visited, index 0 matches no case, so the
    /// worlds read are 1 to 9.
    /// </summary>
    private int NumberOfWorlds = 10;
	/// <summary>
	/// World markers found by name in Start; their index order in the whole class is Midgard 1,
	/// Jotun 2, Hel 3, Nif 4, Muspel 5, Vana 6, Alf 7, Svartalf 8, Asgard 9.
	/// </summary>
	private GameObject Midgard;
    private GameObject Jotun;
    private GameObject Muspel;
    private GameObject Hel;
    private GameObject Nif;
    private GameObject Vana;
    private GameObject Alf;
    private GameObject Svartalf;
    private GameObject Asgard;

    /// <summary>
    /// Saved level per world, read in Start from LevelData world indices 2 to 8, and stored as the
    /// level to load when that world is entered.
    /// </summary>
    private int Jot_Level;
    private int Hel_Level;
    private int Nif_Level;
    private int Mus_Level;
    private int Van_Level;
    private int Alf_Level;
    private int Svar_Level;

    private Animator treeAnimation;
    private Animator MessageAnimation;

    public RuntimeAnimatorController animatorController_16_9;
    public RuntimeAnimatorController animatorController_4_3;
    /// <summary>
    /// Sent to the tree Animator each frame as the "TreeState" integer; Start loads it,
    /// LoadTreeState and UpdateTreeState raise it, and SaveWorldStates writes it back.
    /// </summary>
    public int TreeState;
    /// <summary>
    /// Latch for the Level 10 tree step in Update, so the step runs once; nothing in this class
    /// resets it.
    /// </summary>
    public bool TreeUpdated;
    /// <summary>
    /// Copy of the saved "ShowMessage" value; a nonzero value is a world index in the 1 to 9 range
    /// used by GetWorldMessage, and Start clears both the copy and the saved value after showing
    /// the message.
    /// </summary>
    public int ShowMessage;
    /// <summary>
    /// Saved world and level read in Start; UnlockNewWorlds can advance World from 1 to 2, and
    /// LoadTreeState then tests the advanced value.
    /// </summary>
    int World;
    int Level;
    GameObject MessageBox;
    GameObject Message;

    //MENU OBJJJJJJJJJJJJJJJJJJJJJJJJJJJJJJJJ
    public GameObject MENU;
    public GameObject Resume;
    public GameObject Settings;
    public GameObject ExitMenu;
    public GameObject ExitGame;
    public GameObject Frame1; 
    public GameObject Frame2;
    public GameObject SettingGROUP;
    public GameObject CancelSettings;
    /// <summary>
    /// Settings rows found by name in Start and moved upward there.
    /// </summary>
    GameObject Settings11;
    GameObject Settings12;
    GameObject Settings21;
    GameObject Settings22;
    public GameObject SettingsFS;
    public GameObject SettingsVS;

    /// <summary>
    /// isPaused is the state Escape toggles; drawPauseMenu follows it each frame and gates the
    /// menu-button checks further down in Update.
    /// </summary>
    public bool isPaused = false;
    public bool drawPauseMenu = false;

    /// <summary>
    /// Keeps the paint-to-black prefab to one spawn while an exit click is held across several
    /// frames.
    /// </summary>
    bool paintoblackSPAWN = false;

    /// <summary>
    /// Registers this object as the singleton unless another is already stored; a duplicate only
    /// logs in debug builds and keeps running. Then spawns the helper prefabs this screen relies
    /// on.
    /// </summary>
    void Awake(){
        if(m_instance != null && m_instance != this){
            if(Debug.isDebugBuild){
                Debug.LogError("You can only have one instance of this singleton object in existence.");
            }
        }else{
            m_instance = this;
        }

        // Spawns the HoldAll prefab only when none exists yet, so returning to this scene does not
        // create a second one.
        if(HoldAll.m_instance == null && m_holdAllPrefab){
            Instantiate(m_holdAllPrefab);
        }

        // The on-screen gamepad is spawned for touch devices or when touch is forced; without a
        // prefab only a warning is logged and the scene goes on without it.
        if(MasterInput.HasTouchCapabilities() || MasterInput.forceTouchCapability){
            if(!gamepadPrefab){
                Debug.LogWarning("Gamepad prefab required for this level. Please configure one!");
            }else{
                Instantiate(gamepadPrefab, Vector3.zero, Quaternion.identity);
            }
        }

        // BUILD_MODE is compared by enum order, so Cheater and every mode declared before it get
        // the debug menu and the stats text.
        if(AppVersion.BUILD_MODE <= AppVersion.BuildMode.Cheater){
            if(debugMenuPrefab){
                Instantiate(debugMenuPrefab);
            }
            // Spawn FPS Counter
            if(m_statsPrefab){
                m_stats = Instantiate(m_statsPrefab) as GUIText;
            }
        }
    }

    /// <summary>
    /// Order matters: the Find calls must fill the world, menu and message fields before
    /// UnlockWorlds, UnlockNewWorlds and LoadTreeState read them, and UnlockWorlds must set each
    /// world's state before UnlockNewWorlds tests for Played.
    /// </summary>
    void Start()
    {
        m_fpsCounter = new FramerateCounter();
        // Find Mouse Pointer
        mycursor = GameObject.FindWithTag("MouseCursor");

        ////////////////////////////////////////////
        treeAnimation = GetComponent<Animator>();

        menuRamp = transform.Find("Menu_Ramp");
        // Baseline camera size for the ratio in Update: with cameraSize 5 and a later size of 7.5,
        // the ramp and background scale by 1.5.
        cameraSize = camera.orthographicSize;
        RampX = menuRamp.localScale.x;
        RampY = menuRamp.localScale.y;

        mobileBG = GameObject.Find("BACKGROUND MOBILE");
        mobileBGX = mobileBG.transform.localScale.x;
        mobileBGZ = mobileBG.transform.localScale.z;

        Midgard = GameObject.Find("Midgard");
        Jotun = GameObject.Find("Jotun");
        Muspel = GameObject.Find("Muspel");
        Hel = GameObject.Find("Hel");
        Nif = GameObject.Find("Nif");
        Vana = GameObject.Find("Vana");
        Alf = GameObject.Find("Alf");
        Svartalf = GameObject.Find("Svartalf");
        Asgard = GameObject.Find("Asgard");
        
        // Found by name so their positions can be shifted upward a few lines below.
        Settings11 = GameObject.Find("4 Music");
        Settings12 = GameObject.Find("4 switch");
        Settings21 = GameObject.Find("5 Ambient");
        Settings22 = GameObject.Find("5 switch");


        MessageBox = GameObject.Find("MessageBox");
        Message = GameObject.Find("Message");
        MessageAnimation = MessageBox.GetComponent<Animator>();


        //Set Renderers for groups that were turned off for this
        MENU.renderer.enabled = true;
        Resume.renderer.enabled = true;
        Settings.renderer.enabled = true;
        ExitMenu.renderer.enabled = true;
        ExitGame.renderer.enabled = true;
        Frame1.renderer.enabled = true;
        Frame2.renderer.enabled = true;
        // Last saved world and level, used for the unlock checks, the Level 10 tree step and the
        // Asgard entry.
        World = GetComponent<LevelData>().Get_Saved_World();
        Level = GetComponent<LevelData>().Get_Saved_Level();


        //Switch Fx off
        BlurEffect someFX2 = GetComponent<BlurEffect>();
        // Blur is off while the game is not paused; Escape and the Resume button turn it on and
        // off later.
        if (someFX2)
            someFX2.enabled = false;
        
        //Make SettingsGroup visible
        foreach (Transform child in SettingGROUP.transform){
            // Renderers under the settings group, two levels deep, are enabled before the group is
            // deactivated, so they show when the Settings button reactivates it.
            child.renderer.enabled = true;
            foreach (Transform child2 in child){
                child2.renderer.enabled=true;
            } 
        }
        //Make Objects not visible at Start
        SettingGROUP.SetActive(false);
        MENU.SetActive(false);
        SettingsFS.SetActive(false);
        SettingsVS.SetActive(false);
        ExitGame.SetActive(false);
        mobileBG.SetActive(true);

        //Position Menu Objects
        Resume.transform.localPosition = new Vector3 ( 0f, 1.75f, -0.1f );
        // Fixed slots for the three main menu entries: Resume above, Settings in the middle,
        // ExitMenu below.
        Settings.transform.localPosition = new Vector3 ( 0f, 0f, -0.1f );
        ExitMenu.transform.localPosition = new Vector3 ( 0f, -1.75f, -0.1f );

        //Position Everything Back | Ugly yeah| Its the "Set Something vissible" szenario
        Settings11.transform.position = Settings11.transform.position + new Vector3 ( 0f, 25, 0f );
        Settings12.transform.position = Settings12.transform.position + new Vector3 ( 0f, 25, 0f );
        Settings21.transform.position = Settings21.transform.position + new Vector3 ( 0f, 12.5f, 0f );
        Settings22.transform.position = Settings22.transform.position + new Vector3 ( 0f, 12.5f, 0f );

    
        // Fills every world's highlight state from the save before anything below checks for
        // Played.
        UnlockWorlds();

        TreeState = GetComponent<LevelData>().Get_TreeState();

        

        // The current world's level is written before the per-world reads, so the matching *_Level
        // field below already holds Level.
        GetComponent<LevelData>().SaveWorldLevel(World, Level);
        Jot_Level = GetComponent<LevelData>().GetWorldLevel(2);
        Hel_Level = GetComponent<LevelData>().GetWorldLevel(3);
        Nif_Level = GetComponent<LevelData>().GetWorldLevel(4);
        Mus_Level = GetComponent<LevelData>().GetWorldLevel(5);
        Van_Level = GetComponent<LevelData>().GetWorldLevel(6);
        Alf_Level = GetComponent<LevelData>().GetWorldLevel(7);
        Svar_Level = GetComponent<LevelData>().GetWorldLevel(8);

        // A nonzero flag means a world was just unlocked; the stored value picks the message, for
        // example 5 gives "unlock_Muspel".
        ShowMessage = SaveGame.GetInt("ShowMessage",0);
        if(ShowMessage != 0){
            // Unlocks more worlds first, then starts the delayed tree check, which reads the World
            // value UnlockNewWorlds may have changed.
            UnlockNewWorlds();
            StartCoroutine(LoadTreeState());
            // GetWorldMessage returns an empty token for values outside 1 to 9.
            Message.GetComponent<LocalizedText>().UpdateToken(GetWorldMessage(ShowMessage));
            Grid.SFX.PlaySFX("WorldTree_UnlockText3");
            MessageAnimation.SetBool("ShowMessage", true);
            // Cleared right away so the message shows once and not on every later visit to this
            // screen.
            SaveGame.SetInt("ShowMessage", 0,false);
            ShowMessage = 0;
        }else{
            // Without a message the tree state is read again from LevelData; the earlier read
            // already gave the same call's result.
            TreeState = GetComponent<LevelData>().Get_TreeState();
        }

        // Each effect switch is set from the matching LevelData value, called with true.
        MuninApplication.SwitchBloomFX( LevelData.GetBloomFX( true ) );
        MuninApplication.SwitchColorFX( LevelData.GetColorFX( true ) );
        MuninApplication.SwitchPaintFX( LevelData.GetPaintFX( true ) );
    }

    /// <summary>
    /// Unlocks the next group of worlds once the current group is done, using the highlight states
    /// UnlockWorlds set from the save. Groups are worlds 2 to 4, then 5 and 6, then 7 and 8;
    /// finishing them unlocks 5, 7 and 9.
    /// </summary>
    void UnlockNewWorlds(){
        // World 1 moves on to 2 and unlocks it; the tests below then run with World at 2, so if
        // Jotun, Hel and Nif are also Played, world 5 is unlocked in the same call.
        if(World == 1){
            World++;
            GetComponent<LevelData>().GameWorld_Unlocker(World);
        }
        // World 5 alone is unlocked here, although the check for the next group tests both Vana
        // and Muspel.
        if(World == 2 || World == 3 || World == 4){
            if(Jotun.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Hel.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Nif.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
                GetComponent<LevelData>().GameWorld_Unlocker(5);
            }
        }
        if(World == 5 || World == 6){
            if(Vana.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Muspel.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
                GetComponent<LevelData>().GameWorld_Unlocker(7);
            }
        }
        if(World == 7 || World == 8){
            if(Alf.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Svartalf.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
                GetComponent<LevelData>().GameWorld_Unlocker(9);
            }
        }
    }

    /// <summary>
    /// Waits 7 seconds, then raises TreeState by one if the current world's group is fully Played;
    /// Update passes the new value to the Animator on the next frame. Example: World 6, with Vana
    /// and Muspel both Played, makes TreeState go from 2 to 3.
    /// </summary>
    IEnumerator LoadTreeState(){
        yield return new WaitForSeconds(7f);
        if(World == 2 || World == 3 || World == 4){
            if(Jotun.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Hel.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Nif.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
                TreeState += 1;
            }
        }
        if(World == 5 || World == 6){
            if(Vana.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Muspel.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
                TreeState += 1;
            }
        }
        if(World == 7 || World == 8){
            if(Alf.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played && Svartalf.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
                TreeState += 1;
            }
        }

    }

    /// <summary>
    /// Maps a world index to a localisation token for the unlock message; indices outside 1 to 9
    /// give an empty token.
    /// </summary>
    public string GetWorldMessage(int World){
        switch(World){
            case 1:
            return "unlock_Midgard";
            case 2:
            return "unlock_Jotun";
            case 3:
            return "unlock_Hel";
            case 4:
            return "unlock_Nif";
            case 5:
            return "unlock_Muspel";
            case 6:
            return "unlock_Vana";
            case 7:
            return "unlock_Alf";
            case 8:
            return "unlock_Svartalf";
            case 9:
            return "unlock_Asgard";
            default:
            return string.Empty;
        }
        
    }

    /// <summary>
    /// Reads each world's saved integer under its own name key, defaulting to 0 (Locked), and
    /// converts it with FillWorldStates onto that world's highlight component.
    /// </summary>
    void UnlockWorlds()
    {
        for(int i=0; i < NumberOfWorlds; i++){
            int WorldState = 0;
            switch(i){
                
                // The index in each case must match the index used by SaveWorldStates, since both
                // describe the same world.
                case 1:
                WorldState = SaveGame.GetInt("Midgard", 0);
                Midgard.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 2:
                WorldState = SaveGame.GetInt("Jotun", 0);
                Jotun.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 3:
                WorldState = SaveGame.GetInt("Hel", 0);
                Hel.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 4:
                WorldState = SaveGame.GetInt("Nif", 0);
                Nif.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 5:
                WorldState = SaveGame.GetInt("Muspel", 0);
                Muspel.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 6:
                WorldState = SaveGame.GetInt("Vana", 0);
                Vana.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 7:
                WorldState = SaveGame.GetInt("Alf", 0);
                Alf.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 8:
                WorldState = SaveGame.GetInt("Svartalf", 0);
                Svartalf.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
                case 9:
                WorldState = SaveGame.GetInt("Asgard", 0);
                Asgard.GetComponent<UI_World_Highlight>().estadoWorld = FillWorldStates(WorldState);
                break;
            }

        }
    }

    /// <summary>
    /// Saved integer to highlight state: 0 Locked, 1 Unlock, 2 Enabled, 3 Played; any other value,
    /// such as -1 or 4, falls back to Locked.
    /// </summary>
    UI_World_Highlight.Estado FillWorldStates(int WorldState)
    {
        if(WorldState == 0){
            return UI_World_Highlight.Estado.Locked;
        }else if(WorldState == 1){
            return UI_World_Highlight.Estado.Unlock;
        }else if(WorldState == 2){
            return UI_World_Highlight.Estado.Enabled;
        }else if(WorldState == 3){
            return UI_World_Highlight.Estado.Played;
        }

        return UI_World_Highlight.Estado.Locked;
    }

    /// <summary>
    /// Inverse of FillWorldStates, so a state saved and read back stays the same; a state outside
    /// the four listed gives 0, which reads back as Locked.
    /// </summary>
    int ConvertWorldStates(GameObject World){
        if(World.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Locked){
            return 0;
        }else if(World.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Unlock){
            return 1;
        }else if(World.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled){
            return 2;
        }else if(World.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Played){
            return 3;
        }
        return 0;
    }

/// <summary>
/// Writes every world's current state through LevelData under indices 1 to 9, plus TreeState. It is
/// called right before World_Selector, so the choices made on this screen are kept when another
/// scene loads.
/// </summary>
void SaveWorldStates(){

        GetComponent<LevelData>().SaveWorldState(1, ConvertWorldStates(Midgard));
        GetComponent<LevelData>().SaveWorldState(2, ConvertWorldStates(Jotun));
        GetComponent<LevelData>().SaveWorldState(3, ConvertWorldStates(Hel));
        GetComponent<LevelData>().SaveWorldState(4, ConvertWorldStates(Nif));
        GetComponent<LevelData>().SaveWorldState(5, ConvertWorldStates(Muspel));
        GetComponent<LevelData>().SaveWorldState(6, ConvertWorldStates(Vana));
        GetComponent<LevelData>().SaveWorldState(7, ConvertWorldStates(Alf));
        GetComponent<LevelData>().SaveWorldState(8, ConvertWorldStates(Svartalf));
        GetComponent<LevelData>().SaveWorldState(9, ConvertWorldStates(Asgard));
        GetComponent<LevelData>().Save_TreeState(TreeState);
    }

    /// <summary>
    /// Moves the tree one step and reloads all world states from the save.
    /// </summary>
    void UpdateTreeState(){
        TreeState++;
        UnlockWorlds();
    }

    /// <summary>
    /// Per-frame driver. Because the world blocks, the pause handling and the resolution check all
    /// run in one pass, a click on a world, an Escape press and a resolution change are all handled
    /// in the same frame.
    /// </summary>
    void Update () {
        // Stats text is refreshed only when the stats object was spawned in Awake.
        if(m_stats){
            m_fpsCounter.Update();
            m_stats.text = MuninApplication.GetStats(m_fpsCounter);
        }

        // The "l" key raises the DebugMenu button only in builds that pass the cheat check.
        if(MasterInput.GetKeyDown("l") && AppVersion.BUILD_MODE <= AppVersion.BuildMode.Cheater ){
            MasterInput.SetButtonDown("DebugMenu");
        }
        // Pushed every frame, so changes from LoadTreeState or UpdateTreeState reach the Animator
        // at once.
        treeAnimation.SetInteger("TreeState", TreeState);

        
#region Scaling Background for different resolution
        // Each stored scale is multiplied by current size over starting size. Example: RampX 2
        // with cameraSize 5 and a current size of 6 gives x 2.4. The ramp's z and the background's
        // y are left unchanged.
        menuRamp.localScale = new Vector3(RampX * camera.orthographicSize / cameraSize, RampY * camera.orthographicSize / cameraSize, menuRamp.localScale.z);
        mobileBG.transform.localScale = new Vector3(mobileBGX * camera.orthographicSize / cameraSize, mobileBG.transform.localScale.y, mobileBGZ * camera.orthographicSize / cameraSize);
#endregion


       // On Level 10 the tree moves one step, from 1, 3, 5 or 7 to the next even value, but only
       // once the Animator shows the matching idle state: for example TreeState 3 while
       // "WorldTree_Idle2" plays becomes 4. TreeUpdated then blocks any later step.
       if (Level == 10 && TreeUpdated == false){
           if (TreeState == 1 && treeAnimation.GetCurrentAnimatorStateInfo(0).IsName("WorldTree_Idle1")){
             
               UpdateTreeState();
               TreeUpdated = true;
           }else{
            if (TreeState == 3 && treeAnimation.GetCurrentAnimatorStateInfo(0).IsName("WorldTree_Idle2")){
            
                UpdateTreeState();
                TreeUpdated = true;
            }else{
            if (TreeState == 5 && treeAnimation.GetCurrentAnimatorStateInfo(0).IsName("WorldTree_Idle3")){
               
                    UpdateTreeState();
                    TreeUpdated = true;
                }else{
                    if (TreeState == 7 && treeAnimation.GetCurrentAnimatorStateInfo(0).IsName("WorldTree_Idle4")){
                     
                        UpdateTreeState();
                        TreeUpdated = true;
                    }
                }
            }
            }
           
       }

       // Entering a world takes two conditions: the world must be Enabled and its highlight must
       // report a click. The same steps repeat below for the other eight worlds, each with its own
       // world index and saved level.
       if (Midgard.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Midgard.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            // The target keeps this object's x and y and a z 5 units behind the world's current z,
            // so the world keeps moving in z as it slides toward the camera centre. The step is
            // 0.1 plus three times the x-y distance times deltaTime: at distance 2 and deltaTime
            // 0.02 the step is 0.1 + 0.12 = 0.22.
            Midgard.transform.position = Vector3.MoveTowards(Midgard.transform.position, new Vector3(transform.position.x, transform.position.y, Midgard.transform.position.z - 5), 0.1f + Vector3.Distance(Midgard.transform.position, new Vector3(transform.position.x, transform.position.y, Midgard.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                // The test reduces to localScale.x >= EnterScale / 2; with EnterScale 4, the fade
                // begins once the world's x scale reaches 2.
                if (Midgard.GetComponent<UI_World_Highlight>().EnterScale - Midgard.GetComponent<UI_World_Highlight>().transform.localScale.x <= Midgard.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Midgard.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }

                // Saving and loading wait until the fader reports it has stopped after the fade
                // began, so the scene change comes after the screen is covered.
                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        // Midgard always starts at level 0 in world 1; the other worlds below use
                        // their saved level from Start.
                        GetComponent<LevelData>().Save_Level(0);
                        GetComponent<LevelData>().Save_World(1);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                
                    }
        }

        if (Jotun.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Jotun.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Jotun.transform.position = Vector3.MoveTowards(Jotun.transform.position, new Vector3(transform.position.x, transform.position.y, Jotun.transform.position.z - 5), 0.1f + Vector3.Distance(Jotun.transform.position, new Vector3(transform.position.x, transform.position.y, Jotun.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Jotun.GetComponent<UI_World_Highlight>().EnterScale - Jotun.GetComponent<UI_World_Highlight>().transform.localScale.x <= Jotun.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Jotun.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }

                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        // Stores the world's saved level as the level to load, with 0 for a world
                        // not yet started.
                        if(Jot_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Jot_Level);
                        }
                        GetComponent<LevelData>().Save_World(2);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                
                    }
        }

        if (Muspel.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Muspel.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Muspel.transform.position = Vector3.MoveTowards(Muspel.transform.position, new Vector3(transform.position.x, transform.position.y, Muspel.transform.position.z - 5), 0.1f + Vector3.Distance(Muspel.transform.position, new Vector3(transform.position.x, transform.position.y, Muspel.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Muspel.GetComponent<UI_World_Highlight>().EnterScale - Muspel.GetComponent<UI_World_Highlight>().transform.localScale.x <= Muspel.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Muspel.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }

                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        if(Mus_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Mus_Level);
                        }
                        GetComponent<LevelData>().Save_World(5);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                    }
        }

    if (Hel.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Hel.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Hel.transform.position = Vector3.MoveTowards(Hel.transform.position, new Vector3(transform.position.x, transform.position.y, Hel.transform.position.z - 5), 0.1f + Vector3.Distance(Hel.transform.position, new Vector3(transform.position.x, transform.position.y, Hel.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Hel.GetComponent<UI_World_Highlight>().EnterScale - Hel.GetComponent<UI_World_Highlight>().transform.localScale.x <= Hel.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Hel.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }

                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        if(Hel_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Hel_Level);
                        }
                        GetComponent<LevelData>().Save_World(3);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();          
                    }
        }

    if (Vana.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Vana.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Vana.transform.position = Vector3.MoveTowards(Vana.transform.position, new Vector3(transform.position.x, transform.position.y, Vana.transform.position.z - 5), 0.1f + Vector3.Distance(Vana.transform.position, new Vector3(transform.position.x, transform.position.y, Vana.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Vana.GetComponent<UI_World_Highlight>().EnterScale - Vana.GetComponent<UI_World_Highlight>().transform.localScale.x <= Vana.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Vana.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }
                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        if(Van_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Van_Level);
                        }
                        GetComponent<LevelData>().Save_World(6);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                        
                    }
        }

    if (Nif.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Nif.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Nif.transform.position = Vector3.MoveTowards(Nif.transform.position, new Vector3(transform.position.x, transform.position.y, Nif.transform.position.z - 5), 0.1f + Vector3.Distance(Nif.transform.position, new Vector3(transform.position.x, transform.position.y, Nif.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Nif.GetComponent<UI_World_Highlight>().EnterScale - Nif.GetComponent<UI_World_Highlight>().transform.localScale.x <= Nif.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Nif.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }
                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        if(Nif_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Nif_Level);
                        }
                        GetComponent<LevelData>().Save_World(4);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                        
                    }
        }

        if (Alf.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Alf.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Alf.transform.position = Vector3.MoveTowards(Alf.transform.position, new Vector3(transform.position.x, transform.position.y, Alf.transform.position.z - 5), 0.1f + Vector3.Distance(Alf.transform.position, new Vector3(transform.position.x, transform.position.y, Alf.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Alf.GetComponent<UI_World_Highlight>().EnterScale - Alf.GetComponent<UI_World_Highlight>().transform.localScale.x <= Alf.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Alf.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }
                if (!GetComponent<UI_Fader>().isFading  && startedFade )
                    {
                        if(Alf_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Alf_Level);
                        }
                        GetComponent<LevelData>().Save_World(7);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                        
                    }
        }

    if (Svartalf.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Svartalf.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Svartalf.transform.position = Vector3.MoveTowards(Svartalf.transform.position, new Vector3(transform.position.x, transform.position.y, Svartalf.transform.position.z - 5), 0.1f + Vector3.Distance(Svartalf.transform.position, new Vector3(transform.position.x, transform.position.y, Svartalf.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Svartalf.GetComponent<UI_World_Highlight>().EnterScale - Svartalf.GetComponent<UI_World_Highlight>().transform.localScale.x <= Svartalf.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Svartalf.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }
                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        if(Svar_Level == 0){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Svar_Level);
                        }
                        GetComponent<LevelData>().Save_World(8);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                        
                    }
        }

    if (Asgard.GetComponent<UI_World_Highlight>().estadoWorld == UI_World_Highlight.Estado.Enabled && Asgard.GetComponent<UI_World_Highlight>().MouseIsClick)
        {
            if(mycursor != null){
                mycursor.SetActive(false);
            }
            Asgard.transform.position = Vector3.MoveTowards(Asgard.transform.position, new Vector3(transform.position.x, transform.position.y, Asgard.transform.position.z - 5), 0.1f + Vector3.Distance(Asgard.transform.position, new Vector3(transform.position.x, transform.position.y, Asgard.transform.position.z)) * 3 * Time.deltaTime);
            Grid.m_fadeOutTheMusic = true;
                if (Asgard.GetComponent<UI_World_Highlight>().EnterScale - Asgard.GetComponent<UI_World_Highlight>().transform.localScale.x <= Asgard.GetComponent<UI_World_Highlight>().EnterScale/ 2)
                    {
                        GetComponent<UI_Fader>().StartFade( Asgard.GetComponent<UI_World_Highlight>().fadeColor, 0.35f);
                        startedFade = true;
                    }

                if (!GetComponent<UI_Fader>().isFading && startedFade)
                    {
                        // Asgard uses the general saved Level, and a saved Level of 10 becomes 0.
                        if(Level == 10){
                            GetComponent<LevelData>().Save_Level(0);
                        }else{
                            GetComponent<LevelData>().Save_Level(Level);
                        }
                        GetComponent<LevelData>().Save_World(9);
                        SaveWorldStates();
                        GetComponent<LevelData>().World_Selector();
                        
                    }
        }


    
			// While paused, music is muffled and every world collider is off so clicks only reach
			// the menu. This runs every frame, not only when the state changes.
			if (isPaused == true)
			{
                Grid.m_muffleTheMusic = true;
				drawPauseMenu = true;

                // The colliders are turned back on in the branch below as soon as isPaused is
                // false.
                Midgard.collider.enabled = false;
                Muspel.collider.enabled = false;
                Jotun.collider.enabled = false;
                Hel.collider.enabled = false;
                Vana.collider.enabled = false;
                Nif.collider.enabled = false;
                Svartalf.collider.enabled = false;
                Alf.collider.enabled = false;
                Asgard.collider.enabled = false;
				// turn off the menu if it's showing
				if(MasterInput.GetButtonDown("Escape"))
				{
					// The menu hides at once when Escape unpauses, but drawPauseMenu and the
					// colliders only follow on the next frame's pass.
					MENU.SetActive(false);
                    isPaused = false;
					if(mycursor){
						mycursor.GetComponent<Mouse_Pointer>().highlighted = false;
					}

					BlurEffect someFX = GetComponent<BlurEffect>();
					if (someFX)
						someFX.enabled = false;
				}
			}else{
                Grid.m_muffleTheMusic = false;
				drawPauseMenu = false;

                Midgard.collider.enabled = true;
                Muspel.collider.enabled = true;
                Jotun.collider.enabled = true;
                Hel.collider.enabled = true;
                Vana.collider.enabled = true;
                Nif.collider.enabled = true;
                Svartalf.collider.enabled = true;
                Alf.collider.enabled = true;
                Asgard.collider.enabled = true;
				// Escape opens the menu and turns on blur; a missing BlurEffect is allowed.
				if(MasterInput.GetButtonDown("Escape")){
					isPaused = true;
					MENU.SetActive(true);
					BlurEffect someFX3 = GetComponent<BlurEffect>();
					if (someFX3)
						someFX3.enabled = true;
				}
			}
       
    
        // Button checks run only while the pause menu is drawn, and each click flag is cleared by
        // hand so one click acts once.
        if (drawPauseMenu == true)
        {
            // Resume does what Escape does while paused.
            if (Resume.GetComponent<UI_Text_Highlight>().MouseIsClick)
            {
                Resume.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
                isPaused = false;
                MENU.SetActive(false);
                BlurEffect someFX4 = GetComponent<BlurEffect>();
                if (someFX4)
                    someFX4.enabled = false;
            }

            // Hides the main entries and shows the settings group; Cancel below restores Resume,
            // Settings and ExitMenu.
            if (Settings.GetComponent<UI_Text_Highlight>().MouseIsClick)
            {
                Settings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
                SettingGROUP.SetActive(true);
                Resume.SetActive(false);
                Settings.SetActive(false);
                ExitMenu.SetActive(false);
                ExitGame.SetActive(false);
            }

            if (CancelSettings.GetComponent<UI_Text_Highlight>().MouseIsClick)
            {
                CancelSettings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
                SettingGROUP.SetActive(false);
                Resume.SetActive(true);
                Settings.SetActive(true);
                ExitMenu.SetActive(true);
            }

            // The click flag stays set until the fade ends, so this block runs every frame until
            // then: the fade and music settings are applied again each time, and the scene load
            // comes only once the fader stops.
            if (ExitMenu.GetComponent<UI_Text_Highlight>().MouseIsClick)
            {
				// Begin FadetoBlack
				// Fade to Black
				GetComponent<UI_Fader>().StartFade (fadeTo, fadeOutDuration);
				// Prefab Paint to Black
				if(paintoblackSPAWN == false){
					// The prefab is loaded from Resources by name and placed 5 units in front of
					// this object in z.
					Instantiate((GameObject)Resources.Load("PaintToBlack"), new Vector3(transform.position.x,transform.position.y,transform.position.z+5), Quaternion.identity);
					paintoblackSPAWN = true;
				}
				Grid.m_fadeDuration = fadeOutDuration;
                Grid.m_fadeOutTheMusic = true;
				// end FadetoBlack
                if (!GetComponent<UI_Fader>().isFading)
                    {
                        // Flag and pause state are cleared before the load, since this screen
                        // stops once "Menu" loads.
                        ExitMenu.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
                        isPaused = false;
                        MENU.SetActive(false);
                        Application.LoadLevel("Menu");
                    }
                
                // Also set on every frame of the exit, before and after the load call.
                Grid.m_demuffleMusicOnNextTrack = true;

            }

            //_________EXIT GAME_________
            if (ExitGame.GetComponent<UI_Text_Highlight>().MouseIsClick)
            {
                // Begin FadetoBlack
                // Fade to Black
                GetComponent<UI_Fader>().StartFade (fadeTo, fadeOutDuration);
                // Prefab Paint to Black
                if(paintoblackSPAWN == false){
                    Instantiate((GameObject)Resources.Load("PaintToBlack"), new Vector3(transform.position.x,transform.position.y,transform.position.z+5), Quaternion.identity);
                    paintoblackSPAWN = true;
                }
                Grid.m_fadeDuration = fadeOutDuration;
                Grid.m_fadeOutTheMusic = true;
                // end FadetoBlack
                if (!GetComponent<UI_Fader>().isFading)
                    {
                        // Same fade wait as the exit to menu, ending in Application.Quit.
                        ExitGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
                        isPaused = false;
                        MENU.SetActive(false);
                        Application.Quit();
                    }
            }
         }

        #region Scale Background when resolution changes
        // The cached size starts at 0, so the first Update always picks an animator controller.
        // After that, the choice is made again only when the window size changes.
        if (Screen.width != m_resolutionCacheWidth || Screen.height != m_resolutionCacheHeight)
        {
            m_resolutionCacheWidth = Screen.width;
            m_resolutionCacheHeight = Screen.height;
            // Example: 1024 by 768 gives 1.33 and selects the 4:3 controller; 1920 by 1080 gives
            // 1.78 and selects 16:9. A ratio of exactly 1.6, as with 1280 by 800, also selects
            // 16:9.
            float fCurrentAspectRatio = (float)Screen.width / (float)Screen.height;

            if (fCurrentAspectRatio < 1.6f)
            {
                treeAnimation.runtimeAnimatorController = animatorController_4_3;
            }
            else
            {
                treeAnimation.runtimeAnimatorController = animatorController_16_9;
            }
        }
        #endregion

   
    }
    /// <summary>
    /// Last screen size seen by Update, used to detect a resolution change.
    /// </summary>
    private int m_resolutionCacheWidth;
    private int m_resolutionCacheHeight;

}
