/*
 * Moves a portal with the player every frame and runs it as a two-state machine, Closed or Open.
 * Feather-tagged objects are counted at Start. The portal opens once count equals that total, the
 * player is grounded or swimming, and the player has not died while it was closed. Count is not
 * changed in this class. While Open, the player is forced into Fly and every tile stops rotating.
 * On levels other than the last, UpdateGUI fades the screen and loads the next level once the fade
 * has finished.
 */
using UnityEngine;

public class Portal : MonoBehaviour {
public enum Estado
	{
		Closed,
		Open
	}
	#region Variables

	public Estado estadoActual;

	public bool IsOpen;
	/// <summary>
	/// Set when the player dies while the portal is Closed and never cleared here, so after a death
	/// this portal instance cannot open.
	/// </summary>
	private bool dontOpen;

	public int count;
	public int FeathersCollected;
	/// <summary>
	/// Number of Feather-tagged objects found at Start; the Closed state compares count with it.
	/// </summary>
	private int requiredFeathers;

	/// <summary>
	/// UpdateGUI runs every frame while Open, so this flag limits the level load to one call.
	/// </summary>
	private bool Next_Level = false;

	private GameObject[] TilesInLevel;
	private GameObject[] FeathersInLevel;
	private GameObject Crow;
    private GameObject player;
    private Player_Movement m_player;
    private LevelData Level_Data;

	public bool lastLevel;
	private bool spawnedTransformation;

    private bool JumpAchieved;

	private float rotSpeed = 10;

	public Color fadeTo = new Color(0, 0, 0, 1);
	private float fadeOutDuration = 3;

	#endregion

	#region Methods
	// Use this for initialization
	void Start () {

		// A new LevelData component is added on each Start, and the collected-feather total is
		// read from it.
		Level_Data = gameObject.AddComponent<LevelData>();
		FeathersCollected = Level_Data.GetFeathersCount();

        player = GameObject.FindWithTag("Player");
        m_player = player.GetComponent<Player_Movement>();

		if(GameObject.FindWithTag("Hugin") != null)
		{
            Crow = GameObject.FindWithTag("Hugin");		}
        else {
            // With no Hugin in the scene, one is loaded from Resources at a random x of -225 to
            // -200, a random y of -50 to 50 and z -5.
            Crow = Instantiate(Resources.Load("Hugin"), new Vector3(Random.Range(-225, -200), Random.Range(-50, 50), -5), Quaternion.identity) as GameObject;
            Crow.transform.parent = transform.parent;
		}

		FeathersInLevel = GameObject.FindGameObjectsWithTag("Feather");
		TilesInLevel = GameObject.FindGameObjectsWithTag("Tile");
		// Counts the feathers, so the result equals FeathersInLevel.Length; with 3 feathers the
		// portal waits for count == 3.
		foreach(GameObject go in FeathersInLevel)
		{
			requiredFeathers++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A dead player sends the portal to z 500; otherwise it follows the player's x and y and
		// keeps its own z.
		if (m_player.estadoPlayer == Player_Movement.PlayerState.Death)
			transform.position = new Vector3(transform.position.x, transform.position.y, 500);
		else
			transform.position = new Vector3(m_player.transform.position.x, m_player.transform.position.y, transform.position.z);

		// The Open case sets IsOpen, so once opened the portal is held in Open on later frames.
		if (IsOpen)
        {
            estadoActual = Estado.Open;
        }

		switch (estadoActual)
		{			
			case Estado.Closed:
				if (m_player.estadoPlayer == Player_Movement.PlayerState.Death)
				{
					dontOpen = true;	
				}
				if (count == requiredFeathers)
				{	
					// A swimming player counts as allowed even while onAir is true.
					if(!m_player.onAir || m_player.estadoPlayer == Player_Movement.PlayerState.Swimming)
					{
						if(!dontOpen && m_player.estadoPlayer != Player_Movement.PlayerState.Death)
						{
							estadoActual = Estado.Open;
						
							if (FluidManager.Exists())
								FluidManager.GetInstance().EnableSimulation = false;
						}
					}
				}
				break;
				
			case Estado.Open :
				// On the last level the crow plays its outro, and the transformation effect is
				// spawned once, 10 units back on z from the player.
				if (lastLevel) {
                    Crow.GetComponent<Crow_NPC>().estadoCorvo = Crow_NPC.Estado.Outro;
					// Spawn Transformation state
					if(!spawnedTransformation)
					{
                        Instantiate(Resources.Load("EFX/Transformation"), player.transform.position - new Vector3(0, 0, 10), Quaternion.identity);
						spawnedTransformation = true;
					}
				}
                else
                {
                    Crow.GetComponent<Crow_NPC>().estadoCorvo = Crow_NPC.Estado.Portal;
                    // If the player has not jumped, the no-jump achievement advances by one, and
                    // only once per portal.
                    if (!m_player.Jumped && !JumpAchieved)
                    {
                        JumpAchieved = true;
                        int value = SaveGame.GetInt(Achievements.ACH_NAMES.ACH_VER.ToString("F"), 0);
                        Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_VER, value + 1, Achievements.MAX_LEVELS_NOJUMP, 1);
                    }
                }

				// Change Backup player State

				if(m_player.estadoPlayer == Player_Movement.PlayerState.Swimming)
				{
                    // The backup states record swimming or normal before the player is switched to
                    // Fly.
                    m_player.BackupPlayerState = Player_Movement.PlayerState.Swimming;
                    m_player.BackupSwimPlayerState = Player_Movement.PlayerState.Swimming;
				}
				if(m_player.estadoPlayer == Player_Movement.PlayerState.Normal)
				{
                    m_player.BackupPlayerState = Player_Movement.PlayerState.Normal;
				}

				if(m_player.estadoPlayer != Player_Movement.PlayerState.Death)
				{
					m_player.estadoPlayer = Player_Movement.PlayerState.Fly;
				}

				IsOpen = true;

				// Tiles without Mouse_Rotation are treated as Mouse_RotationLiquid; either way
				// rotation is blocked and the component is disabled.
				foreach (GameObject tileObj in TilesInLevel)
				{
					MonoBehaviour mono = tileObj.GetComponent<Mouse_Rotation>();
					if (mono)
					{
						(mono as Mouse_Rotation).TileCanRotate = false;
					}
					else
					{
						mono = tileObj.GetComponent<Mouse_RotationLiquid>();
						(mono as Mouse_RotationLiquid).TileCanRotate = false;
					}

					mono.enabled = false;
				}
				
				break;

		}

        UpdateGUI();
	}
	
	public void UpdateGUI() {
		// The last level never fades or loads from here.
		if (estadoActual == Estado.Open && !lastLevel)
		{
			Camera.main.GetComponent<UI_Fader> ().StartFade (fadeTo, fadeOutDuration);
			Grid.m_fadeDuration = fadeOutDuration;
			Grid.m_fadeOutTheMusic = true;
			
			if (!Camera.main.GetComponent<UI_Fader> ().isFading && !Next_Level && m_player.estadoPlayer != Player_Movement.PlayerState.Death) {
				Next_Level = true;
							
				// Demo builds end at EndDemo after scene J_L6 and otherwise load the next build
				// index; other builds hand off to LevelData and save the feathers.
				if(AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.DEMO)
				{
					if(Application.loadedLevelName == "J_L6")
					{
						Application.LoadLevel ("EndDemo");
					}
					else
					{
						Application.LoadLevel (Application.loadedLevel + 1);
					}
				}

				else
				{
					Level_Data.Get_Next_Level();
					Level_Data.Save_Feathers(FeathersCollected);
				}			
			}
		}
	}

	#endregion
}
