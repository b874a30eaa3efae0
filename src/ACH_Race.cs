/*
 * Times the level from Start and unlocks the race achievement once, if the tagged Feather's
 * renderer turns off within 46 seconds. Past 46 seconds the timer keeps running, so the condition
 * can no longer hold.
 */
using UnityEngine;

public class ACH_Race : MonoBehaviour {

	private float timer = 0.0f;
	private float timeChallenge = 46.0f;

	GameObject Feather;

	private bool done;

	void Start ()
	{
		this.Feather = GameObject.FindGameObjectWithTag("Feather");
	}

	void Update ()
	{
		if(!this.done){
			this.timer += 1.0f * Time.deltaTime;
		}

		if(this.Feather != null)
		{
			if(this.Feather.GetComponent<Feather>().renderer.enabled == false && this.timer <= this.timeChallenge && !this.done){
				print("ACHIEVEMENT UNLOCKED: RACE TO THE GOLDEN THRONE!");
				Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_RAC);
				this.done = true;
			}
		}
	}
}
