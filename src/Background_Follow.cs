/*
 * Shifts the background opposite to the player's x, scaled by speedDistance, from its starting x,
 * and the same way on y when IsVertical is set. With 0.1 and the player at x 20, it sits 2 units
 * left of its start. It also puts the main camera at the player's x divided by 50.
 */
using UnityEngine;

public class Background_Follow : MonoBehaviour {
	
	private GameObject Player;
	
	public float speedDistance = 0.1f;
	
	private float currentX;
	private float currentY;

	public bool IsVertical;

	void Start ()
	{
		this.Player = GameObject.FindWithTag("Player");
		this.currentX = transform.position.x;
		this.currentY = transform.position.y;
	}

	void LateUpdate ()
	{
		transform.position = new Vector3(this.currentX - this.Player.transform.position.x * this.speedDistance, transform.position.y, transform.position.z);
		
		if(this.Player)
		{
			Camera.main.transform.position = new Vector3(Player.transform.position.x/50.0f, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
		
		if(this.IsVertical)
		{
			transform.position = new Vector3(transform.position.x, this.currentY - this.Player.transform.position.y * this.speedDistance, transform.position.z);
		}
	}
}
