/*
 * Moves a crow relative to the object tagged Player according to estadoCorvo, which other scripts
 * set, with one branch per state in Update. Awake rescales the crow when a LevelProper object
 * exists, and levelScale then multiplies most distances and speeds. Each frame pins z, turns the
 * crow to face the player and runs the branch for the current state. Idle drifts along a random
 * vector that is re-rolled every 2 to 4 seconds. Touching the player returns the crow to Idle
 * except in Portal, where the crow grabs the player by parenting it and carries it away.
 */
using UnityEngine;

public class Crow_NPC : MonoBehaviour
{
	public float zplane = -10;
	
	private float levelScale = 1.0f;

	void Awake()
	{
		if (GameObject.Find("LevelProper"))
		{
			// The factor follows the camera size: size 52.5 gives 0.5, which scales the position
			// by 0.5 and the size by 0.5*1.25 = 0.625.
			levelScale = Camera.main.orthographicSize/105.0f;
			transform.position = new Vector3(transform.position.x*levelScale, transform.position.y*levelScale, transform.position.z*levelScale);
			transform.localScale = new Vector3(transform.localScale.x*levelScale*1.25f, transform.localScale.y*levelScale*1.25f, transform.localScale.z*levelScale*1.25f);
		}
	}

	/// <summary>
	/// Recomputed each Update as the point 10*levelScale above the player, at the crow's own z.
	/// </summary>
	private Vector3 destination;

	private GameObject Player;
	
	bool endLevel;

	/// <summary>
	/// introDone is set by the Intro branch. outroDone stops the facing flip and switches Outro to
	/// its fly-away motion.
	/// </summary>
	public bool introDone, outroDone;

	public enum Estado
	{
		Idle,
		Travel,
		Portal,
		Intro,
		Outro
	};

	public float timer;
	public int sec;

	public Vector3 target;

	public Estado estadoCorvo;

	void Start()
	{
		Player = GameObject.FindWithTag ("Player");

		target = ResetTarget();
		sec = ResetSec ();
	}

	/// <summary>
	/// x is in [-levelScale, levelScale) and y in [-levelScale, 2*levelScale), so on average the
	/// Idle drift goes upward.
	/// </summary>
	public Vector3 ResetTarget()
	{
		return new Vector3(Random.Range(-1*levelScale,1*levelScale), Random.Range(-1*levelScale,2*levelScale), 0f);
	}

	/// <summary>
	/// Also zeroes timer as a side effect. The integer Range excludes its upper bound, so the
	/// result is 2, 3 or 4.
	/// </summary>
	public int ResetSec()
	{
		timer = 0;
		return Random.Range(2,5);
	}

	void OnTriggerEnter (Collider other) 
	{
		// Portal is excluded so that a contact during the pickup cannot drop the crow back to
		// Idle.
		if(other.gameObject == Player && estadoCorvo != Estado.Portal)
		{	
			string[] sfxArray = {"Caw4", "Caw5", "Caw6", "Caw7"};
			Grid.SFX.PlaySFXRandom (sfxArray );

			estadoCorvo = Estado.Idle;
		}
	}

	void Update () 
	{
		timer += Time.deltaTime;

		if(timer > sec)
		{ 
			target = ResetTarget();
			sec = ResetSec ();
		}

		destination = new Vector3(Player.transform.position.x, Player.transform.position.y + 10*levelScale, transform.position.z);

		// Forces z every frame: with zplane -10 and levelScale 0.5, z stays at -5.
		transform.position = new Vector3(transform.position.x, transform.position.y, zplane*levelScale);

		// Rotation
		if(transform.position.x > Player.transform.position.x && !outroDone)
		{
			// Faces left while the crow is right of the player, and always faces right once
			// outroDone is set.
			transform.rotation = Quaternion.Euler(transform.rotation.x, 180, transform.rotation.z);
		}
		else
		{
			transform.rotation = Quaternion.Euler(transform.rotation.x, 0, transform.rotation.z);
		}

		// Stop sound
		if(estadoCorvo == Estado.Idle)
		{
			Grid.SFX.StopSFX ("Flap_loop");
		}

		// Idle
		if(estadoCorvo == Estado.Idle)
		{
			// Translate moves in local space, so while the crow is turned 180 degrees the x drift
			// is reversed. target already includes levelScale, so the speed scales with levelScale
			// squared.
			transform.Translate(target*Time.deltaTime*levelScale);
		}

		// Travel
		if(estadoCorvo == Estado.Travel)
		{
			Grid.SFX.PlaySFX ("Flap_loop");
			// The step is distance*100*levelScale*dt. With levelScale 1 and dt 0.016 that is 1.6
			// times the distance, and MoveTowards clamps it, so the crow reaches the destination
			// almost at once.
			transform.position = Vector3.MoveTowards(transform.position, destination, Vector3.Distance(destination, transform.position) * 100 * levelScale * Time.deltaTime);

			// The distance is measured to the player at the crow's z, not to the destination 10
			// units above, so the 20*levelScale radius is reached.
			if(Vector3.Distance (transform.position, new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z)) <= 20*levelScale)
			{
				estadoCorvo = Estado.Idle;
			}
		}

		// Portal
		if(estadoCorvo == Estado.Portal)
		{
			Grid.SFX.PlaySFX ("Flap_loop");

			// endLevel makes EndLevel play only once for this component.
			if(!endLevel)
			{
				Grid.SFX.PlaySFX ("EndLevel");
				endLevel = true;
			}

			// Within 11*levelScale of a living player, the crow parents the player, puts it just
			// off the crow's plane and disables both colliders. It then flies toward a point 325
			// to 350 right and 50 to 150 up, at 150*levelScale per second, and that point is
			// re-rolled every frame.
			if (Vector3.Distance(transform.position, new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z)) < 11*levelScale && Player.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
			{
				Player.transform.parent = transform;
				Player.transform.rotation = Quaternion.Euler (0, 0, 0);
				Player.GetComponent<Player_Movement>().zplane = zplane - 0.01f*levelScale;
				Player.GetComponent<Player_Animation>().crowCatched = true;
				Player.collider.enabled = false;
				collider.enabled = false;
				transform.position = Vector3.MoveTowards(transform.position, new Vector3 (transform.position.x + Random.Range (325*levelScale, 350*levelScale) , transform.position.y + Random.Range (50*levelScale, 150*levelScale), transform.position.z) , 150*levelScale * Time.deltaTime);

			}
			else if(Player.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
			{
				// The approach speed per second is 125*levelScale plus the remaining distance, so
				// the crow closes fast from far away.
				transform.position = Vector3.MoveTowards(transform.position, destination, (125*levelScale + Vector3.Distance(destination, transform.position)) * Time.deltaTime);
			}

			// If the player is dead, the crow flies off the same way without the player.
			if(Player.GetComponent<Player_Movement>().estadoPlayer == Player_Movement.PlayerState.Death)
			{
				transform.position = Vector3.MoveTowards(transform.position, new Vector3 (transform.position.x + Random.Range (325*levelScale, 350*levelScale) , transform.position.y + Random.Range (50*levelScale, 150*levelScale), transform.position.z) , 150*levelScale * Time.deltaTime);
			}
		}

		// Intro
		if(estadoCorvo == Estado.Intro)
		{
			Grid.SFX.PlaySFX ("Flap_loop");
			// Uses unscaled values. The crow moves 0.05 plus half the distance times dt each frame
			// until it is within 10 units. After introDone is set, it stays where it is.
			if (Vector3.Distance(transform.position, new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z)) > 10 && !introDone)
			{
				transform.position = Vector3.MoveTowards(transform.position, destination, 0.05f + Vector3.Distance(destination, transform.position) * Time.deltaTime/2);
			}
			else
			{
				introDone = true;
			}
		}

		// Outro
		if(estadoCorvo == Estado.Outro)
		{
			Grid.SFX.PlaySFX ("Flap_loop");
			if(outroDone)
			{
				transform.rotation = Quaternion.Euler(transform.rotation.x, 0, transform.rotation.z);
				// Flies right at 50 units per second toward a point 400 to 500 ahead, re-rolled
				// every frame and not scaled.
				transform.position = Vector3.MoveTowards(transform.position, new Vector3 (transform.position.x + Random.Range (400, 500) , transform.position.y + Random.Range (150, -100), transform.position.z) , 50 * Time.deltaTime);
			}	

			// Before outroDone, the crow closes in on the player until it is within 35 units.
			if (Vector3.Distance(transform.position, new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z)) > 35 && !outroDone)
			{
				transform.position = Vector3.MoveTowards(transform.position, destination, 0.01f + Vector3.Distance(destination, transform.position) * Time.deltaTime/2);
			}
		}
	}
}
