/*
 * Drives one world icon on the selection screen through four states: hidden, fading in, selectable
 * and already played. Each frame, Update reads estadoWorld and the MouseIsOver and MouseIsClick
 * flags and eases the icon's scale, rotation, texture and alpha toward that state's targets. The
 * mouse events and the OnCursor methods only set those flags and the cursor's highlighted field,
 * so all visual work happens in Update. Start must run before Update, because Update uses the
 * child transforms and the start scale that Start stores.
 */
using UnityEngine;
/// <summary>
/// Interface para objetos que celebram algum evento, são clicáveis e redirecionam algo ou são apenas informativas.
/// </summary>
public class UI_World_Highlight : MonoBehaviour {
	public bool controllerDisableThis = false;
	public bool MouseIsOver = false;
	public bool MouseIsClick = false;
	public float OverScale = 5;
	public float EnterScale = 50;
	public float EnterRotation = 5;
	public Color IconColor = new Color(1,1,1,1);
	/// <summary>
	/// Scale captured in Start; after hover ends, the icon shrinks back toward this value.
	/// </summary>
	private Vector3 StartScale ;
	public GameObject mycursor;
	public Texture enabledTexture;
	public Texture playedTexture;
	public Transform myCanvas;
	public Transform myText;
	public enum Estado {Locked, Unlock, Enabled, Played}
	/// <summary>
	/// Unlock falls through to Enabled within the same frame when the fade finishes,
	/// because the checks in Update are separate ifs and not an else chain.
	/// </summary>
	public Estado estadoWorld = Estado.Enabled;
	public Color fadeColor;
	// the appear and select sounds play once, not on every frame of the fade or the zoom
	bool m_appearPlayed = false;
	bool m_selectPlayed = false;
	
	void Start () {
		mycursor = GameObject.FindWithTag("MouseCursor");
		renderer.material.color = IconColor;
		// The children named "Canvas" and "Text" must exist, since Update reads their renderers
		// every frame without a null check.
		myCanvas = transform.Find("Canvas");
		myText = transform.Find("Text");
		StartScale = transform.localScale;
	}
	
	void OnMouseOver(){
		if(controllerDisableThis){
			return;
		}
		if(estadoWorld == Estado.Enabled){
			if(mycursor){
				mycursor.GetComponent<Mouse_Pointer>().highlighted = true;
			}
			MouseIsOver = true;
		}
	}
	void OnMouseExit(){
		if(controllerDisableThis){
			return;
		}
		if(estadoWorld == Estado.Enabled){
			if(mycursor){
				mycursor.GetComponent<Mouse_Pointer>().highlighted = false;
			}
			MouseIsOver = false;
		}
	}
	void OnMouseDown(){
		if(controllerDisableThis){
			return;
		}
		if(estadoWorld == Estado.Enabled){
			MouseIsClick = true;
		}
	}
	/// <summary>
	/// Same as OnMouseOver, but it does not check controllerDisableThis, so a caller can still
	/// drive hover while mouse events are disabled.
	/// </summary>
	public void OnCursorOver(){
		if(estadoWorld == Estado.Enabled){
			if(mycursor){
				mycursor.GetComponent<Mouse_Pointer>().highlighted = true;
			}
			MouseIsOver = true;
		}
		if(MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}
	public void OnCursorExit(){
		if(estadoWorld == Estado.Enabled){
			if(mycursor){
				mycursor.GetComponent<Mouse_Pointer>().highlighted = false;
			}
			MouseIsOver = false;
		}
	}
	void OnCursorDown(){
		if(estadoWorld == Estado.Enabled){
			MouseIsClick = true;
		}
	}
	
	void Update () {
		if(estadoWorld == Estado.Locked){
			// A locked icon goes back to the enabled texture and all three alphas are forced to 0
			// every frame, so it stays invisible whatever else changes them.
			if(renderer.material.GetTexture("_baseText") == playedTexture){
				renderer.material.SetTexture("_baseText", enabledTexture);
			}
			IconColor = new Color(IconColor.r, IconColor.g, IconColor.b, 0);
			renderer.material.color = IconColor;
			myCanvas.renderer.material.color = new Color(myCanvas.renderer.material.color.r,myCanvas.renderer.material.color.g,myCanvas.renderer.material.color.b,0);
			myText.renderer.material.color = new Color (myText.renderer.material.color.r,myText.renderer.material.color.g,myText.renderer.material.color.b,0);
		}
		if(estadoWorld == Estado.Unlock){
			if(!m_appearPlayed){
				m_appearPlayed = true;
				Grid.SFX.PlaySFX("WorldTree_WorldAppear");
			}
			if(renderer.material.GetTexture("_baseText") == playedTexture){
				renderer.material.SetTexture("_baseText", enabledTexture);
			}
			// Alpha rises by deltaTime per frame, so the fade from 0 to 1 takes about one second.
			// Once alpha reaches 1, the next frame moves the icon to Enabled.
			if(IconColor.a < 1){
				IconColor = new Color(IconColor.r, IconColor.g, IconColor.b, IconColor.a + 1f*Time.deltaTime);
				renderer.material.color = IconColor;
			}else{
				estadoWorld = Estado.Enabled;
			}
		}
		if (estadoWorld == Estado.Enabled) {
			if  (renderer.material.GetTexture ("_baseText") == playedTexture) {
				renderer.material.SetTexture ("_baseText", enabledTexture);
			}
			// Alpha is forced to 1 every frame while the icon is Enabled, which overrides any
			// partial fade.
			IconColor = new Color (IconColor.r, IconColor.g, IconColor.b, 1);
			renderer.material.color = IconColor;
			if (MouseIsOver) {
				// Scale eases toward OverScale by 5 × deltaTime of the remaining gap. For example,
				// with scale 1, OverScale 5 and deltaTime 0.02, scale becomes 1 + 4 × 5 × 0.02 =
				// 1.4. Both x and y must still be below the target, and z never changes.
				if (transform.localScale.x < OverScale) {
					if(transform.localScale.y < OverScale){
						transform.localScale = new Vector3(transform.localScale.x + ((OverScale-transform.localScale.x)*5)*Time.deltaTime,
						                                   transform.localScale.y + ((OverScale-transform.localScale.y)*5)*Time.deltaTime,
						                                   transform.localScale.z);
					}
				}
				// The label background rises at 0.5 per second and stops once it passes 0.6. The
				// last step can overshoot slightly.
				if (myCanvas.renderer.material.color.a < 0.6f) {
					myCanvas.renderer.material.color = new Color (myCanvas.renderer.material.color.r,
					                                               myCanvas.renderer.material.color.g,
					                                               myCanvas.renderer.material.color.b,
					                                               myCanvas.renderer.material.color.a + 0.5f*Time.deltaTime);
				}
				if (myText.renderer.material.color.a < 1) {
					myText.renderer.material.color = new Color (myText.renderer.material.color.r,
					                                             myText.renderer.material.color.g,
					                                             myText.renderer.material.color.b,
					                                             myText.renderer.material.color.a + 1*Time.deltaTime);
				}
			}else{
				// While a click animation runs, the shrink-back is skipped so it does not fight
				// the zoom.
				if(!MouseIsClick){
					if (transform.localScale.x > StartScale.x) {
						if(transform.localScale.y > StartScale.y){
							transform.localScale = new Vector3(transform.localScale.x - ((transform.localScale.x-StartScale.x)*5)*Time.deltaTime,
							                                   transform.localScale.y - ((transform.localScale.y-StartScale.y)*5)*Time.deltaTime,
							                                   transform.localScale.z);
						}
					}
					// Background alpha falls back toward about 0.2, which keeps it faintly
					// visible, while the text fades fully out at twice that rate.
					if (myCanvas.renderer.material.color.a > 0.2f) {
						myCanvas.renderer.material.color = new Color (myCanvas.renderer.material.color.r,
						                                               myCanvas.renderer.material.color.g,
						                                               myCanvas.renderer.material.color.b,
						                                               myCanvas.renderer.material.color.a - 1*Time.deltaTime);
					}
					if (myText.renderer.material.color.a > 0) {
						myText.renderer.material.color = new Color (myText.renderer.material.color.r,
						                                             myText.renderer.material.color.g,
						                                             myText.renderer.material.color.b,
						                                             myText.renderer.material.color.a - 2*Time.deltaTime);
					}
				}
			}
			if (MouseIsClick) {
				if(!m_selectPlayed){
					m_selectPlayed = true;
					Grid.SFX.PlaySFX("WorldTree_WorldSelect");
				}
				// After a click, the icon zooms toward EnterScale at 3 × deltaTime of the gap,
				// which is slower than the hover easing, and the text fades at 3 per second.
				if (transform.localScale.x < EnterScale) {
					if(transform.localScale.y < EnterScale){
						transform.localScale = new Vector3(transform.localScale.x + ((EnterScale-transform.localScale.x)*3)*Time.deltaTime,
						                                   transform.localScale.y + ((EnterScale-transform.localScale.y)*3)*Time.deltaTime,
						                                   transform.localScale.z);
					}
				}
				if (myText.renderer.material.color.a > 0) {
					myText.renderer.material.color = new Color (myText.renderer.material.color.r,
					                                             myText.renderer.material.color.g,
					                                             myText.renderer.material.color.b,
					                                             myText.renderer.material.color.a - 3*Time.deltaTime);
				}
				// The angle uses EnterRotation before the post-increment, so the field grows by 1
				// each frame. With EnterRotation 5 and deltaTime 0.016, the angle is 5 × 0.016 ×
				// 75 = 6 degrees; the next frame gives 6 × 0.016 × 75 = 7.2 degrees.
				transform.rotation = Quaternion.Euler (0, 0, EnterRotation++ * Time.deltaTime * 75);
			}
		}
		if(estadoWorld == Estado.Played){
			// Checking for the enabled texture makes this block run once per switch into Played.
			// After the swap the check fails, so the alphas are set once and then left alone.
			if(renderer.material.GetTexture("_baseText") == enabledTexture){
				renderer.material.SetTexture("_baseText", playedTexture);
				IconColor = new Color(IconColor.r, IconColor.g, IconColor.b, 1);
				renderer.material.color = IconColor;
				myCanvas.renderer.material.color = new Color(myCanvas.renderer.material.color.r,
				                                              myCanvas.renderer.material.color.g,
				                                              myCanvas.renderer.material.color.b,
				                                              0.1f);
				myText.renderer.material.color = new Color (myText.renderer.material.color.r,
				                                             myText.renderer.material.color.g,
				                                             myText.renderer.material.color.b,
				                                             0);
			}
		}
	}
}
