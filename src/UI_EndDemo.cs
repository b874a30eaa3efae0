/*
 * Shows the end-of-demo screen. Start shows the message box, plays a sound and disables the GoMenu
 * collider. DemoScreen then fades in, with Venture and GoMenu copying its alpha every frame. Once
 * it is opaque, a click on GoMenu fades out through UI_Fader and loads Menu.
 */
using UnityEngine;
using System.Collections;

public class UI_EndDemo : MonoBehaviour 
{
	GameObject mobileBG;
	
	public Color fadeTo = new Color(1, 1, 1, 1);
	public GameObject MessageBox;
	public GameObject DemoScreen;
	public GameObject Venture;
	public GameObject GoMenu;

	public float fadeOutDuration;
	private UI_Fader m_fader;
	private bool changeScene;
	
	void Start()
	{
		mobileBG = GameObject.Find("BACKGROUND MOBILE");
		mobileBG.SetActive(true);
		
		m_fader = gameObject.GetComponent<UI_Fader>();
		
		DemoScreen.renderer.material.color = new Color(1,1,1,0);
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
		
		MessageBox.GetComponent<Animator>().SetBool("ShowMessage", true);
		Grid.SFX.PlaySFX("WorldTree_UnlockText3", null, false, null, 1f);
		
		GoMenu.collider.enabled = false;
	}
	
	void Update()
	{
		GoMenu.renderer.material.color = new Color(GoMenu.renderer.material.color.r,GoMenu.renderer.material.color.g,GoMenu.renderer.material.color.b,DemoScreen.renderer.material.color.a);
		Venture.renderer.material.color = new Color(Venture.renderer.material.color.r,Venture.renderer.material.color.g,Venture.renderer.material.color.b,DemoScreen.renderer.material.color.a);
		// EndDemo has no loop and does one step per run, so a coroutine is started each frame and
		// each one performs its step five seconds later. This delayed stream raises the alpha and
		// polls the click.
		StartCoroutine(EndDemo());
	}
	
	IEnumerator EndDemo()
	{
		yield return new WaitForSeconds(5f);
		
		if(DemoScreen.renderer.material.color.a < 1)
		{
			// Each step adds that frame's deltaTime, and steps arrive about once per frame, so the
			// screen goes from 0 to opaque in about one second.
			DemoScreen.renderer.material.color = new Color(DemoScreen.renderer.material.color.r,DemoScreen.renderer.material.color.g,DemoScreen.renderer.material.color.b,DemoScreen.renderer.material.color.a+1f*Time.deltaTime);
		}
		else
		{
			GoMenu.collider.enabled = true;
			
		    if(GoMenu.GetComponent<UI_Text_Highlight>().MouseIsClick)
			{
				m_fader.StartFade(fadeTo, fadeOutDuration);
				changeScene = true;
			
				Grid.m_fadeDuration = fadeOutDuration;
				Grid.m_fadeOutTheMusic = true;
			
				// Clearing the flag consumes the click, so later steps do not call StartFade
				// again.
				GoMenu.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}
		
		if(!m_fader.isFading && changeScene)
		{
			Application.LoadLevel ("Menu");
		}
	}
}
