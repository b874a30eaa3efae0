/*
 * Runs the ending sequence on a timeline counted from Awake. Awake starts music and sound, finds
 * the objects it drives, hides the cursor and adds a LevelData used to move on. Every frame
 * deactivates each Beam, zooms the camera in and pans it toward a point below Tile_5. After the
 * particle system has played 3 seconds, it swaps effects, hides the player and spawns Munin. At 7
 * s a caw plays, at 10 s both crows are sent off and a fade starts, and when the fade ends the
 * next level loads once.
 */
using UnityEngine;

public class Ending : MonoBehaviour {
	public Color fadeTo = new Color(1.0f,1.0f,1.0f,1.0f);
	[Header("Fade Durations")]
	public float fadeOutDuration = 5.0f;

	private ParticleSystem PS;
	private ParticleEmitter explosion;
	private ParticleEmitter energy;
	private ParticleEmitter particles;

	private float timer;
	private bool  spawnedCrow;

	private GameObject Munin;
	private GameObject Player;
	private GameObject Mouse;

	private ParticleEmitter FeatherEmitter;

	private bool dothecaw = false;

	private bool finalDestination;

	private bool ChangeLevel;

	private LevelData Level_Data;

    private Vector3 Tile5Position;

	GameObject[] Beams;

	void Awake () 
	{
		// Music - On!
		Grid.Musics.PlayMusic("Ending", true);

        explosion = transform.Find("Explosion").GetComponent<ParticleEmitter>();
        energy = transform.Find("Energy").GetComponent<ParticleEmitter>();
        particles = transform.Find("Particles").GetComponent<ParticleEmitter>();
		Player = GameObject.FindWithTag ("Player");
		Mouse = GameObject.FindWithTag ("MouseCursor");
		FeatherEmitter = GameObject.Find ("FeatherTrail").GetComponent<ParticleEmitter> ();
		PS = GetComponent<ParticleSystem>();
		Beams = GameObject.FindGameObjectsWithTag ("Beam");
        Tile5Position = GameObject.Find("Tile_5").transform.position;
		Level_Data = gameObject.AddComponent <LevelData>();

		if(Mouse)
		{
			Mouse.SetActive(false);
		}

		Grid.SFX.PlaySFX("Transformation");
	}

    void Update () 
	{
		foreach (GameObject beam in Beams) 
		{
			beam.GetComponent<Entity_Beam>().Deactivate ();
		}

		timer += Time.deltaTime;
		// The size shrinks by 4 per second, so by the 10 s mark it is 40 smaller.
		Camera.main.orthographicSize = Camera.main.orthographicSize - 4*Time.deltaTime;
        Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, Tile5Position-new Vector3(0,25,0), 6*Time.deltaTime);


		// spawnedCrow makes this run once. Munin appears 5 units further along z.
		if(PS.time >= 3 && !spawnedCrow)
        {
			if(explosion != null)
			{
				explosion.emit = true;
			}
			if(particles != null)
			{
				particles.emit = true;
			}
			energy.emit = false;
            
			Player.renderer.enabled = false;
			FeatherEmitter.emit = false;
			
			Munin = Instantiate (Resources.Load("Munin"), transform.position + new Vector3 (0,0,5), Quaternion.identity) as GameObject;

			spawnedCrow = true;

			PS.Clear (true);
			PS.Stop ();
        }

		if(timer > 7.0f && !dothecaw)
		{
			string[] sfxArray = {"Caw4", "Caw5", "Caw6", "Caw7"};
			Grid.SFX.PlaySFXRandom(sfxArray);

			dothecaw = true;
		}

		if (timer > 10.0f && !finalDestination) 
		{
			// Hugin's outroDone switches its Outro branch to flying away. Munin is set to Travel,
			// and the Grid values let the sound fade with the screen.
			GameObject.FindWithTag ("Hugin").GetComponent<Crow_NPC> ().outroDone = true;
			Munin.GetComponent<Crow_Munin>().estadoCorvo = Crow_Munin.Estado.Travel;
			finalDestination = true;
			
			Camera.main.GetComponent<UI_Fader> ().StartFade(fadeTo, fadeOutDuration);
			Grid.m_fadeDuration = fadeOutDuration;
			Grid.m_fadeOutTheSound = true;
		}

		// ChangeLevel keeps Get_Next_Level to a single call after the fade finishes.
		if (Camera.main.GetComponent<UI_Fader> ().isFading == false && finalDestination && !ChangeLevel)
		{
			Grid.SFX.StopSFX ("Flap_loop");
		    ChangeLevel = true;
			Level_Data.Get_Next_Level();
		}
    }
}
