/*
 * Trigger volume that moves every collider entering it back to spawnpoint, so the emitted objects
 * loop.
 */
using UnityEngine;
/// <summary>
/// Outro script que respeita em vão o seu nome. Apenas funciona, respawnando objetos que estão sendo
/// emitidos infinitamente.
/// </summary>
public class WaterRespawn : MonoBehaviour {
	public Transform spawnpoint;
	
	// Use this for initialization
	void Start () {
	
	}
	
/// <summary>
/// Only the position is set here, and the object is left otherwise unchanged.
/// </summary>
void OnTriggerEnter(Collider collision){
		collision.gameObject.transform.position = spawnpoint.transform.position;
	}

	void Update () {
	
	}
}
