/*
 * Kills the player on trigger contact, records the kill type, and reverses a parent moving
 * platform when movables or beam walls touch it.
 */
using UnityEngine;

public class Trigger_KillPlayer : MonoBehaviour {
	
	public Player_Movement.KillTypes KillType;

	void OnDrawGizmos() {

		BoxCollider Trigger = collider as BoxCollider;

		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(new Vector3(Trigger.center.x, Trigger.center.y, Trigger.center.z), new Vector3(Trigger.size.x, Trigger.size.y, Trigger.size.z));
		
		Gizmos.color = new Color(1.0f,0,0,0.25F);
		Gizmos.DrawCube(new Vector3(Trigger.center.x, Trigger.center.y, Trigger.center.z), new Vector3(Trigger.size.x, Trigger.size.y, Trigger.size.z));
	}

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider other){
		CheckPlayer(other);		

		// Mover Platforms movement change by switch		
		if (other.transform.tag == "Movables" || other.transform.tag == "BeamWall")
		{
			// Only a parent tagged MovablePlatforms is reversed; a TraveltoA state becomes
			// TraveltoB and TraveltoB becomes TraveltoA, and any other state is left as it is.
			if(transform.parent != null && transform.parent.tag == "MovablePlatforms")
			{
				if(transform.parent.GetComponent<Mover_Platform>().estadoActual == Mover_Platform.Estado.TraveltoA)					
				{
					transform.parent.GetComponent<Mover_Platform>().estadoActual = Mover_Platform.Estado.TraveltoB;					
				}
				else if(transform.parent.GetComponent<Mover_Platform>().estadoActual== Mover_Platform.Estado.TraveltoB)
				{
					transform.parent.GetComponent<Mover_Platform>().estadoActual = Mover_Platform.Estado.TraveltoA;
				}
			}
		}
	}

	void OnTriggerExit (Collider other){

	}

	void CheckPlayer (Collider other)
	{
		Player_Movement P_Move = other.GetComponent<Player_Movement> ();
		// An already dead player is skipped, so the death state and kill type are set only once.
		if (other.gameObject == GameObject.FindWithTag ("Player") && P_Move.estadoPlayer != Player_Movement.PlayerState.Death) {
			// Platforms
			if (transform.parent == null || transform.parent.tag == "MovablePlatforms") {
				P_Move.Killtype = KillType;
				P_Move.estadoPlayer = Player_Movement.PlayerState.Death;

				if(KillType == Player_Movement.KillTypes.Normal)
				{
					Achievements.SetDeathAchievement(Achievements.ACH_DEATH_TYPE.SQUASHED);
					Grid.SFX.PlaySFX("Death_Squashed", null, false, null, 1.0f);
				}
				
			}
				// Ball or tile or ...
					else {
				// A trigger on a tile that is rotating does not kill; any other parent kills
				// without the achievement or sound.
				bool rotating = transform.parent.tag == "Tile" && transform.parent.GetComponent<Mouse_RotationBase>().TileIsRotating;
				if (transform.parent.tag == "Tile" && rotating) {
					// A rotating tile does not kill the player
				} else {
					P_Move.Killtype = KillType;
					P_Move.estadoPlayer = Player_Movement.PlayerState.Death;
				}
			}
		}
	}

	/// <summary>
	/// Checks again on every frame of contact, so a player already inside when a tile stops
	/// rotating is still killed.
	/// </summary>
	void OnTriggerStay(Collider other){
		CheckPlayer (other);
	}
	// Update is called once per frame
	void Update () {
	}
}
