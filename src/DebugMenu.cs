using UnityEngine;

//
// Default debuging menu
// Place any action you want to debug in here, enables designers, animators, etc.
// to be self sufficient.
//
public class DebugMenu : MonoBehaviour
{
    // Debug pad
	public GameObject m_debugControlPad;    
	public GameObject m_debugButtonsPad;
    // bind a desired action to a key ex: "DEBUG", KeyCode.L, DEBUG_ACTION.DA_GO_MAIN_MENU
    public Tuple[] m_buttonList;
    
    public enum DEBUG_ACTION
    {

        DA_ENABLE_MENU = 0,
        DA_ERASE_SAVEDATA = 1,          // Erases entire profile and elevates the player to Level 1
        DA_GO_MAIN_MENU,                // Use to quickly return to main menu
        DA_GO_NEXT_LEVEL,               // Increments current level to get to next available level
        DA_GO_PREVIOUS_LEVEL,           // Decrements current level to get to previous level
        DA_GO_MIDGARDR,                   // jus to test the level progression
        DA_GO_HELGARDR,
        DA_GO_JOTUNHEIM,
        DA_GO_VANHEIM,
        DA_TOGGLE_COLORCORRECTION,
        DA_TOGGLE_BLOOM,
        DA_TOGGLE_PAINTERLY,
        DA_TOGGLE_STEAMCLEAR_ACH,
        DA_TOOGLE_STEAMSET_ACH,
        DA_TOOGLE_STEAMSET_ACH_PROGRESS,
        DA_TOOGLE_CONTROLLER
    }

    [System.Serializable]
    public class Tuple
    {
        public string m_buttonName;
        public DEBUG_ACTION m_debugAction;
    }

    private LevelData m_levelData;

    void Start()
    {
        m_levelData = FindObjectOfType<LevelData>();

        // Never spawn the debugButons. Will only show when debug button is pressed.
        m_debugButtonsPad.SetActive(false);

        if( !MasterInput.HasTouchCapabilities() || AppVersion.BUILD_MODE > AppVersion.APP_BUILD_TYPE.ABT_SHIPPING )
        {
            m_debugControlPad.SetActive(false);
        }

        // Hide all debug elements in Shipping
        if (AppVersion.BUILD_MODE >= AppVersion.APP_BUILD_TYPE.ABT_SHIPPING)
        {
            Renderer[] renderers = m_debugControlPad.GetComponentsInChildren<Renderer>();
            foreach (Renderer ren in renderers)
                ren.enabled = false;
            GUITexture[] texs = m_debugControlPad.GetComponentsInChildren<GUITexture>();
            foreach (GUITexture tex in texs)
                tex.enabled = false;
        }
    }

    //
    // Update the menu for input checking.
    //
    void Update()
	{
        // prevent crashes in initialisation
        if (m_levelData)
        {
            UpdateMenu();
        }
	}


    void UpdateMenu()
    {
        foreach (Tuple pair in m_buttonList)
        {
            if ( MasterInput.GetButtonDown( pair.m_buttonName ) )
            {
                // have to check this here, since we can't bind it in inspector ...
                if( pair.m_debugAction == DEBUG_ACTION.DA_ENABLE_MENU )
                {
                    m_debugButtonsPad.SetActive(!m_debugButtonsPad.activeSelf );
                }
                
                // Send you back to main menu
                if( pair.m_debugAction == DEBUG_ACTION.DA_GO_MAIN_MENU )
	            {
                    Application.LoadLevel("Menu");
	            }

                // Erase save data, set to level one
                if( pair.m_debugAction == DEBUG_ACTION.DA_ERASE_SAVEDATA )
	            {
                    LevelData.ClearPreferences();
	            }
                
                // toggle dynamics 
                if ( pair.m_debugAction == DEBUG_ACTION.DA_TOGGLE_BLOOM)
                {
                    MuninApplication.SwitchBloomFX(!LevelData.GetBloomFX(true)) ;
                }

                // toggle dynamics 
                if (pair.m_debugAction == DEBUG_ACTION.DA_TOGGLE_COLORCORRECTION)
                {
                    MuninApplication.SwitchColorFX(!LevelData.GetColorFX(true));
                }

                // toggle dynamics 
                if (pair.m_debugAction == DEBUG_ACTION.DA_TOGGLE_PAINTERLY )
                {
                    MuninApplication.SwitchPaintFX(!LevelData.GetPaintFX(true));
                }

                // go to next level
                if (pair.m_debugAction == DEBUG_ACTION.DA_GO_NEXT_LEVEL)
                {
                    m_levelData.Get_Next_Level();
                }

                // go to previous level
                if (pair.m_debugAction == DEBUG_ACTION.DA_GO_PREVIOUS_LEVEL)
                {
                    m_levelData.Get_Previous_Level();
                }

                if (pair.m_debugAction == DEBUG_ACTION.DA_GO_MIDGARDR)
                {
                    m_levelData.Save_Level(0);
                    m_levelData.Save_World(1);
                    m_levelData.World_Selector();
                }
                if (pair.m_debugAction == DEBUG_ACTION.DA_GO_HELGARDR)
                {
                    m_levelData.Save_Level(0);
                    m_levelData.Save_World(3);
                    m_levelData.World_Selector();
                }
                if (pair.m_debugAction == DEBUG_ACTION.DA_GO_JOTUNHEIM)
                {
                    m_levelData.Save_Level(0);
                    m_levelData.Save_World(2);
                    m_levelData.World_Selector();
                }
                if (pair.m_debugAction == DEBUG_ACTION.DA_GO_VANHEIM)
                {
                    m_levelData.Save_Level(0);
                    m_levelData.Save_World(6);
                    m_levelData.World_Selector();
                }

				// test death achievements
				if ( pair.m_debugAction == DEBUG_ACTION.DA_TOOGLE_STEAMSET_ACH )
				{
					Achievements.TestAllDeathAchievement();
				}

                if( pair.m_debugAction == DEBUG_ACTION.DA_TOGGLE_STEAMCLEAR_ACH )
                {
                    Achievements.ClearAchievements();
                }

                if (pair.m_debugAction == DEBUG_ACTION.DA_TOOGLE_STEAMSET_ACH_PROGRESS)
                {
                    int cur_count = SaveGame.GetInt(Achievements.ACH_NAMES.ACH_VER.ToString(), 0);
                    Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_VER, cur_count + 1, Achievements.MAX_LEVELS_NOJUMP);
                }



                if( pair.m_debugAction == DEBUG_ACTION.DA_TOOGLE_CONTROLLER )
                {
                    MasterInput.ForceUseController = !MasterInput.ForceUseController;
                }

            }
        }
    }
    
};
