/*
 * Shifts the bump and main texture offsets to random values at a fixed pace, giving a flickering
 * distortion.
 */
using UnityEngine;

public class RandomDistortion : MonoBehaviour {

	private float Updater;
	public float UpdateFrequency = 10;
	
	// Update is called once per frame
	void Update () {
		// Accumulates deltaTime × 100, so with the default of 10 the offsets jump about every 0.1
		// seconds.
		Updater += Time.deltaTime * 100;
		if ( Updater > UpdateFrequency ) {
			if ( renderer.material.HasProperty("_BumpMap")) 
				renderer.material.SetTextureOffset ("_BumpMap", new Vector2 ( Random.Range(0.001f,1), Random.Range(0.001f,1) ) );
			if ( renderer.material.HasProperty("_MainTex") )
				renderer.material.SetTextureOffset ("_MainTex", new Vector2 ( Random.Range(0.001f,1), Random.Range(0.001f,1) ) );
			Updater = 0;
		}
	}
}
