/*
 * Spawns copies of water at this position in the first Update, then stops. The counter starts at
 * 1, so a waterLimit of 100 produces 99 copies.
 */
using UnityEngine;
/// <summary>
/// Um pequeno script que controla a quantidade de agua que sai pelo menos no momento de teste.
/// </summary>
public class WaterEmitter : MonoBehaviour {
	public GameObject water;
	public int waterLimit = 100;
	int waterCounter = 1;
	void Start () {
		
	}
	
	void Update () {
	
		while(waterCounter < waterLimit){
			Instantiate(water.gameObject, transform.position, Quaternion.identity);
			waterCounter = waterCounter + 1;
		}
	}
}
