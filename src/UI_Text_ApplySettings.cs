/*
 * Apply button for the display options: it stays hidden and unclickable until the resolution,
 * fullscreen or vsync selection differs from the values last applied. Start caches the saved
 * values, and Update compares the live selections with that cache every frame. A click saves all
 * three preferences, applies resolution and fullscreen, sets vsync and refreshes the cache, which
 * hides the button again on the next Update. Where the platform cannot change resolution, the
 * button and the fullscreen and vsync rows are deactivated.
 */
using UnityEngine;

public class UI_Text_ApplySettings : MonoBehaviour {

    public bool controllerDisableThis=false;
	public GameObject ResolutionSelector;
	public GameObject Fullscreen;
	public GameObject VSync;
	
	private UI_Text_ScreenResolution m_resolutionSelector;
	private UI_Text_YesNo m_fullscreen;
	private UI_Text_YesNo m_vSync;
	
	/// <summary>
	/// Last applied values; only the resolution width is kept and compared, so a change of height
	/// alone does not reveal the button.
	/// </summary>
	private int cachedResW;
	private string cachedFS;
	private string cachedVS;

	private void Awake() {
		
		m_resolutionSelector = ResolutionSelector.GetComponent<UI_Text_ScreenResolution>();
		m_fullscreen = Fullscreen.GetComponent<UI_Text_YesNo>();
		m_vSync = VSync.GetComponent<UI_Text_YesNo>();	
		
		// Deactivating in Awake keeps Start and Update from running, but the two lines after this
		// block still run in this call.
		if( !MuninApplication.CanChangeResolution() ) {
			if( Fullscreen ) {
				Fullscreen.gameObject.SetActive(false);
			}
			
			if( VSync ) {
				VSync.gameObject.SetActive(false);				
			}
			
			gameObject.SetActive(false);			
		}
		
		// disable visibility and editing
		collider.enabled = false;
		renderer.enabled = false;		
	}
	
	private void Start() {
		
		// restore 
		string resolution = SaveGame.GetString("Screen Resolution", Screen.currentResolution.width.ToString() + "x" + Screen.currentResolution.height.ToString());
		cachedResW = UI_Text_ScreenResolution.GetResolutionWidth(resolution);
		
		cachedVS = SaveGame.GetString(m_vSync.m_playerPreferenceString, string.Empty);
		
		cachedFS = SaveGame.GetString(m_fullscreen.m_playerPreferenceString, string.Empty);
	}

	private void OnMouseOver() {

        if (controllerDisableThis) return;

        // On touch devices hovering counts as pressing, so touching the button applies the
        // settings at once.
        if (MasterInput.HasTouchCapabilities())
        {
            OnMouseDown();
        }
        
	}

	private void OnMouseDown() {

        if (controllerDisableThis) return;

		// Preferences are saved before the cache is reread from SaveGame, so the cache matches
		// what was just stored.
		m_vSync.SavePlayerPreference();
		m_fullscreen.SavePlayerPreference();		
		m_resolutionSelector.SavePlayerPreference();
		
		Screen.SetResolution(m_resolutionSelector.GetResolutionWidth(), m_resolutionSelector.GetResolutionHeight(), m_fullscreen.YesIsTrue);
		
		// refresh cache
		cachedResW = m_resolutionSelector.GetResolutionWidth();
		cachedVS = SaveGame.GetString( m_vSync.m_playerPreferenceString, string.Empty );
		cachedFS = SaveGame.GetString( m_fullscreen.m_playerPreferenceString, string.Empty );		
		
		// A vSyncCount of 1 waits for every vertical blank; 0 turns vsync off.
		if( m_vSync.YesIsTrue ) {
			QualitySettings.vSyncCount = 1;
		} else {
			QualitySettings.vSyncCount = 0;
		}
	}

	public void OnCursorOver()
	{
		// Custom cursor path: pressing the "Mouse1" button while over the text counts as a click.
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}

	public void OnCursorExit()
	{
	}

	/// <summary>
	/// Same steps as OnMouseDown, but without the controllerDisableThis check.
	/// </summary>
	private void OnCursorDown()
	{
		m_vSync.SavePlayerPreference();
		m_fullscreen.SavePlayerPreference();		
		m_resolutionSelector.SavePlayerPreference();
		
		Screen.SetResolution(m_resolutionSelector.GetResolutionWidth(), m_resolutionSelector.GetResolutionHeight(), m_fullscreen.YesIsTrue);
		
		// refresh cache
		cachedResW = m_resolutionSelector.GetResolutionWidth();
		cachedVS = SaveGame.GetString( m_vSync.m_playerPreferenceString, string.Empty );
		cachedFS = SaveGame.GetString( m_fullscreen.m_playerPreferenceString, string.Empty );		
		
		if( m_vSync.YesIsTrue ) {
			QualitySettings.vSyncCount = 1;
		} else {
			QualitySettings.vSyncCount = 0;
		}
	}
	
	private void Update() {
		
		// check if values have changed
		string vSync = m_vSync.GetPreferenceValue();
		string fullscreen = m_fullscreen.GetPreferenceValue();
		int resolution = m_resolutionSelector.GetResolutionWidth();
		
		if( cachedResW != resolution || cachedVS != vSync || cachedFS != fullscreen ) {
			collider.enabled = true;
			renderer.enabled = true;
		} else {
			collider.enabled = false;
			renderer.enabled = false;
		}
	}
}
