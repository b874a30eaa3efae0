/*
 * Offsets the object's local position from where it started, in the same direction as the player
 * and scaled by speedDistance; with 0.1 and the player at (30, -10), that adds (3, -1).
 */
using UnityEngine;

public class Background_Hela : MonoBehaviour {

	private GameObject Player;
	
	public float speedDistance = 0.1f;

	private float currentX;
	private float currentY;

	public bool MoveLevel = false;

	void Start ()
	{
		this.Player = GameObject.FindWithTag("Player");
		this.currentX = transform.localPosition.x;
		this.currentY = transform.localPosition.y;
	}

	void Update ()
	{
		transform.localPosition = new Vector3(this.currentX + this.Player.transform.position.x * this.speedDistance, this.currentY + this.Player.transform.position.y * this.speedDistance, transform.localPosition.z);
	}
}
