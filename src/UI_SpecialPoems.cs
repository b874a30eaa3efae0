/*
 * Plays up to three text panels in sequence, with optional images that fade, drift or emit
 * particles alongside them. Fade1 runs every frame. Once its text has fully faded out, it calls
 * Fade2 each frame, which calls Fade3 the same way, so the later stages run nested inside the
 * earlier ones. Each text fades in, holds until timeDuration elapses or a button is pressed, and
 * then fades out. When the last present text is gone, Finished triggers the shared UI_Fader, and
 * the next scene loads once the fade ends. isIntro switches the image behaviour between two
 * layouts.
 */
using UnityEngine;

public class UI_SpecialPoems : MonoBehaviour {
    public Color fadeTo = new Color(1f, 1f, 1f, 1f);
    public float timeDuration = 10f;
    public float fadeOutDuration;
    /// <summary>
    /// Shared across all stages. Each stage resets it to 0 when its text first reaches full
    /// fade-in, so timeDuration counts from that moment.
    /// </summary>
    public float timer = 0f;
    private GameObject mobileBG;

    private UI_Fader m_fader;
    private bool m_keyWasPressed;

    public GameObject Text1;
    public GameObject Text2;
    public GameObject Text3;

    public bool isIntro;
    public GameObject Image1;
    public GameObject Image2;
    public GameObject Image3;
    public GameObject Image4;
    public GameObject Image5;

    /// <summary>
    /// fadeIn flags mark that a stage's hold timer has been started. fadeOut flags, once set, are
    /// never cleared, so each text fades out exactly once.
    /// </summary>
    private bool fadeIn1;
    private bool fadeIn2;
    private bool fadeIn3;
    private bool fadeOut1;
    private bool fadeOut2;
    private bool fadeOut3;

    private bool Finished;

	// Use this for initialization
	void Start () {
		// GameObject.Find requires an active object named BACKGROUND MOBILE in the scene, because
		// it is dereferenced on the next lines.
		mobileBG = GameObject.Find("BACKGROUND MOBILE");
		if(isIntro == false){
			Grid.SFX.StopSFX("Flap_loop");
		}
		mobileBG.SetActive(true);
		
		Screen.showCursor = false;
        this.m_keyWasPressed = false;
        
        this.m_fader = this.gameObject.GetComponent<UI_Fader>();
        
		// Texts start fully transparent black. Later fades change only alpha, so they appear in
		// black. Text1 is required, while Text2 and Text3 are optional.
		Text1.renderer.material.color = new Color(0,0,0,0);
        if (Text2 != null) {
			Text2.renderer.material.color = new Color(0,0,0,0);
        }
		if (Text3 != null) {
			Text3.renderer.material.color = new Color(0,0,0,0);
		}

		// Applies the bloom, colour and paint effect settings from LevelData.
		MuninApplication.SwitchBloomFX(LevelData.GetBloomFX(true));
		MuninApplication.SwitchColorFX(LevelData.GetColorFX(true));
		MuninApplication.SwitchPaintFX(LevelData.GetPaintFX(true));
	}
	
	void Fade1 () {
		if(isIntro == false){
			if(Image1 != null){
				// Outside the intro, Image1 rises to alpha 0.25 at 0.1 per second, which takes 2.5
				// seconds. It fades back out once Text1 starts fading.
				if(Image1.renderer.material.color.a < 0.25f && fadeOut1 == false){
					Image1.renderer.material.color = new Color(Image1.renderer.material.color.r,
					                                           Image1.renderer.material.color.g,
					                                           Image1.renderer.material.color.b, 
					                                           Image1.renderer.material.color.a + 0.1f * Time.deltaTime);
				}
				if(Image1.renderer.material.color.a > 0 && fadeOut1){
					Image1.renderer.material.color = new Color(Image1.renderer.material.color.r,
					                                           Image1.renderer.material.color.g,
					                                           Image1.renderer.material.color.b, 
					                                           Image1.renderer.material.color.a - 0.1f * Time.deltaTime);
				}
			}
		}else{
			if(Image1 != null){
				// In the intro, Image1 and Image2 drift right at 60 units per second with a
				// randomised upward speed, and fade only after Text1 begins fading out.
				Image1.transform.position += new Vector3(60 * Time.deltaTime,Random.Range(65,45) * Time.deltaTime,0);
				if(Image1.renderer.material.color.a > 0 && fadeOut1){
					Image1.renderer.material.color = new Color(Image1.renderer.material.color.r,
					                                           Image1.renderer.material.color.g,
					                                           Image1.renderer.material.color.b, 
					                                           Image1.renderer.material.color.a - 0.1f * Time.deltaTime);
				}
			}
			if(Image2 != null){
				Image2.transform.position += new Vector3(60 * Time.deltaTime,Random.Range(25,15) * Time.deltaTime,0);
				if(Image2.renderer.material.color.a > 0 && fadeOut1){
					Image2.renderer.material.color = new Color(Image2.renderer.material.color.r,
					                                           Image2.renderer.material.color.g,
					                                           Image2.renderer.material.color.b, 
					                                           Image2.renderer.material.color.a - 0.1f * Time.deltaTime);
				}
			}
		}
		//1
		if(Text1.renderer.material.color.a < 0.75f && fadeOut1 == false){
			// Alpha rises 0.5 per second, so reaching 0.75 takes 1.5 seconds. A press during this
			// rise skips straight to fade-out from the current alpha.
			Text1.renderer.material.color = new Color(Text1.renderer.material.color.r,
			                                          Text1.renderer.material.color.g,
			                                          Text1.renderer.material.color.b, 
			                                          Text1.renderer.material.color.a + 0.5f * Time.deltaTime);
			if (MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || 
			    MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1"))
			{
				fadeOut1 = true;
				m_keyWasPressed = true;				
			}
		}else{
			// Runs once alpha reaches 0.75 or fade-out has begun. The first pass restarts the
			// timer, and the text holds until timeDuration seconds pass or a button is pressed.
			if(fadeIn1 == false){
				timer = 0;
				fadeIn1 = true;
			}
			if(timer >= timeDuration ||
			   MasterInput.GetButtonDown("Escape") || 
			   MasterInput.GetButtonDown("Jump") || 
			   MasterInput.GetKeyDown("return") || 
			   MasterInput.GetMouseButtonDown(0) || 
			   MasterInput.GetButtonDown("Mouse1"))
			{
				fadeOut1 = true;
				m_keyWasPressed = true;
			}
		}
		// Fade-out also runs at 0.5 per second. After alpha reaches 0, the next stage runs every
		// frame, or Finished is set when there is no Text2.
		if(Text1.renderer.material.color.a > 0 && fadeOut1){
			Text1.renderer.material.color = new Color(Text1.renderer.material.color.r,
			                                          Text1.renderer.material.color.g,
			                                          Text1.renderer.material.color.b, 
			                                          Text1.renderer.material.color.a - 0.5f * Time.deltaTime);
		}else{
			if(Text1.renderer.material.color.a <= 0){
				if(Text2 != null){
					Fade2();
				}else{
					Finished = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Stage two mirrors Fade1 with Text2. It is called every frame once Text1 is transparent.
	/// </summary>
	void Fade2 () {
		//2
		if(isIntro == false){
			if(Image2 != null){
				// Outside the intro, Image2 fades only up to alpha 0.15.
				if(Image2.renderer.material.color.a < 0.15f && fadeOut2 == false){
					Image2.renderer.material.color = new Color(Image2.renderer.material.color.r,
					                                           Image2.renderer.material.color.g,
					                                           Image2.renderer.material.color.b, 
					                                           Image2.renderer.material.color.a + 0.1f * Time.deltaTime);
				}
				if(Image2.renderer.material.color.a > 0 && fadeOut2){
					Image2.renderer.material.color = new Color(Image2.renderer.material.color.r,
					                                           Image2.renderer.material.color.g,
					                                           Image2.renderer.material.color.b, 
					                                           Image2.renderer.material.color.a - 0.1f * Time.deltaTime);
				}
			}
		}else{
			if(Image3 != null){
				// In the intro, Image3 fades in regardless of fade-out state but fades out twice
				// as fast, at 0.2 per second. So once Text2 starts fading, its alpha falls.
				if(Image3.renderer.material.color.a < 0.15f){
					Image3.renderer.material.color = new Color(Image3.renderer.material.color.r,
					                                           Image3.renderer.material.color.g,
					                                           Image3.renderer.material.color.b, 
					                                           Image3.renderer.material.color.a + 0.1f * Time.deltaTime);
				}
				if(Image3.renderer.material.color.a > 0 && fadeOut2){
					Image3.renderer.material.color = new Color(Image3.renderer.material.color.r,
					                                           Image3.renderer.material.color.g,
					                                           Image3.renderer.material.color.b, 
					                                           Image3.renderer.material.color.a - 0.2f * Time.deltaTime);
				}
			}
			if(Image4 != null){
				// Emission is switched on each frame and then off again in the same frame once
				// Text2 is fading out, which keeps it off from then on.
				Image4.GetComponent<ParticleEmitter>().emit = true;
			}
			if(Image4 != null && fadeOut2){
				Image4.GetComponent<ParticleEmitter>().emit = false;
			}
		}
		if(Text2.renderer.material.color.a < 0.75f && fadeOut2 == false){
			Text2.renderer.material.color = new Color(Text2.renderer.material.color.r,
			                                          Text2.renderer.material.color.g,
			                                          Text2.renderer.material.color.b, 
			                                          Text2.renderer.material.color.a + 0.5f * Time.deltaTime);
			if (MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || 
			    MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1"))
			{
				fadeOut2 = true;
				m_keyWasPressed = true;				
			}
		}else{
			if(fadeIn2 == false){
				timer = 0;
				fadeIn2 = true;
			}
			if(timer >= timeDuration ||
			   MasterInput.GetButtonDown("Escape") || 
			   MasterInput.GetButtonDown("Jump") || 
			   MasterInput.GetKeyDown("return") || 
			   MasterInput.GetMouseButtonDown(0) || 
			   MasterInput.GetButtonDown("Mouse1"))
			{
				fadeOut2 = true;
				m_keyWasPressed = true;
			}
		}
		if(Text2.renderer.material.color.a > 0 && fadeOut2){
			Text2.renderer.material.color = new Color(Text2.renderer.material.color.r,
			                                          Text2.renderer.material.color.g,
			                                          Text2.renderer.material.color.b, 
			                                          Text2.renderer.material.color.a - 0.5f * Time.deltaTime);
		}else{
			// Text3 is optional. Without it, the sequence ends here.
			if(Text2.renderer.material.color.a <= 0){
				if(Text3 != null){
					Fade3();
				}else{
					Finished = true;
				}
			}
		}
	}

	void Fade3 () {
		// Outside the intro, 10.5 seconds after Text3 has fully faded in, Image3 and Image4 slide
		// toward X ±43 at 75 units per second while fading in to alpha 0.75. Image3 and Image4 are
		// used here before their null checks.
		if(isIntro == false && timer >= 10.5f && fadeIn3 == true){
			if(Image3.transform.position.x < -43){
				Image3.transform.position += new Vector3(75 * Time.deltaTime,0,0);
			}
			if(Image4.transform.position.x > 43){
				Image4.transform.position -= new Vector3(75 * Time.deltaTime,0,0);
			}
			if(Image3 != null){
				if(Image3.renderer.material.color.a < 0.75f){
					Image3.renderer.material.color = new Color(Image3.renderer.material.color.r,
					                                           Image3.renderer.material.color.g,
					                                           Image3.renderer.material.color.b, 
					                                           Image3.renderer.material.color.a + 0.1f * Time.deltaTime);
				}
			}
			if(Image4 != null){
				if(Image4.renderer.material.color.a < 0.75f){
					Image4.renderer.material.color = new Color(Image4.renderer.material.color.r,
					                                           Image4.renderer.material.color.g,
					                                           Image4.renderer.material.color.b, 
					                                           Image4.renderer.material.color.a + 0.1f * Time.deltaTime);
				}
			}
		}
		//3
		if(Text3.renderer.material.color.a < 0.75f && fadeOut3 == false){
			Text3.renderer.material.color = new Color(Text3.renderer.material.color.r,
			                                          Text3.renderer.material.color.g,
			                                          Text3.renderer.material.color.b, 
			                                          Text3.renderer.material.color.a + 0.5f * Time.deltaTime);
			if (MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || 
			    MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1"))
			{
				fadeOut3 = true;
				m_keyWasPressed = true;				
			}
		}else{
			if(fadeIn3 == false){
				timer = 0;
				fadeIn3 = true;
			}
			if(timer >= timeDuration ||
			   MasterInput.GetButtonDown("Escape") || 
			   MasterInput.GetButtonDown("Jump") || 
			   MasterInput.GetKeyDown("return") || 
			   MasterInput.GetMouseButtonDown(0) || 
			   MasterInput.GetButtonDown("Mouse1"))
			{
				fadeOut3 = true;
				m_keyWasPressed = true;
			}
		}
		if(Text3.renderer.material.color.a > 0 && fadeOut3){
			Text3.renderer.material.color = new Color(Text3.renderer.material.color.r,
			                                          Text3.renderer.material.color.g,
			                                          Text3.renderer.material.color.b, 
			                                          Text3.renderer.material.color.a - 0.5f * Time.deltaTime);
		}else{
			// Text3 is the last stage, so it always sets Finished once it is transparent.
			if(Text3.renderer.material.color.a <= 0){
				Finished = true;
			}
		}
	}
	
	/// <summary>
	/// The timer advances before Fade1, so the hold check inside the stages sees this frame's time.
	/// </summary>
	void Update () {
		// get mouse/key input
		timer += Time.deltaTime;
		
		// Fade1 runs before the click check below. A press that triggers a fade-out sets
		// m_keyWasPressed in time to play a click sound in the same frame.
		Fade1();
        if (MasterInput.GetButtonDown("Escape") || MasterInput.GetButtonDown("Jump") || 
            MasterInput.GetKeyDown("return") || MasterInput.GetMouseButtonDown(0) || MasterInput.GetButtonDown("Mouse1"))
        {
			// A random click sound plays only when a stage has flagged a trigger. The flag is then
			// cleared, so one trigger yields at most one sound.
			if(m_keyWasPressed == true){
	            string[] clickSounds = { "PoemScreens_Click1", "PoemScreens_Click2"};
	            Grid.SFX.PlaySFXRandom(clickSounds, null, false, null, 1f);
	            m_keyWasPressed = false;
			}
        }

        if (Finished == true)
        {
            //start fade out
            m_fader.StartFade (this.fadeTo, this.fadeOutDuration);
        }

        if (!m_fader.isFading && Finished == true)
        {
			// The next scene in the build order loads only after the fade has finished.
			Application.LoadLevel(Application.loadedLevel + 1);
        }
	}
}
