/*
 * Turns on debug mode when the mouse is held on this object for longer than m_time seconds.
 * Pressing on the object starts a timer. Releasing anywhere, or running out of time, resets it.
 */
using UnityEngine;
/// <summary>
/// Planejado originalmente para um balão que quando o jogador clicar por algum tempo, abre os mundos não abertos
/// para realizar os testes.
/// </summary>
public class Unlocker : MonoBehaviour {
	public bool controllerDisableThis = false;
	public float m_time;    
	bool m_down = false;
	float m_elapseTime = 0f;  

	bool Unlock = false; 
	
	void Start () {
		
	}
	
	void Update () {
		// A release is detected globally, so it stops the timer even when the button is let go off
		// the object.
		if(MasterInput.GetMouseButtonUp(0) || MasterInput.GetButtonUp("Mouse1")){
			m_down = false;
		}
		if (m_down) {
			this.m_elapseTime += Time.deltaTime;
		} else {
			this.m_elapseTime = 0;
		}
		if (this.m_elapseTime > this.m_time) {
			if(!Unlock){
				Grid.SFX.PlaySFX("WorldTree_WorldAppear");
				// In Research mode nothing is changed and Unlock stays false, so the sound comes again
				// only after another full hold. Otherwise the switch happens only once, because Unlock is set.
				if(AppVersion.BUILD_MODE != AppVersion.DEBUG_MODE.Research){
					AppVersion.BUILD_MODE = AppVersion.DEBUG_MODE.Debug;
					Unlock = true;
				}
				this.m_elapseTime = 0;
			}
		}
	}

	void OnMouseDown(){
		if(controllerDisableThis){
			return;
		}

		this.m_down = true;
	}
	public void OnCursorOver(){
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}
	void OnCursorDown(){
		this.m_down = true;
	}
}
