/*
 * Bobs the object vertically between Offset above and Offset below its starting height, waiting
 * Wait seconds within one unit of each end before turning back. The step per frame is Speed/1000
 * plus the remaining distance divided by Acc, so it slows near each end and is tied to frame rate,
 * not time.
 */
using UnityEngine;

public class Background_Bobbing : MonoBehaviour {

	private GameObject Player;

	public float position1;
	public float position2;

	public float moveTo;

	public float Wait;
	private float counter = 0.0f;

	public float Offset = 5.0f;

	public float Speed = 5.0f;
	public float Acc = 400.0f;
	private float velocity;

	public float phase = 0.0f;

	public bool isHela = false;

	void Start ()
	{
		this.Player = GameObject.FindWithTag("Player");

		this.position1 = transform.position.y + this.Offset;
		this.position2 = transform.position.y - this.Offset;

		this.moveTo = this.position1;

		// Shifts the start by Offset times phase after both ends are fixed; phase 0.5 with Offset
		// 5 starts 2.5 units up.
		transform.position = new Vector3(transform.position.x, transform.position.y + this.Offset * this.phase/1.0f, transform.position.z);
	}
	
	void Update ()
	{
		if(Vector3.Distance(new Vector3(transform.position.x, this.position1, transform.position.z), transform.position) <= 1.0f)
		{
			this.counter += 1.0f * Time.deltaTime;

			if(this.counter >= this.Wait)
			{
				this.moveTo = this.position2;
				this.counter = 0.0f;
			}
		}
		if(Vector3.Distance(new Vector3(transform.position.x, this.position2, transform.position.z), transform.position) <= 1.0f)
		{
			this.counter += 1.0f * Time.deltaTime;

			if(this.counter >= this.Wait)
			{
				this.moveTo = this.position1;
				this.counter = 0.0f;
			}
		}

		if(this.isHela == false)
		{
			// With Speed 5, Acc 400 and 10 units left, the step is 0.005 + 0.025 = 0.03 units this
			// frame.
			this.velocity = this.Speed/1000 + Vector3.Distance(new Vector3(transform.position.x, this.moveTo, transform.position.z), transform.position)/Acc;

			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, this.moveTo, transform.position.z), this.velocity);
		}
		else
		{
			// In Hela mode, when the player drops below y -5 the target moves 75 units lower.
			// Being far from both ends, the wait counter stops until the player is back above -5.
			if(this.Player.transform.position.y >= -5.0f){
				this.velocity = this.Speed/1000 + Vector3.Distance(new Vector3(transform.position.x, this.moveTo, transform.position.z), transform.position)/Acc;

				transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, this.moveTo, transform.position.z), this.velocity);
			}
			else{
				this.velocity = this.Speed/1000 + Vector3.Distance(new Vector3(transform.position.x, this.moveTo - 75.0f, transform.position.z), transform.position)/Acc;

				transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, this.moveTo - 75.0f, transform.position.z), this.velocity);
			}
		}
	}
}
