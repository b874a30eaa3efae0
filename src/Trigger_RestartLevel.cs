/*
 * Restarts the current scene once the object with the Player tag enters this trigger. From then
 * on, each frame starts a camera fade, flags the music to fade out, spawns PaintToBlack once in
 * front of the camera, and reloads the level when the fader is no longer fading.
 */
using UnityEngine;

public class Trigger_RestartLevel : MonoBehaviour 
{
	bool GirlIn;
	bool paintoblackSPAWN;
	
	public Color fadeTo = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	float fadeOutDuration = 1.0f;
	
	void Start () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
	     if(other.gameObject == GameObject.FindWithTag("Player"))
	     {
			GirlIn = true;
	     }
	}
	void Update () 
	{
		if(GirlIn)
		{
		
			Camera.main.GetComponent<UI_Fader>().StartFade(fadeTo, fadeOutDuration);
			
			Grid.m_fadeDuration = fadeOutDuration+1.0f;
			Grid.m_fadeOutTheMusic = true;

			if(!paintoblackSPAWN)
			{
				Instantiate(Resources.Load("PaintToBlack"),new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,Camera.main.transform.position.z + Camera.main.nearClipPlane),Quaternion.identity);
				paintoblackSPAWN = true;
			}
			
			// The reload waits for the fade that the line above restarts every frame.
			if(!Camera.main.GetComponent<UI_Fader>().isFading)
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
}
