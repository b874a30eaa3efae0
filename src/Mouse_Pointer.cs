/*
 * Drives a custom on-screen cursor that follows the mouse or moves in steps from controller
 * buttons, and takes the place of the hidden system cursor. Start caches every hover component of
 * thirteen types, some named tile objects and the two cameras. Update keeps the cursor inside the
 * menu camera's visible area. In controller mode it raycasts forward from the cursor to send
 * OnCursorOver and OnCursorExit, and it flips the cached components' controllerDisableThis flag
 * according to whether the last input was a controller step or a mouse move. FixedUpdate spins the
 * cursor, faster while highlighted.
 */
using UnityEngine;

public class Mouse_Pointer : MonoBehaviour
{
	/// <summary>
	/// Public, but in game it is recomputed on every FixedUpdate from the tile and INK renderers,
	/// so a value set from outside lasts only until then.
	/// </summary>
	public bool highlighted = false;
	/// <summary>
	/// Looked up by name in Start; a tile that is not found stays null and is skipped by the
	/// highlight check.
	/// </summary>
	GameObject Tile_1 = null;
	GameObject Tile_2 = null;
	GameObject Tile_3 = null;
	GameObject Tile_4 = null;									
	GameObject Tile_5 = null;
	GameObject Tile_6 = null;
	/// <summary>
	/// Transform the forward raycast currently rests on; it changes only when a ray hits something
	/// new, so it keeps its value while the ray hits nothing.
	/// </summary>
	public Transform isHit = null;
	/// <summary>
	/// Previous hover target, which receives OnCursorExit; it is replaced on each change of target
	/// and never reset to null.
	/// </summary>
	public Transform wasHit = null;
	
	GameObject INK = null;
	
	public Camera m_menuCamera = null;
	public Camera m_gameCamera = null;
	
	Animator mouseAnimation = null;
	
	/// <summary>
	/// Limits UI_Text_Highlight to one OnCursorExit per change of target, while the other exit
	/// handlers are called on every frame the ray hits.
	/// </summary>
	bool exited = false;
	public float moveSpeed = 50;
	public bool inGame = true;
	
	/// <summary>
	/// Screen size at the last pixel-per-unit measurement; a mismatch with the current size
	/// triggers a new measurement.
	/// </summary>
	private int m_resolutionCacheWidth = 0;
	private int m_resolutionCacheHeight = 0;
	private float m_pixelPerWorldUnit = 0f;
	/// <summary>
	/// Visible area of the menu camera in world units, rebuilt each Update and used to clamp both
	/// controller and mouse positioning.
	/// </summary>
	private Rect m_screenRect = new Rect();
	
	/// <summary>
	/// When false, a mouse move still re-enables the cached components but no longer moves the
	/// cursor.
	/// </summary>
	public bool UpdatePosition = true;
	
	// disable mouse when pressing keyboard input
	private Vector3 m_cachedMousePosition = Vector3.zero;
	
	/// <summary>
	/// Filled once in Start, so instances created later are left out of the enable/disable sweeps.
	/// The hover dispatch in Update uses GetComponent and does not use these arrays.
	/// </summary>
	public UI_Text_Highlight[] UI_Text_Highlight_S = null;				
	public Mouse_Rotation[] Mouse_Rotation_S = null;
	public Mouse_RotationLiquid[] Mouse_RotationLiquid_S = null;
	public UI_Text_Controls[] UI_Text_Controls_S = null;								
	public UI_Text_CountTo10[] UI_Text_CountTo10_S = null;
	public UI_Text_ApplySettings[] UI_Text_ApplySettings_S = null;
	public UI_Text_Languages[] UI_Text_Languages_S = null;
	public UI_Text_RefreshLocalization[] UI_Text_RefreshLocalization_S = null;
	public UI_Text_ScreenResolution[] UI_Text_ScreenResolution_S = null;
	public UI_Text_YesNo[] UI_Text_YesNo_S = null;												
	public UI_World_Highlight[] UI_World_Highlight_S = null;
	public Unlocker[] Unlocker_S = null;
	public UI_Chapter_Menu[] UI_Chapter_Menu_S = null;
	
	private void Start()
	{
		// FindObjectsOfType returns only active objects, so anything inactive at this point is
		// never flagged by the sweeps.
		UI_Text_Highlight_S = FindObjectsOfType(typeof(UI_Text_Highlight)) as UI_Text_Highlight[];
		Mouse_Rotation_S = FindObjectsOfType(typeof(Mouse_Rotation)) as Mouse_Rotation[];
		Mouse_RotationLiquid_S = FindObjectsOfType(typeof(Mouse_RotationLiquid)) as Mouse_RotationLiquid[];
		UI_Text_Controls_S = FindObjectsOfType(typeof(UI_Text_Controls)) as UI_Text_Controls[];		
		UI_Text_CountTo10_S = FindObjectsOfType(typeof(UI_Text_CountTo10)) as UI_Text_CountTo10[];
		UI_Text_ApplySettings_S = FindObjectsOfType(typeof(UI_Text_ApplySettings)) as UI_Text_ApplySettings[];
		UI_Text_Languages_S = FindObjectsOfType(typeof(UI_Text_Languages)) as UI_Text_Languages[];
		UI_Text_RefreshLocalization_S = FindObjectsOfType(typeof(UI_Text_RefreshLocalization)) as UI_Text_RefreshLocalization[];
		UI_Text_ScreenResolution_S = FindObjectsOfType(typeof(UI_Text_ScreenResolution)) as UI_Text_ScreenResolution[];
		UI_Text_YesNo_S = FindObjectsOfType(typeof(UI_Text_YesNo)) as UI_Text_YesNo[];
		UI_World_Highlight_S = FindObjectsOfType(typeof(UI_World_Highlight)) as UI_World_Highlight[];
		Unlocker_S = FindObjectsOfType(typeof(Unlocker)) as Unlocker[];
		UI_Chapter_Menu_S = FindObjectsOfType(typeof(UI_Chapter_Menu)) as UI_Chapter_Menu[];
		
		// The system cursor is hidden because this object is drawn in its place.
		Screen.showCursor = false;
		
		mouseAnimation = GetComponent<Animator>();
		
		Tile_1 = GameObject.Find("Tile_1");
		Tile_2 = GameObject.Find("Tile_2");
		Tile_3 = GameObject.Find("Tile_3");
		Tile_4 = GameObject.Find("Tile_4");
		Tile_5 = GameObject.Find("Tile_5");
		Tile_6 = GameObject.Find("Tile_6");
				
		INK = GameObject.Find("INK");
				
		highlighted = false;
		
		// disable it for tablets
		if (MasterInput.HasTouchCapabilities() || MasterInput.forceTouchCapability)
		{
			// The rest of Start still runs, but Update and FixedUpdate stop while the object is
			// inactive.
			gameObject.SetActive(false);
		}
		
		if (inGame)
		{
			// Overrides the inspector value, so in game each controller step covers 80 times the
			// frame time.
			moveSpeed = 80.0f;
		}

		if (m_gameCamera == null)
		{
			m_gameCamera = Camera.main;
		}
		
		if (m_menuCamera == null)
		{
			// Fallback order for the menu camera is an object tagged UICamera first, then the main
			// camera.
			GameObject UICamera = GameObject.FindGameObjectWithTag("UICamera");
			if (UICamera)
			{
				m_menuCamera = UICamera.GetComponent<Camera>();
			}
			else
			{
				m_menuCamera = Camera.main;
			}
			
		}

	}
	
	private void Update()
	{
		// get screenrect
		if (Screen.width != m_resolutionCacheWidth || Screen.height != m_resolutionCacheHeight)
		{
			m_resolutionCacheWidth = Screen.width;
			m_resolutionCacheHeight = Screen.height;
			// update the pixel / worldunit
			// i know using .x is wrong but it works :( .sqrMagnitude would work as well if that was an option as it creates a infinity text.
			m_pixelPerWorldUnit = (m_menuCamera.WorldToScreenPoint(Vector3.one) - m_menuCamera.WorldToScreenPoint(Vector3.zero)).x;				
		}
		
		// Half the screen size in world units on each side of the camera centre. At 1920x1080 and
		// 100 pixels per unit, x spans camera x ∓ 9.6 and y spans camera y ∓ 5.4. The rectangle is
		// rebuilt every frame so it follows a moving camera.
		m_screenRect.xMin = m_menuCamera.transform.position.x - Screen.width / m_pixelPerWorldUnit / 2.0f;
		m_screenRect.xMax = m_menuCamera.transform.position.x + Screen.width / m_pixelPerWorldUnit / 2.0f;
		m_screenRect.yMin = m_menuCamera.transform.position.y - Screen.height / m_pixelPerWorldUnit / 2.0f;
		m_screenRect.yMax = m_menuCamera.transform.position.y + Screen.height / m_pixelPerWorldUnit / 2.0f;
		
		if (MasterInput.UseController)
		{
			// Keep the mouse inside the screen limits
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, m_screenRect.xMin, m_screenRect.xMax),
				Mathf.Clamp(transform.position.y, m_screenRect.yMin, m_screenRect.yMax), 
				transform.position.z);
			
			// The ray starts at the cursor itself when no unpaused world tree or in-game UI
			// exists, so menus are hit-tested in the menu camera's space.
			Vector3 position = transform.position;
	
			// Raycast from mouse to the under world's map
			if(UI_WorldTree.Exists() && !UI_WorldTree.GetInstance().isPaused || UI_InGame.Exists() && !UI_InGame.GetInstance().isPaused)
			{
				// Carries the cursor from the menu camera's world into the game camera's world
				// through shared screen coordinates, then starts the ray at the game camera's
				// depth.
				Vector3 mousePosition = m_menuCamera.WorldToScreenPoint(transform.position);
				position = m_gameCamera.ScreenToWorldPoint(mousePosition);
				position.z = m_gameCamera.transform.position.z;
			}
			
			// Raycast
			RaycastHit hit;
			// The ray runs along +Z with no length limit. A miss leaves isHit and wasHit unchanged
			// and skips both the over and the exit calls this frame.
			if(Physics.Raycast(position, Vector3.forward, out hit))
			{		
				Debug.DrawLine(position, hit.point);				
		
				// On a new target the old one becomes wasHit and exited resets. For example,
				// moving from A to B sets wasHit=A and isHit=B, and the next move back to A sets
				// wasHit=B.
				if(isHit != hit.transform)
				{
					if(isHit != null)
					{
						wasHit = isHit;
					}
					
					isHit = hit.transform;
					exited = false;
				}
				
				// Mouse over
				if(isHit != null)
				{
					// OnCursorOver is sent on every frame the ray rests on the target, not only on
					// entry, to each matching component type on that transform.
					if(isHit.GetComponent<Mouse_Rotation>() != null)
					{
						isHit.GetComponent<Mouse_Rotation>().OnCursorOver();
					}
					
					if(isHit.GetComponent<Mouse_RotationLiquid>() != null)
					{
						isHit.GetComponent<Mouse_RotationLiquid>().OnCursorOver();
					}
			
					if(isHit.GetComponent<UI_Text_Highlight>() != null)
					{
						isHit.GetComponent<UI_Text_Highlight>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Text_Controls>() != null)					
					{
						isHit.GetComponent<UI_Text_Controls>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Text_CountTo10>() != null)
					{
						isHit.GetComponent<UI_Text_CountTo10>().OnCursorOver();
					}					
					
					if(isHit.GetComponent<UI_Text_ApplySettings>() != null)
					{
						isHit.GetComponent<UI_Text_ApplySettings>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Text_Languages>() != null)
					{
						isHit.GetComponent<UI_Text_Languages>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Text_RefreshLocalization>() != null)
					{
						isHit.GetComponent<UI_Text_RefreshLocalization>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Text_ScreenResolution>() != null)
					{
						isHit.GetComponent<UI_Text_ScreenResolution>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Text_YesNo>() != null)
					{
						isHit.GetComponent<UI_Text_YesNo>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_World_Highlight>() != null)
					{
						isHit.GetComponent<UI_World_Highlight>().OnCursorOver();
					}
					
					if(isHit.GetComponent<Unlocker>() != null)
					{
						isHit.GetComponent<Unlocker>().OnCursorOver();
					}
					
					if(isHit.GetComponent<UI_Chapter_Menu>() != null)
					{
						isHit.GetComponent<UI_Chapter_Menu>().OnCursorOver();
					}
				}
				
				// Mouse out
				if(wasHit != null)
				{
					// These exit handlers are called again on every frame the ray hits anything,
					// so they must tolerate repeated calls; only UI_Text_Highlight is held to one
					// call by exited.
					if(wasHit.GetComponent<Mouse_RotationLiquid>() != null)
					{
						wasHit.transform.GetComponent<Mouse_RotationLiquid>().OnCursorExit();
					}
				
					if(wasHit.GetComponent<Mouse_Rotation>() != null)
					{
						wasHit.transform.GetComponent<Mouse_Rotation>().OnCursorExit();
					}
					
					if(wasHit.GetComponent<UI_Text_Highlight>() != null && !exited)
					{
						wasHit.transform.GetComponent<UI_Text_Highlight>().OnCursorExit();
						exited = true;
					}
					
					if(wasHit.GetComponent<UI_World_Highlight>() != null)
					{
						wasHit.transform.GetComponent<UI_World_Highlight>().OnCursorExit();
					}
					
					if(wasHit.GetComponent<UI_Chapter_Menu>() != null)
					{
						wasHit.transform.GetComponent<UI_Chapter_Menu>().OnCursorExit();
					}
				}
			}
			
			{
				// Move_Z feeds the Y axis of Translate below, so Forward and Backward move the
				// cursor up and down on screen.
				float Move_Z = 0.0f;
				float Move_X = 0.0f;
				
				if(AppVersion.BUILD_MODE >= AppVersion.DEBUG_MODE.NONE)
				{
					// trying out if this hack make it better
					if(MasterInput.GetButtonDown("Left"))
					{
						// Each pressed direction adds moveSpeed times the frame time; at 80 and a
						// 60 fps frame that is about 1.33 units. Opposite directions pressed
						// together cancel out.
						Move_X += -1.0f * moveSpeed * Time.deltaTime;
					}
					
					if(MasterInput.GetButtonDown("Right"))
					{
						Move_X += 1.0f * moveSpeed * Time.deltaTime;
					}
					
					if(MasterInput.GetButtonDown("Forward"))					
					{
						Move_Z += 1.0f * moveSpeed * Time.deltaTime;
					}
					
					if(MasterInput.GetButtonDown("Backward"))						
					{
						Move_Z += -1.0f * moveSpeed * Time.deltaTime;
					}
				}
				
				// The step is applied after the raycast, so hover results follow it one frame
				// later. The clamp at the top of the next controller frame pulls the cursor back
				// inside the screen rectangle.
				transform.Translate(Move_X, Move_Z, 0, Space.World);
				
				// Any controller step sets controllerDisableThis on all cached components; the
				// next mouse move clears it again.
				if (Move_X != 0.0f || Move_Z != 0.0f)
				{
					// disable mouse rendering and stuff
					DisableMouseInputs();
				}
				
			}
			
		}
		
		// cursor interaction
		// look in update for mouse position changed
		if (MasterInput.mousePosition != m_cachedMousePosition)
		{
			// Runs whether or not a controller is in use and after the controller block, so a
			// mouse move in the same frame overrides a step. Because it fires only when the
			// position changes, a resting mouse does not pull the cursor back after controller
			// steps.
			m_cachedMousePosition = MasterInput.mousePosition;
			
			EnableMouseInputs();
			
			if (UpdatePosition)
			{
				// ScreenToWorldPoint takes the mouse position's z as depth; the result's z is then
				// replaced with the cursor's own so the cursor stays on its layer.
				Vector3 newPosition = m_menuCamera.ScreenToWorldPoint(MasterInput.mousePosition);
				newPosition.z = transform.position.z;
				// if out of screen correct it for the tutorial arrow and other stuff outside :/
				newPosition.x = Mathf.Clamp(newPosition.x, m_screenRect.xMin, m_screenRect.xMax);
				newPosition.y = Mathf.Clamp(newPosition.y, m_screenRect.yMin, m_screenRect.yMax);
				
				transform.position = newPosition;
			}
		}
	}
	
	private void FixedUpdate()
	{
		// Sent before highlighted is recomputed below, so the animator gets the value from the
		// previous fixed step.
		mouseAnimation.SetBool("Highlight", highlighted);
		// mouse liquid and smoke effect
		if(inGame)
		{
			// In game, the cursor counts as highlighted when any found tile or INK object has its
			// renderer enabled. Outside the game the public value is used as it was set.
			highlighted = false;
			if(Tile_1 != null && Tile_1.renderer.enabled)
			{
				highlighted = true;
			}
			
			if(Tile_2 != null && Tile_2.renderer.enabled)
			{
				highlighted = true;
			}
			
			if(Tile_3 != null && Tile_3.renderer.enabled)
			{
				highlighted = true;
			}
			
			if(Tile_4 != null && Tile_4.renderer.enabled)
			{
				highlighted = true;
			}
			
			if(Tile_5 != null && Tile_5.renderer.enabled)
			{
				highlighted = true;
			}
			
			if(Tile_6 != null && Tile_6.renderer.enabled)
			{
				highlighted = true;
			}

			if(INK != null && INK.renderer.enabled)
			{
				highlighted = true;
			} 
				
		}
		
		if(highlighted)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. At 0.02 s the cursor
			// turns 3 degrees per step when highlighted and 1 degree otherwise, both negative
			// around Z.
			transform.Rotate(0, 0, -150 * Time.deltaTime);
		}
		else
		{
			transform.Rotate(0, 0, -50 * Time.deltaTime);
		}
	}
	
	// disable stuff from mouse like rotating
	private void DisableMouseInputs()
	{
		// disable all mouse inputs
		foreach( UI_Text_Highlight ui in UI_Text_Highlight_S )
		{
			// Sets the flag on every instance cached in Start across all thirteen arrays. The
			// cached components read this flag themselves; nothing here reads it.
			ui.controllerDisableThis = true;
		}
		
		foreach( Mouse_Rotation ui in Mouse_Rotation_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( Mouse_RotationLiquid ui in Mouse_RotationLiquid_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_Controls ui in UI_Text_Controls_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_CountTo10 ui in UI_Text_CountTo10_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_ApplySettings ui in UI_Text_ApplySettings_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_Languages ui in UI_Text_Languages_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_RefreshLocalization ui in UI_Text_RefreshLocalization_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_ScreenResolution ui in UI_Text_ScreenResolution_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Text_YesNo ui in UI_Text_YesNo_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_World_Highlight ui in UI_World_Highlight_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( Unlocker ui in Unlocker_S )
		{
			ui.controllerDisableThis = true;
		}
		
		foreach( UI_Chapter_Menu ui in UI_Chapter_Menu_S )
		{
			ui.controllerDisableThis = true;
		}
		
	}
	
	// same as above but to enable it
	private void EnableMouseInputs()
	{
		// enable all mouse inputs
		foreach( UI_Text_Highlight ui in UI_Text_Highlight_S )
		{
			// Mirror of DisableMouseInputs. It runs on every frame the mouse moves, so the whole
			// sweep repeats while the mouse is in motion.
			ui.controllerDisableThis = false;
		}
		
		foreach( Mouse_Rotation ui in Mouse_Rotation_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( Mouse_RotationLiquid ui in Mouse_RotationLiquid_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_Controls ui in UI_Text_Controls_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_CountTo10 ui in UI_Text_CountTo10_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_ApplySettings ui in UI_Text_ApplySettings_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_Languages ui in UI_Text_Languages_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_RefreshLocalization ui in UI_Text_RefreshLocalization_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_ScreenResolution ui in UI_Text_ScreenResolution_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Text_YesNo ui in UI_Text_YesNo_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_World_Highlight ui in UI_World_Highlight_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( Unlocker ui in Unlocker_S )
		{
			ui.controllerDisableThis = false;
		}
		
		foreach( UI_Chapter_Menu ui in UI_Chapter_Menu_S )
		{
			ui.controllerDisableThis = false;
		}
	}
}
