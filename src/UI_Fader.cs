/*
 * Draws a full-screen one-pixel texture whose color is lerped from a source to a target over a set
 * duration. It pairs the texture with a collider that is enabled whenever a fade starts. Other
 * scripts call StartFade and poll isFading to learn when a fade is done. Update advances the fade
 * and keeps restarting EnableClicking, which can turn the collider off half a second later. Awake
 * sets the colors, optionally swapped for a fixed pair by fromContinue, and begins the fade-in.
 */
using UnityEngine;
using System.Collections;

public class UI_Fader : MonoBehaviour
{
	
	public bool fadeAtStart = true;
	public Color StartColor = new Color( 0f, 0.0f, 0.0f, 0.0f );
	public Color EndColor = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
	public Color m_CurrentScreenOverlayColor = new Color( 0f, 0f, 0f, 0f );
	public Color m_sourceOverlayColor = new Color( 0f, 0f, 0f, 0f );
	public Color m_TargetScreenOverlayColor = new Color( 0f, 0f, 0f, 0f );
	public Color StartColorBackup= new Color( 0.0f, 0.0f, 0.0f, 0.0f );
	public Color EndColorBackup= new Color( 0.0f, 0.0f, 0.0f, 0.0f );
	
	public float m_seconds = 1.0f;
	public float m_elapsedNormalizedTime = 0f;
	
	public bool isFading = false;
	
	private Texture2D m_FadeTexture;
	private GUITexture m_guiTexture;
	private int m_FadeGUIDepth = 1000;
	public GameObject IBlocker;

	void Awake()
	{  
		CreateInputBlocker();
		
		StartColorBackup = StartColor;
		EndColorBackup = EndColor;
		
		UpdateColors();
		
		// The texture is a single pixel stretched by pixelInset over the screen plus a 10-pixel
		// margin, so SetScreenOverlayColor only has to change one pixel.
		m_FadeTexture = new Texture2D( 1, 1 );
		GameObject guiObj  = new GameObject ( "Fader" );
		Vector3 pos = Vector3.zero;
		pos.z =  m_FadeGUIDepth;
		guiObj.transform.position = pos;
		guiObj.transform.localScale = Vector3.zero;
		m_guiTexture  =  guiObj.AddComponent (typeof (GUITexture)) as GUITexture;
		m_guiTexture.texture = m_FadeTexture;
		m_guiTexture.pixelInset  =  new Rect( -10, -10, Screen.width +10, Screen.height +10 );
		SetScreenOverlayColor( m_CurrentScreenOverlayColor );
		
		m_sourceOverlayColor = StartColor;
		
		if(fadeAtStart)
		{
			SetScreenOverlayColor( StartColor );
			StartFade( EndColor, m_seconds );
		}
	}
	
	public static bool fromContinue = false;
	
	private void CreateInputBlocker()
	{
		IBlocker = new GameObject ("InputBlocker");
		
		IBlocker.AddComponent ("BoxCollider");
		IBlocker.transform.parent = transform;
		BoxCollider bc = IBlocker.collider as BoxCollider;
		bc.size  =  new Vector3 (500, 500, 2);
		IBlocker.transform.position = new Vector3 (0, 0, -30);
		
		IBlocker.collider.enabled = true;
	}
	
	IEnumerator EnableClicking()
	{
		yield return new WaitForSeconds(.5f);
		// a fade that StartFade began since the scene's fade-in blocks until it ends
		if(!isFading || m_TargetScreenOverlayColor == EndColor)
			IBlocker.collider.enabled = false;
	}
	
	void Update()
	{
		// fading...
		if ( m_elapsedNormalizedTime < 1f )
		{
			float tC = Time.deltaTime;
			
			// Progress is a fraction of m_seconds: with m_seconds 2 and a 0.02 s frame, it grows
			// 0.01 per frame, about 100 frames in all. A zero duration makes the step infinite for
			// a positive frame time, and Color.Lerp clamps, so the color lands on the target in
			// one frame.
			float normalizedProgressRateThisFrame = tC / m_seconds; 
			
			m_elapsedNormalizedTime += normalizedProgressRateThisFrame;
			
			m_CurrentScreenOverlayColor =  Color.Lerp( m_sourceOverlayColor, m_TargetScreenOverlayColor, m_elapsedNormalizedTime );
			SetScreenOverlayColor( m_CurrentScreenOverlayColor );
			
			m_guiTexture.pixelInset  =  new Rect( -10, -10, Screen.width +10, Screen.height +10 );
			
			isFading = true;
		}
		else
		{
			isFading = false;
		}
		
		StartCoroutine(EnableClicking());
	}
	
	public void SetScreenOverlayColor( Color newScreenOverlayColor )
	{
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel( 0, 0, m_CurrentScreenOverlayColor );
		m_FadeTexture.Apply();
	}
	
	public void StartFade( Color newScreenOverlayColor, float fadeDuration )
	{
		// A request for the current target returns early, so callers that call this every frame do
		// not restart the fade. Otherwise the fade starts from the current on-screen color, so an
		// interrupted fade continues without a jump.
		if( newScreenOverlayColor == m_TargetScreenOverlayColor ) 
			return;
		
		m_sourceOverlayColor = m_CurrentScreenOverlayColor;
		
		m_TargetScreenOverlayColor = newScreenOverlayColor;
		m_elapsedNormalizedTime = 0f;
		
		m_seconds = fadeDuration;
		isFading = true;
		IBlocker.collider.enabled = true;
		
	}
	
	public void UpdateColors()
	{
		if(fromContinue)
		{
			StartColor = new Color(0.78f, 0.98f, 0.98f, 1);
			EndColor = new Color(0.78f, 0.98f, 0.98f, 0);
			
			// fromContinue is consumed here, so only the next fader to run UpdateColors uses the
			// fixed pair; later ones restore the backups taken in Awake.
			fromContinue = false;
		}
		else
		{		
			StartColor = StartColorBackup;
			EndColor = EndColorBackup;
		}
	}
}
