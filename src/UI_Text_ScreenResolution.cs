/*
 * Shows the chosen screen resolution as "WxH" text and lets the player cycle through the display's
 * supported resolutions, saving each choice under "Screen Resolution". Start fills the text from
 * the save, or from the current resolution, and lines WhichResolution up with that entry in
 * Screen.resolutions. Mouse and cursor clicks then move the index with wraparound, rewrite the
 * text and save it. Width and height are read back by parsing the text, so the text is the value
 * other code reads.
 */
using UnityEngine;
using System;

public class UI_Text_ScreenResolution : MonoBehaviour {
	public bool controllerDisableThis;
	public TextMesh m_textMesh;
		
	public int WhichResolution;
	public Resolution[] resolutions;
	public int           TotalResolutions = 1;
    public bool Selector = true;

    void Awake() {
        // The whole selector is hidden when the application reports that resolution can't be
        // changed.
        if (!MuninApplication.CanChangeResolution())
        {
            this.gameObject.SetActive(false);
        }
    }

	// Use this for initialization
	void Start() {
        m_textMesh.text = SaveGame.GetString("Screen Resolution", Screen.currentResolution.width.ToString()+"x"+Screen.currentResolution.height.ToString());

        resolutions = Screen.resolutions;
        TotalResolutions = resolutions.Length;
        // a click steps on from the shown resolution
        int shown = Array.FindIndex(resolutions, r => r.width.ToString()+"x"+r.height.ToString() == m_textMesh.text);
        // If the shown text matches no supported resolution, the index keeps its inspector value,
        // so the first click steps from there.
        if (shown >= 0) WhichResolution = shown;


	}
	
	void OnMouseOver() {
		
		if (controllerDisableThis) {
			return;
		}
		
		// The right mouse button steps backwards, wrapping from index 0 to the last entry.
		if (MasterInput.GetMouseButtonDown(1)) {
			if (WhichResolution == 0)
            {
					WhichResolution = TotalResolutions-1;
					m_textMesh.text = resolutions[WhichResolution].width.ToString()+"x"+resolutions[WhichResolution].height.ToString();
			} else {
					WhichResolution--;
					m_textMesh.text = resolutions[WhichResolution].width.ToString()+"x"+resolutions[WhichResolution].height.ToString();						
				
				
			}
            SavePlayerPreference();
		}		
	}
	
	void OnMouseDown() {
		
		if (controllerDisableThis) {
			return;
		}
		
		// A left click steps forward, wrapping from the last entry back to 0; OnCursorDown repeats
		// this for the cursor path.
		if (WhichResolution == TotalResolutions-1)
        {
            	WhichResolution = 0;
				m_textMesh.text = resolutions[WhichResolution].width.ToString()+"x"+resolutions[WhichResolution].height.ToString();
		} else {				
				WhichResolution++;											
				m_textMesh.text = resolutions[WhichResolution].width.ToString()+"x"+resolutions[WhichResolution].height.ToString();				
		}
        SavePlayerPreference();
	}
	
		public void OnCursorOver(){
			if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
		}

		private void OnCursorDown(){
			if (WhichResolution == TotalResolutions-1){
				WhichResolution = 0;
				m_textMesh.text = resolutions[WhichResolution].width.ToString()+"x"+resolutions[WhichResolution].height.ToString();
				
			}else{

				WhichResolution++;
				m_textMesh.text = resolutions[WhichResolution].width.ToString()+"x"+resolutions[WhichResolution].height.ToString();
				
			}
            SavePlayerPreference();
		}
	
	// Update is called once per frame
	void Update() {
	}
	
	public int GetResolutionWidth() {
		return GetResolutionWidth(m_textMesh.text);
	}
	
	public int GetResolutionHeight() {
		return GetResolutionHeight(m_textMesh.text);
	}
	
	public static int GetResolutionWidth(string resString) {
		int xIndex = resString.IndexOf("x");
		string WidthText = resString.Substring(0, xIndex);
		return int.Parse(WidthText);
	}
	
	public static int GetResolutionHeight(string resString) {
		int xIndex = resString.IndexOf("x");
        // Height is everything after the first x: for "1920x1080", xIndex is 4, IndexOffset is
        // 9-4-1 = 4, and Substring(5, 4) gives "1080". Text without an x makes Substring throw.
        int IndexOffset = resString.Length - xIndex - 1;
		string HeightText = resString.Substring(xIndex+1, IndexOffset);
		return int.Parse(HeightText);
	}

	public void SavePlayerPreference(){
        SaveGame.DeleteKey("Screen Resolution");
        SaveGame.SetString("Screen Resolution", m_textMesh.text, true);
	}
	
	public string GetPreferenceValue(){
		return m_textMesh.text;
	}
}
