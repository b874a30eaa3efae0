/*
 * Drives a main menu whose camera rig is the object this script sits on. Each frame it spins a
 * wheel toward the angle picked by whichever entry is hovered or clicked, and pans the rig between
 * the menu and its sub-pages. The click flags (MouseIsClick) come from UI_Text_Highlight on each
 * entry. A flag stays set, so its branch keeps running every frame until the pan reaches its
 * target, which then clears it. A New Game click zooms and spins the camera toward the crow's eye,
 * fades out and loads the next scene.
 */
using UnityEngine;

public class UI_Main_Menu_Demo : MonoBehaviour {
	public GameObject menu_BG;
	public GameObject menu_ramp;
	public GameObject menu_wheel;
	public GameObject croweye;
	public bool menuRotator;
	/// <summary>
	/// Current wheel angle in degrees. The wrap in Update keeps it between about -361 and 1, and it
	/// is applied as the X Euler angle.
	/// </summary>
	public float wheelrotation;
	public float cameraRotation;
	/// <summary>
	/// Target angle set by the hover and click handling below: 0, -90, -180 or -270.
	/// </summary>
	public int wheelDestination;

	public GameObject Continue;
	public GameObject NewGame;
	public GameObject NewGameOverwrite_Question;
	public GameObject NewGameOverwrite;
	public GameObject NewGameCancel;
	public GameObject Chapters;
	public GameObject Settings;
	public GameObject QuitGame;
	public GameObject BackButton_Load;
	public GameObject BackButton_Settings;
	public GameObject BackButton_Quit;
	public GameObject Yes_Quit;

	void Start () {
		menuRotator = true;
	}
	
	void Update () {
		// Keeps the ramp under the rig's X and Y while leaving the ramp's own depth unchanged.
		menu_ramp.transform.position = new Vector3(transform.position.x,transform.position.y,menu_ramp.transform.position.z);

		if(menuRotator == true){
			// Wraps the angle so that 0 and -360 stand for the same pose. Going below -361 jumps
			// to 0, and going above 1 jumps to -360.
			if(wheelrotation < -361){
				wheelrotation = 0;
			}else{
				if(wheelrotation > 1){
					wheelrotation = -360;
				}
			}

			if(wheelrotation < wheelDestination){
				// Steps at least one degree per frame and rounds to whole degrees. At 60 fps the
				// step is 0.0167 * 250 ≈ 4.2 degrees.
				wheelrotation += Mathf.Max(1, Time.deltaTime * 250);
				wheelrotation = Mathf.Round(wheelrotation);
			}
			if(wheelrotation > wheelDestination){
				wheelrotation -= Mathf.Max(1, Time.deltaTime * 250);
				wheelrotation = Mathf.Round(wheelrotation);
			}

			// Makes the wheel take the short way around. From -270 toward 0, the normal step adds
			// about 4, but this one subtracts about 8. The net drift downward reaches -361, which
			// wraps to 0.
			if(wheelDestination == 0 && wheelrotation < -190){
				wheelrotation -= Mathf.Max(1, Time.deltaTime * 500);
				wheelrotation = Mathf.Round(wheelrotation);
			}
			// Mirror case. From near 0 toward -270, the angle is pushed up past 1, wraps to -360,
			// and then descends to -270.
			if(wheelDestination == -270 && wheelrotation > -80){
				wheelrotation += Mathf.Max(1, Time.deltaTime * 500);
				wheelrotation = Mathf.Round(wheelrotation);
			}

			menu_wheel.transform.rotation = Quaternion.Euler(wheelrotation,270,90);
		}

		// While the rig rests at the origin, the destination resets to 0 unless every one of the
		// five entries reports MouseIsOver. The hover checks that follow can still override it in
		// the same frame.
		if(transform.position.x == 0 && transform.position.y == 0){
			if(!Continue.GetComponent<UI_Text_Highlight>().MouseIsOver || !NewGame.GetComponent<UI_Text_Highlight>().MouseIsOver || !Chapters.GetComponent<UI_Text_Highlight>().MouseIsOver || !Settings.GetComponent<UI_Text_Highlight>().MouseIsOver || !QuitGame.GetComponent<UI_Text_Highlight>().MouseIsOver){
				wheelDestination = 0;
			}
		}

		if(Continue.GetComponent<UI_Text_Highlight>().MouseIsOver){
			wheelDestination = 0;
		}
		if(NewGame.GetComponent<UI_Text_Highlight>().MouseIsOver){
			wheelDestination = 0;
		}
		if(Chapters.GetComponent<UI_Text_Highlight>().MouseIsOver){
			wheelDestination = -90;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
		}
		if(Settings.GetComponent<UI_Text_Highlight>().MouseIsOver){
			wheelDestination = -180;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
		}
		if(QuitGame.GetComponent<UI_Text_Highlight>().MouseIsOver){
			wheelDestination = -270;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
		}

		// MouseIsClick stays true, so this whole sequence repeats every frame until the scene
		// changes. The cursor is hidden and the entry stays highlighted meanwhile.
		if(NewGame.GetComponent<UI_Text_Highlight>().MouseIsClick){
			GameObject Mouse = GameObject.FindWithTag("MouseCursor");
			if(Mouse){
				Mouse_Pointer pointer = Mouse.GetComponent<Mouse_Pointer>();
				if(pointer){
					pointer.enabled = false;
					pointer.renderer.enabled = false;
				}
			}
			NewGame.GetComponent<UI_Text_Highlight>().SelectionInk.renderer.enabled = true;
			NewGame.GetComponent<UI_Text_Highlight>().renderer.material.color = NewGame.GetComponent<UI_Text_Highlight>().Highlight;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			// Layer 2 is Unity's built-in Ignore Raycast layer. Moving the entries there stops
			// further hover and click detection during the transition.
			Continue.layer = 2;
			NewGame.layer = 2;
			Chapters.layer = 2;
			Settings.layer = 2;
			QuitGame.layer = 2;
			
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(croweye.transform.position.x,croweye.transform.position.y,transform.position.z),Time.deltaTime * 20);

			// The orthographic size shrinks by 17.5 units per second, while the rig rotates 20
			// degrees per second around Z.
			Camera.main.orthographicSize -= 0.1f * (Time.deltaTime * 175);
			transform.rotation = Quaternion.Euler(0,0,cameraRotation);
			cameraRotation += 1 * (Time.deltaTime * 20);
			
			Grid.m_fadeOutTheMusic = true;
			if(Camera.main.orthographicSize <= 3){
				GetComponent<UI_Fader>().StartFade(new Color(0.78f,0.98f,0.98f,1),0.15f);
			}
			// The fade starts once the size reaches 3. Below 0.1 the click flag is cleared and the
			// next scene in the build order loads.
			if(Camera.main.orthographicSize <= 0.1f){
				NewGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
				Application.LoadLevel(Application.loadedLevel + 1);
			}
		}

		if(Chapters.GetComponent<UI_Text_Highlight>().MouseIsClick){
			wheelDestination = -270;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			// MoveTowards lands exactly on its target, which lets the exact float comparison end
			// the pan and clear the flag.
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(105,-60,transform.position.z),Time.deltaTime * 175);
			if(transform.position.x == 105 && transform.position.y == -60){
				Chapters.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}

		if(QuitGame.GetComponent<UI_Text_Highlight>().MouseIsClick){
			wheelDestination = 0;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(105,transform.position.y,transform.position.z),Time.deltaTime * 250);
			if(transform.position.x == 105){
				QuitGame.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}

		if(Settings.GetComponent<UI_Text_Highlight>().MouseIsClick){
			wheelDestination = -90;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,-60,transform.position.z),Time.deltaTime * 175);
			if(transform.position.y == -60){
				Settings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}

		// The back buttons reverse the pans above. Each one returns the rig to the origin (or to X
		// 0 for the quit page) and aims the wheel at the angle of the entry it came from.
		if(BackButton_Load.GetComponent<UI_Text_Highlight>().MouseIsClick){
			wheelDestination = -90;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(0,0,transform.position.z),Time.deltaTime * 175);
			if(transform.position.y == 0 && transform.position.x == 0){
				BackButton_Load.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}

		if(BackButton_Settings.GetComponent<UI_Text_Highlight>().MouseIsClick){
			wheelDestination = -180;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(0,0,transform.position.z),Time.deltaTime * 175);
			if(transform.position.y == 0 && transform.position.x == 0){
				BackButton_Settings.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}

		if(BackButton_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick){
			wheelDestination = -270;
			GameObject.Find("CROW").GetComponent<UI_Main_Crow>().crowAnimation = UI_Main_Crow.Crow.Normal;
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(0,transform.position.y,transform.position.z),Time.deltaTime * 250);
			if(transform.position.x == 0){
				BackButton_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			}
		}

		// The flag is cleared before quitting, so the request is issued only once per click.
		if(Yes_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick){
			Yes_Quit.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			Application.Quit();
		}
	}

}
