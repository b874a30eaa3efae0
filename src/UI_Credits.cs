/*
 * Runs the end-of-game credits. After a delay, Update scrolls Credits upward, and input toggles a
 * faster speed. Once Credits passes a set height, Update plays a sound, shows the message box and
 * starts EndCredits. EndCredits fades in ThankYou, fades the screen through the UI_Fader on the
 * same object, and loads Menu when that fade ends.
 */
using UnityEngine;
using System.Collections;

public class UI_Credits : MonoBehaviour 
{
	public float normalVelocity = 10.0f;
	public float fastVelocity = 100.0f;
	public float waitBeforeScroll = 4.0f;
	
	private float timer = 0;
	GameObject mobileBG;
	
	public Color fadeTo = new Color(1, 1, 1, 1);
	public GameObject Credits;
	public GameObject ThankYou;
	public GameObject MessageBox;

	private bool playedUnlock = false;

	public float fadeOutDuration;
	private UI_Fader m_fader;
	private bool changeScene;
	private bool Scroll;
	private bool keyPressed;

	void Start()
	{
		mobileBG = GameObject.Find("BACKGROUND MOBILE");
		mobileBG.SetActive(true);
		Screen.showCursor = false;
		
		m_fader = gameObject.GetComponent<UI_Fader>();
		
		ThankYou.renderer.material.color = new Color(0,0,0,0);
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
	}
	
	void Update()
	{		
		timer+=Time.deltaTime;
		
		// Scroll only switches on inside a one-second window. With waitBeforeScroll 4, any frame
		// with timer between 4 and 5 starts it. When the end clears it, the timer is past the
		// window, so scrolling never resumes.
		if(timer > waitBeforeScroll && timer < waitBeforeScroll + 1)
		{
			Scroll = true;
		}
		
		if(Scroll)
		{
			Credits.transform.position += new Vector3(0, normalVelocity*Time.deltaTime, 0);
			
			if(MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1"))
			{
				// Each press flips fast mode, so a second press returns to normal speed. While
				// fast mode is on, both offsets apply: 110 units per second with the defaults.
				keyPressed = !keyPressed;
			}
			
			if(keyPressed)
			{
				Credits.transform.position += new Vector3(0, fastVelocity*Time.deltaTime, 0);
			}
		}
		
		if(Credits.transform.position.y > 1125)
		{
			// This block runs on every frame past the height, so playedUnlock limits the sound and
			// the coroutine to one start.
			if(!playedUnlock)
			{	
				Grid.SFX.PlaySFX("WorldTree_UnlockText3", null, false, null, 1f);
				playedUnlock = true;
				StartCoroutine(EndCredits());
			}
			
			MessageBox.GetComponent<Animator>().SetBool("ShowMessage", true);
			
			Scroll = false;
		}
	}
	
	IEnumerator EndCredits()
	{
		yield return new WaitForSeconds(5f);
		
		while(ThankYou.renderer.material.color.a < 1)
		{
			// Alpha rises by 0.25 per second, so from the 0 set in Start the fade-in takes about
			// four seconds.
			ThankYou.renderer.material.color = new Color(ThankYou.renderer.material.color.r,ThankYou.renderer.material.color.g,ThankYou.renderer.material.color.b,ThankYou.renderer.material.color.a+0.25f*Time.deltaTime);
			yield return null;
		}
		// faded in: a while later fade out
		{
			yield return new WaitForSeconds(2f);
			m_fader.StartFade(fadeTo, fadeOutDuration);
			changeScene = true;
			
			Grid.m_fadeDuration = fadeOutDuration;
			Grid.m_fadeOutTheMusic = true;
		}
		
		// StartFade has just set isFading, so this loop holds the scene load until the fader's
		// Update clears it.
		while(m_fader.isFading)
			yield return null;
		
		if(!m_fader.isFading && changeScene)
		{
			Application.LoadLevel ("Menu");
		}
	}
}
