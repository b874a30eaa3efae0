/*
 * Toggles a yes/no setting stored under m_playerPreferenceString and shows it through a
 * LocalizedText token. The saved string is what the state comes from: Update re-reads it every
 * frame into YesIsTrue, and each click flips the token, saves it, then reloads the token from the
 * save.
 */
using UnityEngine;


public class UI_Text_YesNo : MonoBehaviour {
	public bool controllerDisableThis;
	
	public bool YesIsTrue;
	public string m_playerPreferenceString;
	public LocalizedText myLocalizedText;
		
	// Use this for initialization
	void Awake() {
		// A LocalizedText added here starts from the saved token, while an existing one keeps its
		// own token.
		if (gameObject.GetComponent<LocalizedText>() == null){
			myLocalizedText =  gameObject.AddComponent("LocalizedText") as LocalizedText;
			myLocalizedText.m_forceSysLanguage = true;
			myLocalizedText.m_tokenId =  SaveGame.GetString(m_playerPreferenceString,"");
		}else{
			myLocalizedText = gameObject.GetComponent<LocalizedText>();
		}
	}
	
	// Update is called once per frame
	void Update() {
		// Any saved value other than "yes", including a missing one, counts as no.
		if ( SaveGame.GetString(m_playerPreferenceString,"") == "yes"){
			YesIsTrue = true;
		}else{
			YesIsTrue = false;
		}
	}
	
	void OnMouseOver() {
		
		if (controllerDisableThis) {
			return;
		}
		
		if (MasterInput.GetMouseButtonDown(1)) {
			OnMouseDown();
		}		
	}
	
	void OnMouseDown() {
		
		if (controllerDisableThis) {
			return;
		}

		if (YesIsTrue == true){
			myLocalizedText.UpdateToken("no");
			YesIsTrue = false;
		}else{		
			myLocalizedText.UpdateToken("yes");
			YesIsTrue = true;
		}
		
		SavePlayerPreference();
		// Reloading from the save makes the shown token match exactly what was stored.
		myLocalizedText.UpdateToken(SaveGame.GetString(m_playerPreferenceString,""));		
	}
	
		public void OnCursorOver(){
			if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
		}
	
		private void OnCursorDown(){
			
			if (YesIsTrue == true){
				myLocalizedText.UpdateToken("no");
				YesIsTrue = false;
			}else{		
				myLocalizedText.UpdateToken("yes");
				YesIsTrue = true;
			}
			
			SavePlayerPreference();
			myLocalizedText.UpdateToken(SaveGame.GetString(m_playerPreferenceString,""));
			
		}

	public void SavePlayerPreference(){
        SaveGame.DeleteKey(m_playerPreferenceString);
        SaveGame.SetString(m_playerPreferenceString, myLocalizedText.m_tokenId, false);
	}
	
	public string GetPreferenceValue(){
		return myLocalizedText.m_tokenId;
	}
}
