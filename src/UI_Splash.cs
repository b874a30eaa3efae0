/*
 * Plays a splash sequence of up to four timed fades and then leaves the scene. Update advances one
 * shared timer each frame and calls Fade1. Once its image is fully transparent, Fade1 calls Fade2
 * in the same frame, and so on down the chain, so every later stage is reached each frame through
 * the earlier ones. Each stage raises an alpha, resets the shared timer once, holds until the
 * timer passes its limit, then lowers the alpha to zero. When the chain sets Finished, the next
 * scene in build order loads; a skip input instead starts a UI_Fader fade and loads the poem intro
 * scene once that fade stops.
 */
using UnityEngine;

public class UI_Splash : MonoBehaviour {

	/// <summary>
	/// Colour the fader goes to when the splash is skipped.
	/// </summary>
	public Color                    fadeTo = new Color(1, 1, 1, 1);
	/// <summary>
	/// Seconds of the skip fade; the music fade is given twice this.
	/// </summary>
	public float                    fadeOutDuration;

	/// <summary>
	/// Seconds each stage holds before fading out; the last stage holds two seconds longer.
	/// </summary>
	public float                    timeDuration = 10;
	/// <summary>
	/// Shared by all stages: each stage resets it once, when its fade-in ends, so it measures that
	/// stage's hold.
	/// </summary>
	public float                    timer;

	private GameObject mobileBG;

	private UI_Fader                m_fader;
	private bool                    m_keyWasPressed;

	public GameObject Presents;
	public GameObject Image1;
	public GameObject Image2;
	public GameObject Image3;

	/// <summary>
	/// fadeInN is set once stage N ends its fade-in, so the timer is reset only on that first
	/// frame.
	/// </summary>
	bool fadeIn1;
	bool fadeIn2;
	bool fadeIn3;
	bool fadeIn4;

	/// <summary>
	/// fadeOutN latches once the hold has run out; after that the stage only fades down.
	/// </summary>
	bool fadeOut1;
	bool fadeOut2;
	bool fadeOut3;
	bool fadeOut4;

	bool Finished;

	private void Awake() {
		
		mobileBG = GameObject.Find("BACKGROUND MOBILE");
		
		mobileBG.SetActive(true);

		// setup post process effects
		MuninApplication.SwitchBloomFX( LevelData.GetBloomFX( true ) );
		MuninApplication.SwitchColorFX( LevelData.GetColorFX( true ) );
		MuninApplication.SwitchPaintFX( LevelData.GetPaintFX( true ) );
		
		Screen.showCursor = false;

		m_keyWasPressed = false;
		m_fader = gameObject.GetComponent<UI_Fader>();


		// All four start fully transparent, so Fade1 starts from zero; Presents also gets a dark
		// tint.
		if(Presents != null)Presents.renderer.material.color = new Color(0.025f,0.05f,0.05f,0.0f);
		if(Image1 != null)Image1.renderer.material.color = new Color(1f,1f,1f,0.0f);
		if(Image2 != null)Image2.renderer.material.color = new Color(1f,1f,1f,0.0f);
		if(Image3 != null)Image3.renderer.material.color = new Color(1f,1f,1f,0.0f);

	}

	void Fade1()
	{
		// At 0.5 alpha per second, going from 0 to 0.9 takes about 1.8 seconds; the last step can
		// leave the alpha slightly above 0.9.
		if (Image1.renderer.material.color.a < .9f &&fadeOut1 == false)
		{
			Image1.renderer.material.color = new Color(Image1.renderer.material.color.r,Image1.renderer.material.color.g,Image1.renderer.material.color.b,(Image1.renderer.material.color.a + .5f* Time.deltaTime));
		}
		else
		{
			if (fadeIn1 == false)
			{
				timer = 0.0f;
				fadeIn1 = true;
			}
			// With the default timeDuration of 10, the fade-out begins ten seconds after the
			// fade-in ended.
			if(timer >= timeDuration)fadeOut1 = true;
		}

		// This check runs in the same call, so the fade-out starts on the very frame the latch is
		// set; the last step can push the alpha a little below zero, which still passes the check
		// below.
		if (Image1.renderer.material.color.a > 0.0f && fadeOut1 == true)
		{
			Image1.renderer.material.color = new Color(Image1.renderer.material.color.r,Image1.renderer.material.color.g,Image1.renderer.material.color.b,(Image1.renderer.material.color.a - .5f* Time.deltaTime));
		}
		else
		{

			// Once this stage is transparent, control passes to the next stage on every later
			// frame.
			if(Image1.renderer.material.color.a <= 0.0f)
			{
				if(Image2 != null)Fade2();
				else
				{
					Finished = true;
				}
			}

		}

	}

	void Fade2()
	{
		if (Image2.renderer.material.color.a < .9f &&fadeOut2 == false)
		{
			Image2.renderer.material.color = new Color(Image2.renderer.material.color.r,Image2.renderer.material.color.g,Image2.renderer.material.color.b,(Image2.renderer.material.color.a + .5f* Time.deltaTime));
		}
		else
		{
			if (fadeIn2 == false)
			{
				timer = 0.0f;
				fadeIn2 = true;
			}

			if(timer >= timeDuration)fadeOut2 = true;
		}
		
		if (Image2.renderer.material.color.a > 0.0f && fadeOut2 == true)
		{
			Image2.renderer.material.color = new Color(Image2.renderer.material.color.r,Image2.renderer.material.color.g,Image2.renderer.material.color.b,(Image2.renderer.material.color.a - .5f* Time.deltaTime));
		}
		else
		{
			if(Image2.renderer.material.color.a <= 0.0f)
			{
				if(Image3 != null)Fade3();
				else
				{
					Finished = true;
				}
			}
		}
		
	}
	
	void Fade3()
	{
		// This stage fades the Presents object, not an image, and only up to 0.75 alpha.
		if (Presents.renderer.material.color.a < .75f &&fadeOut3 == false)
		{
			Presents.renderer.material.color = new Color(Presents.renderer.material.color.r,Presents.renderer.material.color.g,Presents.renderer.material.color.b,(Presents.renderer.material.color.a + .5f* Time.deltaTime));
		}
		else
		{
			if (fadeIn3 == false)
			{
				timer = 0.0f;
				fadeIn3 = true;
			}
			if(timer >= timeDuration)fadeOut3 = true;
		}
		
		if (Presents.renderer.material.color.a > 0.0f && fadeOut3 == true)
		{
			Presents.renderer.material.color = new Color(Presents.renderer.material.color.r,Presents.renderer.material.color.g,Presents.renderer.material.color.b,(Presents.renderer.material.color.a - .5f* Time.deltaTime));
		}
		else
		{
			if(Presents.renderer.material.color.a <= 0.0f)
			{
				if(Image3 != null)Fade4();
				else
				{
					Finished = true;
				}
			}
		}
		
	}
	
	void Fade4()
	{
		// Slower stage: at 0.25 per second, going from 0 to 0.75 takes three seconds, and the
		// fade-out takes about as long.
		if (Image3.renderer.material.color.a < .75f &&fadeOut4 == false)
		{
			Image3.renderer.material.color = new Color(Image3.renderer.material.color.r,Image3.renderer.material.color.g,Image3.renderer.material.color.b,(Image3.renderer.material.color.a + .25f* Time.deltaTime));
		}
		else
		{
			if (fadeIn4 == false)
			{
				timer = 0.0f;
				fadeIn4 = true;
			}
			
			// With the default timeDuration of 10, this hold lasts twelve seconds.
			if(timer >= timeDuration + 2.0f)fadeOut4 = true;
		}
		
		if (Image3.renderer.material.color.a > 0.0f && fadeOut4 == true)
		{
			Image3.renderer.material.color = new Color(Image3.renderer.material.color.r,Image3.renderer.material.color.g,Image3.renderer.material.color.b,(Image3.renderer.material.color.a - .25f* Time.deltaTime));
		}
		else
		{
			if(Image3.renderer.material.color.a <= 0.0f)
			{
				Finished = true;
			}
		}
		
	}

	private void Update() {
	
		timer += Time.deltaTime;
		Fade1();
		// Any of these inputs plays one of two click sounds at random and marks the splash as
		// skipped; the flag is never cleared, so the skip branch takes precedence over Finished
		// below.
		if(MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1") ) {
			string[] clickSnd = {"PoemScreens_Click1","PoemScreens_Click2"};
			Grid.SFX.PlaySFXRandom( clickSnd, null, false, null, 1.0f );
			m_keyWasPressed = true;
		}

		if( Finished || m_keyWasPressed ) {

			if( m_keyWasPressed ) {
				Grid.m_fadeDuration = fadeOutDuration * 2.0f;
				Grid.m_fadeOutTheMusic = true;
				m_fader.StartFade(fadeTo, fadeOutDuration);
			}
			else
			{
				// Finished without a skip: go straight to the next scene in build order.
				Application.LoadLevel( Application.loadedLevel + 1 );
			}
		}
		
		// Loading waits until the fader reports it is no longer fading, so the fade to fadeTo can
		// be seen first.
		if( !m_fader.isFading && m_keyWasPressed ) {
			Application.LoadLevel( "PoemINTRO" );
		}


	}
}
