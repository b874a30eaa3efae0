/*
 * Keeps a fixed aspect ratio on an orthographic camera by enlarging its size and covering the
 * extra area with two coloured bars drawn as GUITextures. Start caches the screen size and the
 * original orthographic size, computes the new size, creates the bars and sizes them. Update
 * repeats the resize whenever the resolution changes.
 */
using UnityEngine;

public class CameraScreen : MonoBehaviour
{
	// aspect ratios predefined values
	public enum AspectRatio { AR_16_9 /* wide screen */, AR_4_3 /* old screen tv */ }
	
	// camera used for calculations. if null, main is used
	public Camera m_camera = null;
	// defines which aspect ratio to use, size is calculated based on current size and aspect ratio wanted
	public AspectRatio m_originalAspectRatio;
	// bar color, black by default
	public Color m_color = Color.black;
	
	// cached original ortho size
	private float m_originalOrthographicSize;
	// gui textures used to draw bars
	private GUITexture m_topTexture;
	private GUITexture m_bottomTexture;
	// cache of pixel per world unit value
	private float m_pixelPerWorldUnit;
	// resolution cache
	private int m_resolutionCacheWidth;
	private int m_resolutionCacheHeight;
	// orthographic cached size
	private float m_orthographicSizeCache;

	void Start()
	{	
		//copied the display resolution at startup
		m_resolutionCacheWidth = Screen.width;
		m_resolutionCacheHeight = Screen.height;	
		
		if ( !m_camera )
		{
			// use main camera.
			m_camera = Camera.main;
		}

		// see how much a world unit is to an on-screen pixel
		m_pixelPerWorldUnit = m_camera.WorldToScreenPoint(Vector3.one).x - m_camera.WorldToScreenPoint(Vector3.zero).x;
		
		// cache this before it is changed and calculate the new size
		m_originalOrthographicSize = m_camera.orthographicSize;
		
		// The original size must be cached before this call overwrites it, and the bars must exist
		// before Refresh writes to them.
		SetNewOrthographicSize();
		CreateBars();
		Refresh();
	}
	
	void SetNewOrthographicSize()
	{
		// check which aspect ratio to use
		float ratio = GetAspectRatio(m_originalAspectRatio); 
		
		// multiply the existing orthographic size by the aspect ration
		float orthographicSize = m_originalOrthographicSize * ratio;

		// save result;
		m_orthographicSizeCache = orthographicSize * Screen.height / Screen.width;
		
		// assign to camera
		m_camera.orthographicSize = m_orthographicSizeCache;
	}
	
	void CreateBars()
	{
		// let us create a new Father and Daughter ;)
		GameObject parent = new GameObject("ScreenAR");
		
		// top bar
		GameObject daughter = new GameObject("BarTop");
		
		// daughter adopt!
		daughter.transform.parent = parent.transform;
		
		daughter.transform.position = Vector3.zero;
		// Zero scale leaves pixelInset alone to set the bar's size in screen pixels.
		daughter.transform.localScale = Vector3.zero;
		
		m_topTexture = daughter.AddComponent<GUITexture>();
		
		//we will rely on the pixel inset tricks!
		m_topTexture.texture = new Texture2D(1,1);
		
		// repeat above ^^ 
		
		// bottom bar
		daughter = new GameObject("BarBottom");
		daughter.transform.parent = parent.transform;
		
		daughter.transform.position = Vector3.zero;
		daughter.transform.localScale = Vector3.zero;
			
		m_bottomTexture = daughter.AddComponent<GUITexture>();
		
		m_bottomTexture.texture = new Texture2D(1,1);
	}
	
	public void Refresh()
	{
		// update on screen ratio
		m_pixelPerWorldUnit = m_camera.WorldToScreenPoint(Vector3.one).x - m_camera.WorldToScreenPoint(Vector3.zero).x;
		
		// magic line, to calculate the new size, we have to take the delta between the saved ortho size and the actual applied size, not just calculate it.
		// failure to do this, will result in a wrong ortho size after changing to a different aspect ratio
		float value = m_pixelPerWorldUnit * (m_camera.orthographicSize - m_originalOrthographicSize);
		
		// few sanity checks
		value = value > 0.0f ? value : 0.0f;
		
		// assign pixel values
		m_topTexture.pixelInset = new Rect(0, Screen.height, Screen.width, -value );
		m_topTexture.color = m_color;
		
		m_bottomTexture.pixelInset = new Rect(0, 0, Screen.width, value);
		m_bottomTexture.color = m_color;
	}
	// check for resolution changes and resize properly
	void Update()
	{
		// if resolution does not match
		if ( Screen.width != m_resolutionCacheWidth || Screen.height != m_resolutionCacheHeight )
		{
			Debug.Log("Detected resolution change from " + m_resolutionCacheWidth + " X " + m_resolutionCacheHeight + 
			 " to " + Screen.width + " X " + Screen.height);
			m_resolutionCacheWidth = Screen.width;
			m_resolutionCacheHeight = Screen.height;
			
			// update size values
			SetNewOrthographicSize();
			Refresh();
		}
	}
	float GetAspectRatio( AspectRatio ar )
	{
		float value = 0.0f;
		switch(ar)
		{
		case AspectRatio.AR_16_9:
			value = 1.7777f;
			break;
		case AspectRatio.AR_4_3:
			value = 1.3333f;
			break;
		// Only reached for values outside the enum; a ratio of 1 leaves only the height-to-width
		// scaling.
		default: // by default will result in original
			value = 1.0f;
			break;
		}
		return value;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
	}
}
