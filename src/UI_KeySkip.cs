using UnityEngine;

public class UI_KeySkip : MonoBehaviour {
	
	private LevelData Level_Data;
	public bool KeyPressed;

	private LevelData m_levelData;

	public Color fadeTo = new Color(0f, 0f, 0f);
	public float fadeOutDuration = 1f;//How fast you want the fade how long til the fade is done.
	
	//USES THIS UI_FADER WHEN ON SCENE FADES OUT!
	
	void Start () {
		// refresh things anyways, to be safe.
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));

		m_levelData = gameObject.AddComponent<LevelData>();
		m_levelData.asyncLoad = true;
	}
	
	void Update () {
		if (MasterInput.anyKeyDown && !KeyPressed)
		{
			GetComponent<UI_Fader>().StartFade(fadeTo, fadeOutDuration);
			Grid.m_fadeDuration = fadeOutDuration;
			Grid.m_fadeOutTheMusic = true;
			KeyPressed = true;

			// play an audio effect as we start leaving, to make the short pause feel less jarring from an audio perspective.
			string[] fxNames = { "PoemScreens_Click1", "PoemScreens_Click2" };
			Grid.SFX.PlaySFXRandom(fxNames);
		}

		if (KeyPressed && !GetComponent<UI_Fader>().isFading && m_levelData.IsLoaded())
		{
			m_levelData.ActivateLevel();
		}
	}
}
