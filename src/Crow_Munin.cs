/*
 * Moves a crow according to estadoCorvo, which this class never changes. In Idle it drifts in a
 * random direction that changes every 2 to 4 seconds. In Travel it turns to face the other way and
 * flies right with the flap loop playing. In every state z is held at zplane.
 */
using UnityEngine;


public class Crow_Munin : MonoBehaviour {

	//Machine de estados
	public float timer;
	public int sec;
	public Vector3 target;

	public float zplane = -10;
	
	//Estados do corvus
	public enum Estado{Idle, Travel, Final};
	public Estado estadoCorvo;


	void Awake()
	{
		target = ResetTarget();
		sec = ResetSec();
		transform.rotation = Quaternion.Euler(transform.rotation.x, 180, transform.rotation.z);
		string[] sounds = { "Caw4", "Caw5", "Caw6", "Caw7" };
		Grid.SFX.PlaySFXRandom(sounds);
	}
	//Resetar Alvo randomico
	public Vector3 ResetTarget(){
		// The integer Random.Range excludes its maximum, so x is -1, 0 or 1 and y is 0 or 1.
		return new Vector3(Random.Range(-1, 2), Random.Range(0, 2),0.0f);
	}

	public int ResetSec(){
		timer = 0.0f;
		return Random.Range(2, 5);
	}
	
	void Update () 
	{
		timer += Time.deltaTime;

		if(timer > sec){
			target = ResetTarget();
			sec = ResetSec();
		}

		transform.position = new Vector3(transform.position.x, transform.position.y, zplane);
		switch(estadoCorvo){
		case Estado.Idle:
			Grid.SFX.StopSFX("Flap_loop");
			transform.Translate (target * Time.deltaTime);
			break;
		case Estado.Travel:
			transform.rotation = Quaternion.Euler(transform.rotation.x,0, transform.rotation.z);
			Grid.SFX.PlaySFX("Flap_loop");
			// The goal is re-rolled every frame 400 to 450 units ahead, so each frame moves the
			// full 55 units per second.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + Random.Range(400, 450), transform.position.y+ Random.Range(100, -150), transform.position.z), 55 * Time.deltaTime);
			break;
		}
	}
}
