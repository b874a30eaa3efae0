/*
 * Lets the player pick a language once. Awake skips straight to the next scene when a saved
 * "Language" string exists. In Update, a click on an entry disables the other entries' colliders
 * and fades out. When the fade ends, it saves the choice, applies it through LevelData and loads
 * LevelData.QueuedLevel, or the next scene if nothing is queued.
 */
using UnityEngine;

public class UI_Language_Menu : MonoBehaviour
{
	[System.Serializable]
	public class LanguageTuple
	{
		public string m_languageName;
		public Transform m_languageTransform;
	}

	public LanguageTuple[] m_languageGroup;

	void Awake()
	{
		// if there's a save file, skip this menu.
		if(SaveGame.GetString ("Language", string.Empty) != string.Empty)
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}

	void Start()
	{
		// set post effects to whatever is set as well, since this can get hit by other scenes.
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
	}

	void FadeOut() {
		GetComponent<UI_Fader>().StartFade(new Color(0, 0, 0), 1.0f);
	}

	void Update()
	{
		foreach(LanguageTuple tuple in m_languageGroup)
		{
			if(tuple.m_languageTransform.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{
				foreach(LanguageTuple other in m_languageGroup)
				{
					if(other.m_languageTransform != tuple.m_languageTransform)
					{
						other.m_languageTransform.collider.enabled = false;
						FadeOut();
					}
				}

				// MouseIsClick is never cleared, so this block repeats each frame until the fade
				// ends. QueuedLevel is reset to -1 after use, and any negative value means no
				// queued level.
				if(!GetComponent<UI_Fader>().isFading)
				{
					SaveGame.DeleteKey("Language");
					SaveGame.SetString("Language", tuple.m_languageName);
					SaveGame.Save ();

					print (tuple.m_languageName + " SELECTED");
					LevelData.SetLanguage(tuple.m_languageName);
					if (LevelData.QueuedLevel >= 0)
					{
						Application.LoadLevel(LevelData.QueuedLevel);
						LevelData.QueuedLevel = -1;
					}
					else
					{
						Application.LoadLevel(Application.loadedLevel + 1);
					}
				}
			}
		}
	}
}
