/*
 * Animates a crow on this object's material by swapping its "_baseText" texture and moving a
 * separate eye object to match each pose. Update runs a small state machine on crowAnimation.
 * While in Normal it rolls a random number each frame and starts one of four sequences on four
 * exact values. Each sequence uses restart to zero the shared timer on its first frame, applies
 * every keyframe whose time has passed, and returns to Normal at its end time. The two caw
 * sequences also play a random caw sound through Grid.SFX.
 */
using UnityEngine;

public class UI_Main_Crow : MonoBehaviour {

	/// <summary>
	/// Values start at 1; Normal is the idle pose, and the other four are the sequences Update can
	/// start from it.
	/// </summary>
	public enum Crow{
		Normal = 1,
		Peck1,
		Peck2,
		Cra1,
		Cra2,
	}
	/// <summary>
	/// Read and written by Update each frame. A sequence resets its timer only when restart is
	/// true, and Normal sets restart on every idle frame.
	/// </summary>
	public Crow crowAnimation = Crow.Normal;
	/// <summary>
	/// crow is shown while idle, the _p textures by the two peck sequences, and the _c textures by
	/// the two caw sequences.
	/// </summary>
	public Texture2D crow;
	public Texture2D crow_p1;
	public Texture2D crow_p2;
	public Texture2D crow_p3;
	public Texture2D crow_p4;
	public Texture2D crow_p5;
	public Texture2D crow_c1;
	public Texture2D crow_c2;
	public Texture2D crow_c3;
	public Texture2D crow_c4;
	public Texture2D crow_c5;
	
	/// <summary>
	/// Moved to a fixed world position for each pose so it follows the swapped texture.
	/// </summary>
	public GameObject crowEye;
	
	/// <summary>
	/// Seconds since the current sequence began. It keeps growing while idle but is only read
	/// inside a sequence.
	/// </summary>
	float myTimer;
	/// <summary>
	/// True after any idle frame, so the first frame of a newly chosen sequence zeroes myTimer.
	/// </summary>
	bool restart;
	int randomNumber;
	
	void Update () {
		myTimer += Time.deltaTime;
		if (crowAnimation == Crow.Normal){
			crowEye.transform.position = new Vector3(32f,7f,28f);
			// The upper bound is exclusive, giving 0 to 4999. Each of the four trigger values has
			// a 1 in 5000 chance per frame. At 60 fps that starts a sequence about every 5000 / 4
			// / 60 ≈ 21 seconds on average.
			randomNumber = Random.Range (0,5000);
			if (randomNumber == 1000){
				crowAnimation = Crow.Peck2;
			}else if (randomNumber == 2000){
				crowAnimation = Crow.Peck1;
			}else if (randomNumber == 3000){
				crowAnimation = Crow.Cra2;
			}else if (randomNumber == 4000){
				crowAnimation = Crow.Cra1;
			}else{
				crowAnimation = Crow.Normal;
			}
			restart = true;
			// Runs even on the frame a sequence is picked, and that sequence's block then runs in
			// the same frame. Because its first keyframe is at 0.1 s, the idle pose stays up for
			// that long.
			renderer.material.SetTexture ("_baseText", crow);
		}
		// The checks are in rising time order, so later matches overwrite earlier ones in the same
		// frame. For example, at myTimer 0.45 the blocks for 0.1 to 0.4 all run and p4 is left
		// showing. p4 is held from 0.4 to 0.6 before the pose steps back up.
		if (crowAnimation == Crow.Peck1){
			if (restart){
				myTimer = 0;
				restart = false;
			}
			if (myTimer >= 0.1f){
				renderer.material.SetTexture ("_baseText", crow_p1);
				crowEye.transform.position = new Vector3(31f,6f,28f);
			}
			if (myTimer >= 0.2f){
				renderer.material.SetTexture ("_baseText", crow_p2);
				crowEye.transform.position = new Vector3(30f,4.5f,28f);
			}
			if (myTimer >= 0.3f){
				renderer.material.SetTexture ("_baseText", crow_p3);
				crowEye.transform.position = new Vector3(29.5f,2.25f,28f);
			}
			if (myTimer >= 0.4f){
				renderer.material.SetTexture ("_baseText", crow_p4);
				crowEye.transform.position = new Vector3(29.1f,-0.09f,28f);
			}
			if (myTimer >= 0.6f){
				renderer.material.SetTexture ("_baseText", crow_p3);
				crowEye.transform.position = new Vector3(29.5f,2.25f,28f);
			}
			if (myTimer >= 0.7f){
				renderer.material.SetTexture ("_baseText", crow_p2);
				crowEye.transform.position = new Vector3(30f,4.5f,28f);
			}
			if (myTimer >= 0.8f){
				renderer.material.SetTexture ("_baseText", crow_p1);
				crowEye.transform.position = new Vector3(31f,6f,28f);
			}
			// Only the state changes here; the next frame's Normal branch restores the idle
			// texture and eye position.
			if (myTimer >= 0.9f){
				crowAnimation = Crow.Normal;
			}
		}
		
		// Same rise as Peck1, plus a deeper p5 pose at 0.55. The return is slower, so it ends at
		// 1.15 s.
		if (crowAnimation == Crow.Peck2){
			if (restart){
				myTimer = 0;
				restart = false;
			}
			if (myTimer >= 0.1f){
				renderer.material.SetTexture ("_baseText", crow_p1);
				crowEye.transform.position = new Vector3(31f,6f,28f);
			}
			if (myTimer >= 0.2f){
				renderer.material.SetTexture ("_baseText", crow_p2);
				crowEye.transform.position = new Vector3(30f,4.5f,28f);
			}
			if (myTimer >= 0.3f){
				renderer.material.SetTexture ("_baseText", crow_p3);
				crowEye.transform.position = new Vector3(29.5f,2.25f,28f);
			}
			if (myTimer >= 0.4f){
				renderer.material.SetTexture ("_baseText", crow_p4);
				crowEye.transform.position = new Vector3(29.1f,-0.09f,28f);
			}
			if (myTimer >= 0.55f){
				renderer.material.SetTexture ("_baseText", crow_p5);
				crowEye.transform.position = new Vector3(29f,1f,28f);
			}
			if (myTimer >= 0.7f){
				renderer.material.SetTexture ("_baseText", crow_p4);
				crowEye.transform.position = new Vector3(29.1f,-0.09f,28f);
			}
			if (myTimer >= 0.85f){
				renderer.material.SetTexture ("_baseText", crow_p3);
				crowEye.transform.position = new Vector3(29.5f,2.25f,28f);
			}
			if (myTimer >= 0.95f){
				renderer.material.SetTexture ("_baseText", crow_p2);
				crowEye.transform.position = new Vector3(30f,4.5f,28f);
			}
			if (myTimer >= 1.05f){
				renderer.material.SetTexture ("_baseText", crow_p1);
				crowEye.transform.position = new Vector3(31f,6f,28f);
			}
			if (myTimer >= 1.15f){
				crowAnimation = Crow.Normal;
			}
		}
		
		// Steps c1 to c5, then back to c1, ending at 1.05 s.
		if (crowAnimation == Crow.Cra1){
			if (restart){
				myTimer = 0;
				restart = false;
			}
			if (myTimer >= 0.1f){
				renderer.material.SetTexture ("_baseText", crow_c1);
				crowEye.transform.position = new Vector3(32.5f,7.75f,28f);
			}
			if (myTimer >= 0.2f){
				renderer.material.SetTexture ("_baseText", crow_c2);
				crowEye.transform.position = new Vector3(33f,8f,28f);
			}
			if (myTimer >= 0.3f){
				renderer.material.SetTexture ("_baseText", crow_c3);
				crowEye.transform.position = new Vector3(31.5f,7.5f,28f);
			}
			if (myTimer >= 0.4f){
				renderer.material.SetTexture ("_baseText", crow_c4);
				crowEye.transform.position = new Vector3(31f,6.5f,28f);
			}
			if (myTimer >= 0.5f){
				renderer.material.SetTexture ("_baseText", crow_c5);
				crowEye.transform.position = new Vector3(30f,5.5f,28f);
			}
			// myTimer minus deltaTime is last frame's timer, so this is true only on the frame
			// that crosses 0.5. With frames at 0.496 and 0.512 and deltaTime 0.016, the check
			// 0.512 - 0.016 = 0.496 < 0.5 passes once.
			if (myTimer >= 0.5f && myTimer - Time.deltaTime < 0.5f){
				string[] cawSounds = new string[] {"Caw4","Caw5","Caw6","Caw7"};
				Grid.SFX.PlaySFXRandom (cawSounds, null, false, null, 1.0f);
			}
			if (myTimer >= 0.65f){
				renderer.material.SetTexture ("_baseText", crow_c4);
				crowEye.transform.position = new Vector3(31f,6.5f,28f);
			}
			if (myTimer >= 0.75f){
				renderer.material.SetTexture ("_baseText", crow_c3);
				crowEye.transform.position = new Vector3(31.5f,7.5f,28f);
			}
			if (myTimer >= 0.85f){
				renderer.material.SetTexture ("_baseText", crow_c2);
				crowEye.transform.position = new Vector3(33f,8f,28f);
			}
			if (myTimer >= 0.95f){
				renderer.material.SetTexture ("_baseText", crow_c1);
				crowEye.transform.position = new Vector3(32.5f,7.75f,28f);
			}
			if (myTimer >= 1.05f){
				crowAnimation = Crow.Normal;
			}
		}
		
		// Plays c1 to c5 and caws at 0.5. It then goes back to c2, rises to c5 again at 1.15 for a
		// second caw, and returns to c1, ending at 1.7 s.
		if (crowAnimation == Crow.Cra2){
			if (restart){
				myTimer = 0;
				restart = false;
			}
			if (myTimer >= 0.1f){
				renderer.material.SetTexture ("_baseText", crow_c1);
				crowEye.transform.position = new Vector3(32.5f,7.75f,28f);
			}
			if (myTimer >= 0.2f){
				renderer.material.SetTexture ("_baseText", crow_c2);
				crowEye.transform.position = new Vector3(33f,8f,28f);
			}
			if (myTimer >= 0.3f){
				renderer.material.SetTexture ("_baseText", crow_c3);
				crowEye.transform.position = new Vector3(31.5f,7.5f,28f);
			}
			if (myTimer >= 0.4f){
				renderer.material.SetTexture ("_baseText", crow_c4);
				crowEye.transform.position = new Vector3(31f,6.5f,28f);
			}
			if (myTimer >= 0.5f){
				renderer.material.SetTexture ("_baseText", crow_c5);
				crowEye.transform.position = new Vector3(30f,5.5f,28f);
			}
			if (myTimer >= 0.5f && myTimer - Time.deltaTime < 0.5f){
				string[] cawSounds = new string[] {"Caw4","Caw5","Caw6","Caw7"};
				Grid.SFX.PlaySFXRandom (cawSounds, null, false, null, 1.0f);
			}
			if (myTimer >= 0.65f){
				renderer.material.SetTexture ("_baseText", crow_c4);
				crowEye.transform.position = new Vector3(31f,6.5f,28f);
			}
			if (myTimer >= 0.75f){
				renderer.material.SetTexture ("_baseText", crow_c3);
				crowEye.transform.position = new Vector3(31.5f,7.5f,28f);
			}
			if (myTimer >= 0.85f){
				renderer.material.SetTexture ("_baseText", crow_c2);
				crowEye.transform.position = new Vector3(33f,8f,28f);
			}
			if (myTimer >= 0.95f){
				renderer.material.SetTexture ("_baseText", crow_c3);
				crowEye.transform.position = new Vector3(31.5f,7.5f,28f);
			}
			if (myTimer >= 1.05f){
				renderer.material.SetTexture ("_baseText", crow_c4);
				crowEye.transform.position = new Vector3(31f,6.5f,28f);
			}
			if (myTimer >= 1.15f){
				renderer.material.SetTexture ("_baseText", crow_c5);
				crowEye.transform.position = new Vector3(30f,5.5f,28f);
			}
			if (myTimer >= 1.15f && myTimer <= 1.2f){
				string[] cawSounds = new string[] {"Caw4","Caw5","Caw6","Caw7"};
				Grid.SFX.PlaySFXRandom (cawSounds, null, false, null, 1.0f);
			}
			if (myTimer >= 1.3f){
				renderer.material.SetTexture ("_baseText", crow_c4);
				crowEye.transform.position = new Vector3(31f,6.5f,28f);
			}
			if (myTimer >= 1.4f){
				renderer.material.SetTexture ("_baseText", crow_c3);
				crowEye.transform.position = new Vector3(31.5f,7.5f,28f);
			}
			if (myTimer >= 1.5f){
				renderer.material.SetTexture ("_baseText", crow_c2);
				crowEye.transform.position = new Vector3(33f,8f,28f);
			}
			if (myTimer >= 1.6f){
				renderer.material.SetTexture ("_baseText", crow_c1);
				crowEye.transform.position = new Vector3(32.5f,7.75f,28f);
			}
			// The timer is not cleared here; restart handles that when the next sequence begins.
			if (myTimer >= 1.7f){
				crowAnimation = Crow.Normal;
			}
		}
	}
}
