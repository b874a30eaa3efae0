/*
 * On Awake it allows only the two landscape orientations under auto-rotation, switches the build
 * mode to debug when the device name matches a fixed string, and locks the cursor when touch input
 * is available.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour 
{	
	
	void Awake() {
	
		//Lock to landscape mode only
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		//set build mode to debug on the development device
		if(SystemInfo.deviceName.Equals("--GOJIRA--")) AppVersion.BUILD_MODE = AppVersion.DEBUG_MODE.Debug;
		
		// lock the cursor on touch devices
		if (MasterInput.HasTouchCapabilities()){
			Screen.lockCursor = true;
		}
			
	}
	
	
	void Update(){
		
	}
}
