/*
 * Scrolls the credits opened from the menu the same way as the end-of-game credits. When Credits
 * passes the height, it fades to fadeTo and loads Menu. The credits achievement is granted only if
 * fast mode was never switched on.
 */
using UnityEngine;

public class UI_CreditsFromMenu : MonoBehaviour 
{
	public float normalVelocity = 10.0f;
	public float fastVelocity = 100.0f;
	public float waitBeforeScroll = 4.0f;
	
	private float timer = 0;
	GameObject mobileBG;
	
	public Color fadeTo = new Color(1, 1, 1, 1);
	public GameObject Credits;

	public float fadeOutDuration;
	private UI_Fader m_fader;
	private bool changeScene;
	private bool Scroll;
	private bool keyPressed;
	private bool keyEverPressed;
	
	void Start()
	{
		mobileBG = GameObject.Find("BACKGROUND MOBILE");
		mobileBG.SetActive(true);
		Screen.showCursor = false;
		
		m_fader = gameObject.GetComponent<UI_Fader>();
		
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
	}
	
	void Update()
	{		
		timer+=Time.deltaTime;
		
		if(timer > waitBeforeScroll && timer < waitBeforeScroll + 1)
		{
			Scroll = true;
		}
		
		if(Scroll)
		{
			Credits.transform.position += new Vector3(0, normalVelocity*Time.deltaTime, 0);
			
			if(MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1"))
			{
				keyPressed = !keyPressed;
			}
			
			if(keyPressed)
			{
				Credits.transform.position += new Vector3(0, fastVelocity*Time.deltaTime, 0);
			}
		}
		
		if(keyPressed)
		{
			// This latches once fast mode has been on in any frame, even if it was toggled off
			// again, and it blocks the achievement.
			keyEverPressed = true;
		}
		
		if(Credits.transform.position.y > 1125)
		{
			Scroll = false;
			m_fader.StartFade(fadeTo, fadeOutDuration);
			changeScene = true;
			
			Grid.m_fadeDuration = fadeOutDuration;
			Grid.m_fadeOutTheMusic = true;
			
			// On the first frame past the height, StartFade has just set isFading, so the load
			// waits for a later frame after the fader's Update clears it. Later StartFade calls
			// with the same color return early and do not restart the fade.
			if(!m_fader.isFading && changeScene)
			{
				if(!keyEverPressed)
				{
					Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_CRE);
				}
				
				Application.LoadLevel ("Menu");
			}
		}
	}
}
