/*
 * Places a collectible on a fixed depth plane and spins it while idle. When the player touches it,
 * it plays a sound and an effect, raises the Portal's counters, updates achievements, then flies
 * toward the player until it is destroyed five seconds later. Start sets estadoActual to Idle, the
 * trigger sets it to Travel, and Update branches on it each frame. The Portal's count and
 * FeathersCollected are shared by every feather. They drive the trail emission and how slowly and
 * how far out each later feather orbits.
 */
using UnityEngine;

public class Feather : MonoBehaviour {
	
	public enum Estado {Idle, Travel, Invisible}
	private bool canCatch = true;
	private float featherDelay;
	private GameObject portal;
	private float moveSpeed = 75f;
	private float rotSpeed = 50f;
	private float IdleSpeed = 50f;
	private GameObject Player;
	public Estado estadoActual;
	public float zPlane = -1f;
	//switch scale level
	float levelScale = 1f;
	bool LevelProper;
	
	ParticleEmitter m_featherTrail;

	
	void Start() {
		//switch scale
		if (GameObject.Find("LevelProper")){
			// A LevelProper object in the scene selects the scaled-down level: the depth of -1
			// becomes -0.047, and the catch effect is loaded from the ScaleDown folder.
			levelScale = 0.047f;
			LevelProper = true;
		}
		//switch scale
		zPlane *= levelScale;
		
		transform.position = new Vector3(transform.position.x, transform.position.y, zPlane);		
		estadoActual = Estado.Idle;
		// Integer arguments give a whole-degree start angle from 0 to 179 about the Z axis.
		transform.RotateAround(transform.position, Vector3.forward, Random.Range(0, 180));
		Player = GameObject.FindWithTag("Player");
		portal = GameObject.Find("Portal");
	
		GameObject t = GameObject.Find("FeatherTrail");
		if (t) {
			m_featherTrail = t.GetComponent<ParticleEmitter>();
		}
		// Start sets the shared trail to emit between half and all of the feathers collected so
		// far, so 6 collected gives 3 to 6; after a catch both limits equal the total.
		if (m_featherTrail) {
			m_featherTrail.maxEmission = portal.GetComponent<Portal>().FeathersCollected;
			m_featherTrail.minEmission = portal.GetComponent<Portal>().FeathersCollected/2;		
		}	
	}
	
	void OnTriggerStay(Collider other)
	{
		// OnTriggerStay fires every physics step while the player overlaps, so canCatch is cleared
		// below and each feather is counted once.
		if (other.gameObject == Player && canCatch){
			string[] catchSounds  = {"Feather7", "Feather8", "Feather9"};
			Grid.SFX.PlaySFXRandom(catchSounds);
			
			// switch scale
			if (LevelProper) {
				Instantiate(
					(GameObject) Resources.Load("EFX/ScaleDown/FeatherCatch"),
					transform.position,
					Quaternion.identity
					);
				
			} else {
				Instantiate(
					(GameObject) Resources.Load("EFX/FeatherCatch"),
					transform.position,
					Quaternion.identity
					);
			}
			
			//add feather to gui
			portal.GetComponent<Portal>().count ++;
			
			//add feathers collected so far
			portal.GetComponent<Portal>().FeathersCollected ++;
	
			//update featherTrail
			if (m_featherTrail) {
				//updating emission to match collected feathers so far for the level
				m_featherTrail.maxEmission = portal.GetComponent<Portal>().FeathersCollected;			
				m_featherTrail.minEmission = portal.GetComponent<Portal>().FeathersCollected;
			}

			// Later feathers lag more: with count 3, featherDelay is 7.5, so this feather moves at
			// 67.5 instead of 75 and switches to the slow orbit at distance 12.5 instead of 5.
			featherDelay = portal.GetComponent<Portal>().count*2.5f;
			moveSpeed = moveSpeed - featherDelay;
			canCatch = false;
			estadoActual = Estado.Travel;
			// DestroyNow runs after five seconds, so the Travel movement only lasts that long.
			Invoke("DestroyNow", 5f);
			renderer.enabled = false;
			
			// Acheivemnents
			// ----------------------------------------------------
			int numFeathers = SaveGame.GetInt(Achievements.ACH_NAMES.ACH_FLO.ToString(), 0);
			// Passes the saved feather total, read under the achievement's name, plus one; the
			// diving total below does the same only while swimming below the liquid surface.
			Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_FLO, numFeathers + 1, Achievements.MAX_FEATHER, 50);
			
			// Check to see if she is diving at the moment of a feather get.
			// ----------------------------------------------------
			if (Player.GetComponent<Player_Movement>().estadoPlayer == Player_Movement.PlayerState.Swimming
				&& Player.GetComponent<Player_Movement>().OnLiquidSurface == false)
			{
				int diving = SaveGame.GetInt(Achievements.ACH_NAMES.ACH_DIP.ToString(), 0);
				Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_DIP, diving + 1, Achievements.MAX_FEATHER_UNDERWATER, 1);
			}
		}
	}
	
	private void DestroyNow(){	
		DestroyObject(gameObject);
	}
	
	void Update () {
				
		if (estadoActual == Estado.Idle){
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0.95f);
			canCatch = true;	
			transform.Rotate(Vector3.up, IdleSpeed * Time.deltaTime);	
		}
		
		if (estadoActual == Estado.Travel){

				
			transform.RotateAround(transform.position, Vector3.forward, rotSpeed * Time.deltaTime);	
			
			// Every Travel frame detaches it from any parent, shrinks it to 0.3, zeroes its alpha
			// and hides the particle renderer.
			transform.parent = null;
			//change scale algorithm
			transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			zPlane = 10f*levelScale;
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0f);
			GetComponent<ParticleRenderer>().enabled = false;

			// Far from the player it homes in at full speed; within 5 plus featherDelay it closes
			// at a quarter speed while circling the player at a fifth of rotSpeed.
			if (Vector3.Distance(transform.position, Player.transform.position) > 5f+featherDelay){
						
				transform.position = Vector3.MoveTowards(transform.position, Player.transform.position, 
					moveSpeed * Time.deltaTime);
			}else{
				transform.position = Vector3.MoveTowards(transform.position, Player.transform.position, 
					(moveSpeed/4) * Time.deltaTime);	
				transform.RotateAround(Player.transform.position, Vector3.forward, (rotSpeed/5) * Time.deltaTime);
			}
		}
		
		if (estadoActual == Estado.Invisible){
			canCatch = false;
			// Alpha drops by 2 per second and stops once it is at or below 0.1.
			if (renderer.material.color.a > 0.1f){
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a - 2f*Time.deltaTime);
			}							
		}		
	}

}
