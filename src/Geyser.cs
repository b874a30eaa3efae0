/*
 * Hazard that arms on any trigger contact. After timetoactivate seconds it starts emitting and
 * becomes lethal; after secondsactivated seconds it stops emitting, clears kill and disarms. Only
 * an object named Girl that stays inside while kill is true gets its player state set to Death.
 */
using UnityEngine;
using System.Collections;

public class Geyser : MonoBehaviour {
	
	bool activate = false;
	bool kill = false;
	bool m_burning = false;
	public float timetoactivate = 0.5f;
	public int secondsactivated = 4;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (activate && !m_burning){
			m_burning = true;
			StartCoroutine(WaitandBurn(timetoactivate));
			StartCoroutine(NotKilling());
		}
	}
	
	void OnTriggerStay(Collider collision){
		if (activate == false){
			activate = true;
		}
		
		if (collision.gameObject.name == "Girl" && activate && kill){
			collision.gameObject.GetComponent<Player_Movement>().estadoPlayer = Player_Movement.PlayerState.Death;
			
		}
	}
	
	IEnumerator WaitandBurn(float delay){
			  
		yield return new WaitForSeconds(delay);
		print("wait");
		particleEmitter.emit = true;
		kill = true;
	
	}
	
	IEnumerator NotKilling(){
		
		yield return new WaitForSeconds(secondsactivated);
		particleEmitter.emit = false;
		kill = false;	
		activate = false;
		m_burning = false;
	
	}
	
}
