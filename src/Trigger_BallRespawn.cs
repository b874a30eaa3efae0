using UnityEngine;

public class Trigger_BallRespawn : MonoBehaviour {
	
	public Transform spawnpoint;
	public GameObject ball;

	// Use this for initialization
	void Start () {
	
	}


	void OnTriggerEnter (Collider collision){
		if (collision.gameObject == ball) {
			ball.transform.position = spawnpoint.transform.position;
		}
	}


	// Update is called once per frame
	void Update () {
	
	}
}
