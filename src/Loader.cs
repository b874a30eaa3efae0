using UnityEngine;

public class Loader : MonoBehaviour {
	
	public GameObject Splash;
	
	void Awake()
	{
		Splash.renderer.enabled = true;
	}
	void Start () 
	{
		Application.LoadLevel(Application.loadedLevel +1); 
		SteamUnity.Init();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
