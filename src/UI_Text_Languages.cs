/*
 * Language selector that cycles through eight languages. Start reads the saved language and finds
 * its index. A click steps the index forward, and the right mouse button while hovering steps it
 * back, both wrapping between 0 and 7. Each change sets the language in LevelData, stores
 * languageName at that index under "Language", saves, and refreshes every LocalizedText found at
 * Start. Update shows the display name for the current index.
 */
using UnityEngine;

public class UI_Text_Languages : MonoBehaviour {

    public bool controllerDisableThis = false;

	/// <summary>
	/// Indexed by counter, so it needs at least eight entries in the same order as the lists below.
	/// </summary>
	public string[] languageName;
	
	
	/// <summary>
	/// Display names shown on the button, one per index.
	/// </summary>
	private string[] languagesText = { "English",
										"Français",
										"Italiano",
										"Deutsch",
										"EspaÑol",
										"PORtUGUÊS PT",
										"PORtUGUÊS BR",
										"русский" };
	
	/// <summary>
	/// Names that a saved value is matched against at start, in the same order as the display
	/// names.
	/// </summary>
	private string[] languagesLocalized = { "english",
											"french",
											"italian",
											"german",
											"spanish",
											"Portuguese",
											"brasil",
											"Russian" };
	
	
	int counter;
	
	LocalizedText[] m_localizedTexts;
	
	// Use this for initialization
	private void Start () {
		
		m_localizedTexts = FindObjectsOfType<LocalizedText>();
		
		string lang = SaveGame.GetString( "Language", "english" );
		SetLanguage(lang);
		
	}
	
	private void OnMouseOver()
	{

        if (controllerDisableThis) return;

        if (MasterInput.GetMouseButtonDown(1))
		{
			if(counter == 0)
				counter = 7;
			else
                counter--;
			
			LevelData.SetLanguage( languageName[counter] );
			// The old key is deleted before the new value is written and saved at once.
			SaveGame.DeleteKey( "Language" );
			SaveGame.SetString( "Language", languageName[counter], false );
			SaveGame.Save();
			
			foreach( LocalizedText txt in m_localizedTexts ) {
				txt.Refresh();
			}
		}
	}
	
	private void OnMouseDown()
	{
        if (controllerDisableThis) return;
		
		if(counter == 7)
			counter = 0;
		else
            counter++;
		
		LevelData.SetLanguage( languageName[counter] );
		SaveGame.DeleteKey( "Language" );
		SaveGame.SetString( "Language", languageName[counter], false );
		SaveGame.Save();
		
		foreach( LocalizedText txt in m_localizedTexts ) {
			txt.Refresh();
		}
	}

	public void OnCursorOver()
	{
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}

	private void OnCursorDown()
	{
		if(counter == 7)
			counter = 0;
		else
            counter++;
		
		LevelData.SetLanguage( languageName[counter] );
		SaveGame.DeleteKey( "Language" );
		SaveGame.SetString( "Language", languageName[counter], false );
		SaveGame.Save();
		
		foreach( LocalizedText txt in m_localizedTexts ) {
			txt.Refresh();
		}
	}

	// Update is called once per frame
	private void Update () {
		
		GetComponent<TextMesh>().text = languagesText[counter];
	}
	
	private void SetLanguage( string lang ) {
		
		int result = 0;
		
		for( int i = 0; i < languagesLocalized.Length; i++ ) {
			// Case is ignored, and both lists are checked at each index; a later match replaces an
			// earlier one, and if nothing matches the index stays 0. A saved "russian" gives index
			// 7.
			if( lang.Equals( languagesLocalized[i], System.StringComparison.OrdinalIgnoreCase ) ) {
				result = i;
			}
			else if( lang.Equals( languagesText[i], System.StringComparison.OrdinalIgnoreCase ) ) {
				result = i;
			}
		}
		
		counter = result;
		
	}
}
