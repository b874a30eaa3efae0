/*
 * Moves a rigidbody player character through walking, ladder climbing, swimming, cinematic, flying
 * and several death sequences, with each physics tick choosing its behaviour from the current
 * state value. Update does the sensing. It reads the fluid particle count gathered by the fluid
 * callback, switches between walking and swimming, starts jumps, and casts rays ahead of and below
 * the player to set the push, block, airborne and landing flags. FixedUpdate then sets the
 * rigidbody up for the state and calls the matching input routine, which reads those flags.
 * Collision callbacks record the touched tile's name, and a death ends by reloading the current
 * scene through a delayed restart.
 */
using UnityEngine;

public class Player_Movement : MonoBehaviour {

	#region Enums
	/// <summary>
	/// Each value selects one branch of FixedUpdate. Update only moves the player between Normal
	/// and Swimming, while the ladder routine and collision entry return the player to Normal.
	/// </summary>
	public enum PlayerState {Normal, Ladder, Cinematic, Death, Spawn, Swimming, Fly}
	/// <summary>
	/// Chooses which death sequence runs while the state is Death. Spikes is turned into Normal
	/// after one tick.
	/// </summary>
	public enum KillTypes {Spikes, Fire, Beam, Normal}
	#endregion
	
	#region Variables
	public PlayerState estadoPlayer;//control movement state.
	public PlayerState BackupPlayerState = PlayerState.Normal;
	public PlayerState BackupSwimPlayerState;
	public KillTypes Killtype = KillTypes.Normal;
	public float SwimmingSpeedVertical = 5.0f;
	public float SwimmingSpeedHorizontal = 2.0f;
	public float SwimmingJump = 2.5f;
	public float SwimmingDrag = 2.0f;
	/// <summary>
	/// Multiplier on the stored mass while swimming, so the default 0.25 makes the player a quarter
	/// as heavy. Swim forces are multiplied by the current mass, so the accelerations they give do
	/// not depend on it.
	/// </summary>
	public float m_massInsideLiquidScaleFactor = 0.25f;
	/// <summary>
	/// Added on every swimming tick after being multiplied by the mass, so it acts as an
	/// acceleration; the zero default adds nothing.
	/// </summary>
	public Vector2 UnderWaterForce = Vector2.zero;
	/// <summary>
	/// When true, a swim jump needs OnLiquidSurface; when false, the player can jump from anywhere
	/// in the fluid.
	/// </summary>
	public bool CanJumpOnlyOnSurface = true;
	/// <summary>
	/// Grows at acc per second while a direction is held, and Update clamps it to maxSpeed, or to
	/// PushingSpeed while canPush is set. It serves as the ground speed, the air-control cap and
	/// the speed for leaving a ladder.
	/// </summary>
	private float moveSpeed;//the speed of player.
	private float acc = 200.0f;//how fast the player accelerates.
	public float maxSpeed = 50.0f;//the max speed the player can move.
	public float PushingSpeed = 16.0f;
	/// <summary>
	/// Set when a swim jump fires and cleared once the vertical velocity is no longer positive, so
	/// one press gives one impulse.
	/// </summary>
	private bool isJumpingFromLiquid = false;
	/// <summary>
	/// Rigidbody mass captured at Start; Normal restores it and Swimming scales it down.
	/// </summary>
	private float m_mass;
	public bool OnLiquidSurface = false;
	private float maxFallingSpeed = 50.0f;//the max speed the player can fall.
	float ACHIEVEMENTIMER = 0.0f;	// achievement cir timer.

	private float moveLadder = 25f;//how fast the player climb on ladder.
	private float moveSpeedAir = 3.5f;//if is on air the player will move different.
	/// <summary>
	/// Depth the player is pinned to every Update; the beam death moves it to -10 scaled.
	/// </summary>
	public float zplane = 5f;//keep the player on the world
	private float jumpBoost = 50f; //valor que multiplica quando o player pula
	/// <summary>
	/// Upward impulse for the held-jump boost; each ground jump resets it and each use lowers it.
	/// </summary>
	private float JumpImpulse = 0f;
	
	private float distanceToGroundR;//the distance to ground from right
	private float distanceToGroundL;//the distance to ground from left
	/// <summary>
	/// Distances from the lower and upper forward rays. Each keeps its last value when its ray hits
	/// nothing.
	/// </summary>
	private float distanceToFront;
	private float distanceToFMovables;
	
	/// <summary>
	/// False while airborne, so the landing sound plays once per landing.
	/// </summary>
	bool landSFX = true;
	
	/// <summary>
	/// Zero until the first horizontal input, then plus or minus world right. The forward rays are
	/// cast along it.
	/// </summary>
	private Vector3 facingDirection;
	
	public bool canPush = false;
	public bool frontBlock = false;
	
	public bool canJump = true;

    /// <summary>
    /// Jump hold timer. A jump sets it to 0.2 s, it counts down each frame until the button is
    /// released, and release zeroes it. The boost in DefaultInput applies once it drops below 0.1.
    /// </summary>
    float timer = 0f;
    float playerTimeOnFluid = 0f;
    bool playedSplash = false;

    public bool onAir = false; // indica se o player esta no ar
    /// <summary>
    /// Number of fluid particles per interval at or above which the player counts as submerged.
    /// </summary>
    public int minFluidCountForSwim = 4;

    /// <summary>
    /// The fluid callback fills fluidCount. Update copies it to lastFluidCount and clears it, so
    /// decisions use the count from the previous interval.
    /// </summary>
    int fluidCount = 0;
    int lastFluidCount = 0;
    /// <summary>
    /// Seconds a walking player must stay submerged before becoming Swimming, unless still airborne
    /// after a splash.
    /// </summary>
    public float playerFluidTransitionDelay = 1f;

    /// <summary>
    /// When set, the next Update zeroes the velocity of a non-kinematic body and clears the flag.
    /// </summary>
    public bool resetSpeed = false;
    public string TouchingTile; // tile que o player esta tocando.
	public GameObject OnLadderObj;
	public string OnTile;

    private string FloorSound;
	private string LandSound;
	private string PreviousFloorSound;

    /// <summary>
    /// 1 for a standalone player and 0.047 when the player has a parent. Every distance, speed and
    /// ray offset below is multiplied by it.
    /// </summary>
    private float levelScale = 1f;
	//level proper
	private bool DoubleJump = false;
	private GameObject Tile_1;
	private GameObject Tile_2;
	private GameObject Tile_3;
	private GameObject Tile_4;
	private GameObject Tile_5;
	private GameObject Tile_6;
	private GameObject DeathByBeam;
	private GameObject DeathByFire;
	private bool spawnedDeathExplosion;
	private bool spawnedDeathByBeam;
	private bool spawnedDeathByFire;
	private bool instantiateFade = false; // one fade overlay while RestartLevel repeats
	/// <summary>
	/// True when the player has a parent. It picks the ScaleDown effect prefabs and the tile-name
	/// rules used in collisions.
	/// </summary>
	private bool LevelProper = false;
	
	public bool Jumped = false;
	#endregion
	
	#region Default
	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		FloorSound = "";
		
		// A parent marks the scaled-down level. With 0.047, maxSpeed 50 becomes 2.35, acc 200
		// becomes 9.4 and zplane 5 becomes 0.235.
		if(transform.parent){
			levelScale = 0.047f;
			LevelProper = true;
		}
		
		jumpBoost *= levelScale;
		zplane *= levelScale;
		maxSpeed *= levelScale;
		PushingSpeed *= levelScale;
		maxFallingSpeed *= levelScale;
		moveSpeedAir *= levelScale;
		acc *= levelScale;
		moveLadder *= levelScale;

        // Stored before any state changes it, so Normal can restore the original mass after
        // swimming.
        m_mass = rigidbody.mass;

        // Registers for per-particle fluid hits only when a fluid manager exists. Without it,
        // nothing here raises the fluid count.
        if (FluidManager.Exists())
            FluidManager.GetInstance().AddFluidCollisionDelegate(new CollisionResolver.FluidCollisionDelegate(OnFluidCollision));

		// Looked up by name once. Any tile that is not present stays null, and DisableTileRotation
		// skips it.
		Tile_1 = GameObject.Find("Tile_1");
		Tile_2 = GameObject.Find("Tile_2");
		Tile_3 = GameObject.Find("Tile_3");
		Tile_4 = GameObject.Find("Tile_4");
		Tile_5 = GameObject.Find("Tile_5");
		Tile_6 = GameObject.Find("Tile_6");
	}

    /// <summary>
    /// Adds one for each particle reported inside this player's own volume, and only in states that
    /// can start or keep swimming. Hits on other volumes and outside reports are ignored.
    /// </summary>
    void OnFluidCollision(FluidParticle particle, BoundingVolume bv, bool inside)
    {
        if (!inside || bv.gameObject != gameObject)
            return;

		if (estadoPlayer == PlayerState.Normal || estadoPlayer == PlayerState.Fly || estadoPlayer == PlayerState.Swimming)
        	fluidCount++;
    }
	
	/// <summary>
	/// Each tick sets the rigidbody up for the current state before running its input routine, so
	/// leaving a state needs no cleanup. For example, Normal puts drag back to 0 and restores the
	/// mass after Swimming changed them.
	/// </summary>
	void FixedUpdate () {
		switch(estadoPlayer){
		case PlayerState.Spawn:
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			break;
		case PlayerState.Normal:
			collider.isTrigger = false;
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			rigidbody.drag = 0f;
			rigidbody.mass = m_mass;
			Grid.SFX.StopSFX("Climb");
			DefaultInput();
			break;
		case PlayerState.Ladder:
			rigidbody.isKinematic = false;
			rigidbody.useGravity = false;
			LadderInput();
			Grid.SFX.StopSFX(FloorSound);
			break;
		case PlayerState.Cinematic:
			// Kinematic with no gravity holds the body in place, and the animation is flagged to
			// stop.
			GetComponent<Player_Animation>().StopAnimation = true;
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			break;
		case PlayerState.Swimming:
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			rigidbody.drag = SwimmingDrag;
            rigidbody.mass = m_mass * m_massInsideLiquidScaleFactor;
			SwimmingInput () ;
			break;
		case PlayerState.Death:
			// Runs on every tick while dead; the guarded blocks below do their one-time work only
			// once.
			if(Killtype ==  KillTypes.Normal ){
				rigidbody.useGravity = false;
				collider.isTrigger = true;
				// With gravity off and the collider disabled, the body no longer collides or gains
				// speed from gravity.
				collider.enabled = false;
				
				if(!spawnedDeathExplosion){	
					spawnedDeathExplosion = true;
                    Grid.SFX.PlaySFX("Death1");
					
					// The trail and any beam or fire emitters are stopped, so only the explosion
					// shows.
					transform.Find("FeatherTrail").GetComponent<ParticleEmitter>().emit = false;
					if(spawnedDeathByBeam){
						DeathByBeam.GetComponent<ParticleEmitter>().emit = false;
					}
					if(spawnedDeathByFire){
						DeathByFire.GetComponent<ParticleEmitter>().emit = false;
					}
					
					if(LevelProper){
						// Effects spawn 10 units lower on z than the player and are parented to
						// it, so they follow the body.
						GameObject deathExpl = Instantiate(Resources.Load("EFX/ScaleDown/DeathExplosion"), transform.position-new Vector3(0,0,10), Quaternion.identity) as GameObject;
						deathExpl.transform.parent = transform;	
					}
					else{
						GameObject deathExpl = Instantiate(Resources.Load("EFX/DeathExplosion"), transform.position-new Vector3(0,0,10), Quaternion.identity) as GameObject;
						deathExpl.transform.parent = transform;	
					}
				}
				// Queued again on every tick spent here, so RestartLevel keeps running from one
				// second after death until the scene reloads.
				Invoke("RestartLevel",1.0f);
			}
			// Beam death spawns its effect and records the achievement once. On every tick after
			// that it throws the body and spins it.
			if(Killtype == KillTypes.Beam){
				if(!spawnedDeathByBeam){
					Achievements.SetDeathAchievement(Achievements.ACH_DEATH_TYPE.BEAM);
					if(LevelProper){
						DeathByBeam = Instantiate(Resources.Load("EFX/ScaleDown/DeathByBeam"), transform.position-new Vector3(0,0,10), Quaternion.identity) as GameObject;
						DeathByBeam.transform.parent = transform;	
					}
					else{
						DeathByBeam = Instantiate(Resources.Load("EFX/DeathByBeam"), transform.position-new Vector3(0,0,10), Quaternion.identity) as GameObject;
						DeathByBeam.transform.parent = transform;
					}
					spawnedDeathByBeam = true;
				}
				// Changes the pinned depth, which Update then applies to the position each frame.
				zplane = -10 *levelScale;
				
				if(!rigidbody.isKinematic){
					// At scale 1, x speed is drawn from -5 to 5 and y speed from 5 to 15. It is
					// re-rolled on every non-kinematic tick.
					rigidbody.velocity = new Vector3(Random.Range(-5*levelScale, 5*levelScale),Random.Range(5*levelScale, 15*levelScale),0);	
				}
				
				Vector3 rotation = new Vector3(0f, 0f, 180f);
				// Spins about z by 180 times a random 0.25 to 0.75, that is 45 to 135 degrees per
				// second, scaled by the tick length.
				Quaternion deltaRot = Quaternion.Euler(rotation * Random.Range(0.25f, 0.75f) * Time.deltaTime);
				if(transform.eulerAngles.z <= 360){
					rigidbody.MoveRotation(rigidbody.rotation * deltaRot);	
				}
			}
			// Spikes records the achievement, freezes the body and hands over to the Normal death.
			// That takes effect on the next tick, because the Normal check above has already run.
			if(Killtype == KillTypes.Spikes){
				Achievements.SetDeathAchievement(Achievements.ACH_DEATH_TYPE.SPIKES);
				Killtype = KillTypes.Normal;
				rigidbody.isKinematic = true;
			}
			if(Killtype == KillTypes.Fire){
				if(!spawnedDeathByFire){
					Achievements.SetDeathAchievement(Achievements.ACH_DEATH_TYPE.FIRE);
                    Grid.SFX.PlaySFX("Death_Lava");
					if(LevelProper){
						DeathByFire = Instantiate(Resources.Load("EFX/ScaleDown/DeathByFire"), transform.position-new Vector3(0,0,10), Quaternion.identity) as GameObject;
						DeathByFire.transform.parent = transform;	
					}
					else{
						DeathByFire = Instantiate(Resources.Load("EFX/DeathByFire"), transform.position-new Vector3(0,0,10), Quaternion.identity) as GameObject;
						DeathByFire.transform.parent = transform;	
					}
					spawnedDeathByFire = true;
				}
				// Fire death spins the body about z at 180 degrees per second in the negative
				// direction.
				Vector3 rotation = new Vector3(0f, 0f, -180f);
				Quaternion deltaRot = Quaternion.Euler(rotation * Time.deltaTime);
				if(transform.eulerAngles.x <= 360){
					rigidbody.MoveRotation(rigidbody.rotation * deltaRot);	
				}
			}
			// Hides the named tiles and stops them rotating on every tick while dead.
			DisableTileRotation();
			break;
		case PlayerState.Fly:
			rigidbody.isKinematic = false;
			rigidbody.useGravity = false;
			// Velocity is zeroed every tick with gravity off, so the body stays put unless its
			// transform is moved.
			rigidbody.velocity = new Vector3(0, 0, 0);
			break;
		}
	}

	/// <summary>
	/// Called repeatedly through Invoke while dead. Each call starts a one-second fade to opaque
	/// black and gives Grid a two-second fade with the music fading out. The scene reloads only on
	/// a call that finds the fader no longer fading.
	/// </summary>
	void RestartLevel(){
		Color fadeColor = new Color(0,0,0,1);
		float duration = 1.0f;
		Camera.main.GetComponent<UI_Fader>().StartFade(fadeColor, duration);
		Grid.m_fadeDuration = duration+1.0f;
		Grid.m_fadeOutTheMusic = true;
		if(!instantiateFade){
			instantiateFade=true; 
			if(LevelProper){
				// The scaled level places the overlay 50 units past the camera on z, and the other
				// level places it at the near clip plane. Both are parented to the player's
				// parent.
				GameObject transition = (GameObject)Instantiate(Resources.Load("PaintToBlack_ScaleDown"), new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + 50), Quaternion.identity);
				transition.transform.parent = transform.parent;	
			}
			else{
				GameObject transition = (GameObject)Instantiate(Resources.Load("PaintToBlack"), new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + Camera.main.nearClipPlane), Quaternion.identity);
				transition.transform.parent = transform.parent;
			}
		}
		if(!Camera.main.GetComponent<UI_Fader>().isFading){
			Application.LoadLevel(Application.loadedLevel);	
		}
	}

	void UpdateFloorSurfaceSound(string FloorType)
	{
		// Cases match the collider's physics material name, including its " (Instance)" suffix.
		// Snow and any unknown name fall back to the stone sounds.
		switch (FloorType) {
			case "Wood (Instance)":
				FloorSound = "Run_Wood_loop";
				LandSound = "Land_Wood";
				break;
			
			case "Stone (Instance)":
				FloorSound = "run_Stone_loop";
				LandSound = "Land_Stone";
				break;
			
			case "Grass (Instance)":
				FloorSound = "run_Dirt_and_Grass_loop";
				LandSound = "Land_Dirt_and_Grass";
				break;
			
			case "Snow (Instance)":
				FloorSound = "run_Stone_loop";
				LandSound = "Land_Stone";
				break;
			default:
				FloorSound = "run_Stone_loop";
				LandSound = "Land_Stone";
				break;
		}
		// The first call only records the loop. Later, when the surface changes, the old loop is
		// stopped; for example, walking from wood onto grass stops Run_Wood_loop.
		if(PreviousFloorSound == null)
		{
			PreviousFloorSound = FloorSound;
		}
		if(PreviousFloorSound != null && PreviousFloorSound != FloorSound)
		{
			Grid.SFX.StopSFX(PreviousFloorSound);
			PreviousFloorSound = FloorSound;
		}
		
	}

    /// <summary>
    /// Runs each frame in this order: swim transitions from the last interval's particle count,
    /// then the jump start, then the sensing rays, and finally the depth pin and speed clamps.
    /// </summary>
    void Update()
    {
        // Total fluid particles touching the player in the current physics tick
        if (lastFluidCount >= minFluidCountForSwim && estadoPlayer == PlayerState.Normal)
        {
            if (onAir && !playedSplash)
            {
                string[] sounds = { "Splash1", "Splash2", "Splash3" };
                Grid.SFX.PlaySFXRandom(sounds);
                Grid.SFX.StopSFX(FloorSound);
                GameObject.Instantiate(Resources.Load("EFX/ScaleDown/WaterSplash"), transform.position, Quaternion.identity);
                playedSplash = true;
                onAir = false;
            }
            playerTimeOnFluid += Time.deltaTime;
            if (playerTimeOnFluid > playerFluidTransitionDelay || onAir)
            {
                estadoPlayer = PlayerState.Swimming;
                OnLiquidSurface = false;
            }
        }
        else if (lastFluidCount >= minFluidCountForSwim && (estadoPlayer == PlayerState.Normal || estadoPlayer == PlayerState.Swimming))
        {
            playerTimeOnFluid += Time.deltaTime;
            if (playerTimeOnFluid > playerFluidTransitionDelay)
            {
                estadoPlayer = PlayerState.Swimming;
                OnLiquidSurface = false;
            }
        }
        else if (estadoPlayer == PlayerState.Swimming && lastFluidCount <= minFluidCountForSwim && !onAir && canJump)
        {
            estadoPlayer = PlayerState.Normal;
            playerTimeOnFluid = 0f;
        }
        else if (estadoPlayer == PlayerState.Swimming && lastFluidCount > 0)
        {
            OnLiquidSurface = true;
        }
        else if (estadoPlayer == PlayerState.Swimming)
        {
            estadoPlayer = PlayerState.Normal;
            playerTimeOnFluid = 0f;
        }

        // Swapped here, so the next frame decides from everything counted since this point.
        lastFluidCount = fluidCount;
        fluidCount = 0; // reset
        // Ground jump: sets the upward speed to jumpBoost, 2.35 in the scaled level. It also arms
        // the held-jump boost through timer, JumpImpulse and DoubleJump for DefaultInput.
        if (estadoPlayer == PlayerState.Normal && MasterInput.GetButtonDown("Jump") && canJump){ 
			timer = 0.2f;
			JumpImpulse = 2500*levelScale;
			if (!rigidbody.isKinematic)
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpBoost, rigidbody.velocity.z);
			Grid.SFX.StopSFX(FloorSound);
            Grid.SFX.PlaySFX("Jump");
			DoubleJump = true;
			Jumped = true;
		}

		if(MasterInput.GetButtonUp("Jump")){
            timer = 0;
			DoubleJump = false;
		}
		else{
			timer -= Time.deltaTime;
		}

		if(resetSpeed && !rigidbody.isKinematic)
		{
			rigidbody.velocity = new Vector3(0,0,0);
			resetSpeed = false;
		}

		if (estadoPlayer != PlayerState.Death)
		{
			RaycastHit RFront;
			// Upper forward ray, 1 scaled unit above the origin. A Movables object less than 4.75
			// scaled units ahead allows pushing. On a miss the hit stays empty, so canPush keeps
			// its value.
			if (Physics.Raycast (new Vector3 (transform.position.x, transform.position.y + 1 * levelScale, transform.position.z), facingDirection, out RFront)) {
				distanceToFMovables = RFront.distance;
			}
			if (RFront.collider) {
				if (RFront.collider.gameObject.tag != "Tile" && RFront.collider.gameObject.tag != "Ladder" && distanceToFMovables < 4.75f * levelScale && RFront.collider.gameObject.tag == "Movables") {
					Debug.DrawLine (new Vector3 (transform.position.x, transform.position.y + 1 * levelScale, transform.position.z), RFront.point, Color.white, 1);
					canPush = true;
				} else {
					canPush = false;
				}
			}
            // Shoot a ray in front of the player.
            RaycastHit RT;
            // Lower forward ray, 5 scaled units below the origin. A solid hit that is not a tile,
            // ladder, beam target or movable blocks the way when it is under 4.75 scaled units
            // away, or when the upper ray sees a non-beam-target within that range. A miss leaves
            // frontBlock unchanged.
            if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y- 5*levelScale, transform.position.z), facingDirection, out RT))
            {
                distanceToFront = RT.distance;
                if(RT.collider && !RT.collider.isTrigger)
                {
                    if ((RT.collider.gameObject.tag != "Tile" && RT.collider.gameObject.tag != "Ladder" && RT.collider.gameObject.tag != "BeamTarget"  && RT.collider.gameObject.tag != "Movables") && (distanceToFront < 4.75f *levelScale || (RFront.collider && RFront.transform.tag != "BeamTarget" && distanceToFMovables < 4.75f * levelScale)))
                    { // Blocking object in front of the player?
                        frontBlock = true;
                    }
                    else
                    {
                        frontBlock = false;
                    }
                }
                else
                {
                    frontBlock = false;
                }
            }

			// Shoot a ray to left and right bellow the player.
			RaycastHit RBL;
			// Two downward rays start 2 scaled units left and right of the centre. A miss keeps
			// the earlier distance.
			if(Physics.Raycast(new Vector3(transform.position.x - 2 * levelScale, transform.position.y - 5 * levelScale, transform.position.z), -Vector3.up , out RBL)){
				distanceToGroundL = RBL.distance;
			}
			
			RaycastHit RBR;
			if(Physics.Raycast(new Vector3(transform.position.x + 2  * levelScale, transform.position.y - 5 * levelScale, transform.position.z), -Vector3.up , out RBR)){
				distanceToGroundR = RBR.distance;
			}
			
			RaycastHit RBC;
			if(Physics.Raycast(new Vector3(transform.position.x, transform.position.y - 5 * levelScale, transform.position.z), -Vector3.up , out RBC))
			{
				// Rotation that would turn the player's up direction onto the ground normal. It is
				// applied only when grounded in Normal, not standing on Movables, and within 25
				// degrees of upright, so slopes tilt the player but steep faces do not.
				Quaternion delta = Quaternion.FromToRotation(transform.up, RBC.normal) * transform.rotation;
                if ((delta.eulerAngles.z > 335 || delta.eulerAngles.z < 25) && estadoPlayer == PlayerState.Normal && onAir == false && RBC.collider.gameObject.tag != "Movables") // Adjust the up position
                {
                    transform.rotation = delta;
                }
				// Every hit below picks the footstep and landing sounds from the surface's physics
				// material name.
				UpdateFloorSurfaceSound(RBC.collider.material.name);
				if (RBC.collider.gameObject.tag == "Movables")
				{
					// Riding a Movables object that moves sideways faster than 10 units per second
					// adds up time, and more than 3 s completes the achievement. The timer resets
					// only when the centre ray hits something that is not Movables.
					if (RBC.rigidbody.velocity.x > 10 || RBC.rigidbody.velocity.x < -10)
					{
						ACHIEVEMENTIMER += 1.0f * Time.deltaTime;
						if (ACHIEVEMENTIMER > 3)
						{
							Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_CIR);
						}
					}
				}
				else ACHIEVEMENTIMER = 0;
            }
			
			// Both sides more than 7 scaled units above ground counts as airborne. Jumping is
			// disabled and the landing sound is re-armed, while onAir is set only outside
			// swimming.
			if(distanceToGroundL > 7*levelScale && distanceToGroundR > 7*levelScale) { // the minimal distance beteween player and ground.
				if (estadoPlayer != PlayerState.Swimming)
				onAir = true;
				canJump = false;
				landSFX = false;
				TouchingTile = "";	
			}
			else if(RBL.collider != null || RBR.collider != null) { // if either ray below hit a collider.
				if(RBL.collider == null) RBL = RBR; // past a ledge one ray sees nothing: go by the other
				if(RBR.collider == null) RBR = RBL;
				// These tests use "or", so landing is skipped only when both rays hit Tile objects
				// or both hit the bottom bound. A beam target or ladder under either side also
				// skips it.
				if(RBL.collider.gameObject.tag != "Tile" || RBR.collider.gameObject.tag != "Tile") {
					if(RBL.collider.gameObject.name != "LevelBounds_Bottom" || RBR.collider.gameObject.name != "LevelBounds_Bottom") {
						if(RBL.collider.gameObject.tag != "BeamTarget" && RBR.collider.gameObject.tag != "BeamTarget" && RBL.collider.gameObject.tag != "Ladder" && RBR.collider.gameObject.tag != "Ladder")
						{
							Debug.DrawLine(new Vector3(transform.position.x + 2 * levelScale, transform.position.y - 5 * levelScale, transform.position.z),RBR.point, Color.blue);
							Debug.DrawLine(new Vector3(transform.position.x - 2 * levelScale, transform.position.y - 5 * levelScale, transform.position.z),RBL.point,Color.yellow);
							onAir = false; // the player is not on air.
							canJump = true;
							
							// Plays the landing sound once on coming back down; LandSound is null
							// until a surface has been seen.
							if(!landSFX)
							{
								if(RBL.collider.gameObject.name != "LevelBounds_Bottom" || RBR.collider.gameObject.name != "LevelBounds_Bottom"){
									if (LandSound != null)
                                        Grid.SFX.PlaySFX(LandSound);
									landSFX = true;
								}
							}
						}
					}
				}
			}			
		}
		// Z is forced every frame, which also applies the depth change made by the beam death.
		transform.position = new Vector3(transform.position.x, transform.position.y, zplane); // keep the player in the Plane
		// Clamped after the input routines have raised it. At scale 1, an acceleration of 200 with
		// a 0.02 s step adds 4 per tick, reaching the 50 cap in about 13 ticks, or the cap of 16
		// while pushing.
		if(!canPush){
			moveSpeed = Mathf.Clamp (moveSpeed, -maxSpeed, maxSpeed); // clamp the player speed, so it cant acquire infinite speed
		}
		else{
			moveSpeed = Mathf.Clamp (moveSpeed, -PushingSpeed, PushingSpeed); // clamp the player speed, so it cant acquire infinite speed
		}
		// Only the downward speed is limited.
		if (rigidbody.velocity.y < -maxFallingSpeed) // if the player is falling then
		{	// clamp the falling speed.
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, -maxFallingSpeed, rigidbody.velocity.z);
		}
	}
	
	void StopSounds()
	{
		Grid.SFX.StopSFX(FloorSound);
		Grid.SFX.StopSFX(LandSound);
	}
	#endregion
	
	#region PlayerMovementStates
	/// <summary>
	/// Default Player Movement
	/// </summary>
	private void DefaultInput() {
		// Runs in FixedUpdate for Normal. On the ground, the held direction sets the x velocity to
		// moveSpeed unless the way is blocked and there is nothing to push. In the air, each tick
		// adds moveSpeedAir (3.5 at scale 1) toward the held side, capped at moveSpeed. With
		// neither direction held, a grounded player stops at once.
		if (estadoPlayer != PlayerState.Death) {
			Grid.SFX.StopSFX ("Swim");
			if (!MasterInput.GetButton ("Right") && !MasterInput.GetButton ("Left")) {
				if (!onAir) {
					moveSpeed = 0;
					rigidbody.velocity = new Vector3 (moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
				}
                Grid.SFX.StopSFX(FloorSound);
            }

			// When both buttons are held, both blocks run and the Right block sets the final
			// facing.
			if (MasterInput.GetButton ("Left")) {
				if (onAir) {
					if (!frontBlock) {
						rigidbody.velocity -= new Vector3 (moveSpeedAir, 0, 0); 
						if (rigidbody.velocity.x <= -moveSpeed) { // if the player pressed the bottom and the speed it less than minimum speed it max
							rigidbody.velocity = new Vector3 (-moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
						}
					}
					Grid.SFX.StopSFX (FloorSound);
				} else {
					if (!frontBlock || canPush) {
						rigidbody.velocity = new Vector3 (-moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
						if (!FloorSound.Equals ("")) {
							Grid.SFX.PlaySFX (FloorSound);
						}
					}
				}
				moveSpeed += acc * Time.deltaTime; // increase the speed overtime.
				transform.rotation = Quaternion.Euler (0, 180, 0); // make the player look to the left
				facingDirection = -Vector3.right;
			}
			if (MasterInput.GetButton ("Right")) {
				if (onAir) {
					if (!frontBlock) {
						rigidbody.velocity += new Vector3 (moveSpeedAir, 0, 0); 
						if (rigidbody.velocity.x >= moveSpeed) { // if the player pressed the bottom and the speed it less than minimum speed it max
							rigidbody.velocity = new Vector3 (moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
						}
					}
					Grid.SFX.StopSFX (FloorSound);
				} else {
					if (!frontBlock || canPush) {
						rigidbody.velocity = new Vector3 (moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
						if (!FloorSound.Equals ("")) {
							Grid.SFX.PlaySFX (FloorSound);
						}
					}
				}
				moveSpeed += acc * Time.deltaTime; // increase the speed overtime.
				transform.rotation = Quaternion.Euler (0, 0, 0); // make the player look to the right.
				facingDirection = Vector3.right;
			}

			if (estadoPlayer == PlayerState.Normal && onAir) { // If the players is on Air
				Grid.SFX.StopSFX(FloorSound);
				// Held-jump boost: after about 0.1 s of holding, each tick lowers JumpImpulse by
				// 650 scaled and applies it as an upward impulse. At scale 1 the impulses go 1850,
				// 1200, 550, then -100, which stays in place until the button is released.
				if (DoubleJump && timer < 0.1f) { // and is pressing jump, add a force upwards.
					if (JumpImpulse > 0)
						JumpImpulse -= 650 * levelScale;
                    rigidbody.AddForce (Vector3.up * JumpImpulse , ForceMode.Impulse);
				}
			}
		}
	}

    /// <summary>
    /// Swimming state
    /// </summary>
    private void SwimmingInput()
    {
        // Runs in FixedUpdate for Swimming, after drag and the reduced mass are set. The velocity
        // read here is from before this tick's forces and is used for the surface checks below.
        Vector3 linearVelocity = rigidbody.velocity;

		rigidbody.AddForce ( (Vector3) (UnderWaterForce * rigidbody.mass));

        if (rigidbody.velocity.y <= 0)
        {
            isJumpingFromLiquid = false;
        }

        if (OnLiquidSurface || !CanJumpOnlyOnSurface)
		{
			if (!isJumpingFromLiquid && MasterInput.GetButton("Jump"))
			{
				Jumped = true;
				Grid.SFX.StopSFX("Swim");
				// Vertical speed is zeroed first, so the impulse gives exactly SwimmingJump of
				// upward speed (2.5 by default) whether the player was sinking or rising.
				linearVelocity.y = 0;
				rigidbody.velocity = linearVelocity;
				rigidbody.AddForce (new Vector3 (0, SwimmingJump * rigidbody.mass, 0), ForceMode.Impulse);
				isJumpingFromLiquid = true;
                string[] sounds = { "Water_Hit1", "SWater_Hit2", "Water_Hit3", "Water_Hit4" };
                Grid.SFX.PlaySFXRandom(sounds);
                // Re-arms the splash and marks the player airborne, so a later fall back into
                // fluid can splash again.
                playedSplash = false;
                onAir = true;
			}
		}
        if (MasterInput.GetButton("Left") && !MasterInput.GetButton("Right"))
        {
            Grid.SFX.PlaySFX("Swim");
			rigidbody.AddForce(new Vector3(-SwimmingSpeedHorizontal, 0, 0)*rigidbody.mass);
			// Turns around only when facing the other way or when facing is still zero, then eases
			// the roll toward 320 degrees about z.
			if (facingDirection.x == 1 || facingDirection.x == 0) { // Change the players orientation
				transform.rotation = Quaternion.Euler(0f, 180f, 0f); // make the player look to the left
				facingDirection = -Vector3.right;
			}
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 60f + 260f), Time.deltaTime * 2);        }
		
        if (MasterInput.GetButton("Right") && !MasterInput.GetButton("Left"))
        {
            Grid.SFX.PlaySFX("Swim");
			rigidbody.AddForce(new Vector3(SwimmingSpeedHorizontal, 0, 0)*rigidbody.mass);
			if (facingDirection.x == -1 || facingDirection.x == 0) { // Change the players orientation
				transform.rotation = Quaternion.Euler(0f, 0f, 0f); // make the player look to the right.
				facingDirection = Vector3.right;
			}
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 60f + 260f), Time.deltaTime * 2);
        }
		
		// Pressing down eases the roll toward 275 degrees about z and keeps the current left or
		// right facing.
		if (MasterInput.GetButton ("Backward")) // Only down movement allowed
		{
            Grid.SFX.PlaySFX("Swim");
			rigidbody.AddForce(new Vector3(0, -SwimmingSpeedVertical, 0)*rigidbody.mass);
            if (transform.rotation.eulerAngles.y == 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z);
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 275), Time.deltaTime * 1.5f);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 180f, transform.eulerAngles.z);
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 275), Time.deltaTime * 1.5f);
            }
		}
		
		// Below the surface, moving up is allowed, and with no input the roll eases back to level.
		if (!OnLiquidSurface) {
			if (MasterInput.GetButton ("Forward"))
			{
                Grid.SFX.PlaySFX("Swim");
				rigidbody.AddForce (new Vector3 (0, SwimmingSpeedVertical, 0) * rigidbody.mass);
                if (transform.rotation.eulerAngles.y == 0)
                {
                    transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 1.5f);

                }
                else
                {
                    transform.rotation = Quaternion.Euler(0, 180f, transform.eulerAngles.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180f, 0), Time.deltaTime * 1.5f);
                }
			}
		


            if (!MasterInput.GetButton("Forward") && !MasterInput.GetButton("Backward") && !MasterInput.GetButton("Right") && !MasterInput.GetButton("Left"))
            {
                Grid.SFX.StopSFX("Swim");
                if (transform.rotation.eulerAngles.y == 0)
                {
                    transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 1.5f);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0, 180f, transform.eulerAngles.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180f, 0), Time.deltaTime * 1.5f);
                }
            }
		}
        else
		{
			// At the surface, while not mid-jump and still rising, Forward cancels the upward
			// speed to hold the player at the surface. Backward pushes down with the horizontal
			// swim strength.
			if (!isJumpingFromLiquid && linearVelocity.y <= 0)
			{
				isJumpingFromLiquid = false;
			}
			else if(!isJumpingFromLiquid)
			{
				if (MasterInput.GetButton ("Forward")) 
				{
					linearVelocity.y = 0;
					rigidbody.velocity = linearVelocity;
				}	
				if (MasterInput.GetButton ("Backward")) // Only down movement allowed
				{
					rigidbody.AddForce(new Vector3(0, -SwimmingSpeedHorizontal, 0)*rigidbody.mass);
				}
			}
		}
    }

	/// <summary>
	/// Ladder movement
	/// </summary>
	void LadderInput () {
		// Runs in FixedUpdate for Ladder with gravity off. Up and down move the transform directly
		// by moveLadder per second (25, or 1.175 scaled). Sideways input, down with ground below,
		// or a jump without vertical input all leave the ladder to Normal.
		if (estadoPlayer != PlayerState.Death) {
			if (MasterInput.GetButton ("Left") && !MasterInput.GetButton ("Backward") && !MasterInput.GetButton ("Forward")) { // Any inputs
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				// Leaving sideways uses moveSpeed as it stood before climbing.
				rigidbody.velocity = new Vector3 (-moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
				estadoPlayer = PlayerState.Normal;
                Grid.SFX.StopSFX("Climb");
            }
			//Move the player right or left
			if (MasterInput.GetButton ("Right") && !MasterInput.GetButton ("Backward") && !MasterInput.GetButton ("Forward")) { // Any inputs
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				rigidbody.velocity = new Vector3 (moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
				estadoPlayer = PlayerState.Normal;
                Grid.SFX.StopSFX("Climb");
            }
			//Move the player right or left
			
			if (MasterInput.GetButton ("Forward")) { // Forward inputs
				rigidbody.isKinematic = false;
				rigidbody.useGravity = false;
				transform.position += new Vector3 (0, moveLadder * Time.deltaTime, 0);
                Grid.SFX.PlaySFX("Climb");
            }
			if (MasterInput.GetButton ("Backward")) { // Backward Inputs
				rigidbody.isKinematic = false;
				rigidbody.useGravity = false;
				transform.position -= new Vector3 (0, moveLadder * Time.deltaTime, 0);
                Grid.SFX.PlaySFX("Climb");
            }
			//Climb on the ladder
            if (MasterInput.GetButton("Backward") && canJump) { // Descending if touching any floor
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
                rigidbody.velocity = new Vector3(moveSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
                estadoPlayer = PlayerState.Normal;
                Grid.SFX.StopSFX("Climb");
            }

            if (!MasterInput.GetButton("Backward") && !MasterInput.GetButton("Forward"))
            {
                Grid.SFX.StopSFX("Climb");
            }

            // Only marks the player airborne and returns to Normal; no upward speed is set here.
            if (MasterInput.GetButtonDown("Jump") && !MasterInput.GetButton("Backward") && !MasterInput.GetButton("Forward")) { // Jumping
				Jumped = true;
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				onAir = true;
				estadoPlayer = PlayerState.Normal;
                Grid.SFX.StopSFX("Climb");
            }
		}
	}
	#endregion
	
	#region Collision

    /// <summary>
    /// While airborne, a touched object named Blocker becomes a trigger, and nothing here turns it
    /// back.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        if (onAir && other.transform.name == "Blocker")
            other.collider.isTrigger = true;
    }

    void OnCollisionEnter(Collision other) { // detect when the player collides some collider.
		// Checks the object's name, not its tag. Touching an object named Untagged returns a
		// living player to Normal.
		if (other.transform.name == "Untagged"){
			if (estadoPlayer != PlayerState.Death) {
				rigidbody.isKinematic = false;
				estadoPlayer = PlayerState.Normal;
			}
		}
		// In the scaled level, a Blocker reports its grandparent's name and anything else reports
		// its own. Otherwise the parent's name is used, or the grandparent's when the parent is a
		// Ladder.
		if(LevelProper){
			if(other.transform.name == "Blocker"){
				TouchingTile = other.transform.parent.parent.name;
			}
			else{
				TouchingTile = other.transform.name;
			}
		}
		else{
			if(other.transform.parent != null && other.transform.parent.name != "Ladder"){
				TouchingTile = other.transform.parent.name;
			}
			else if(other.transform.parent != null && other.transform.parent.parent != null){
				TouchingTile = other.transform.parent.parent.name;
			}
		}
	}
	
	/// <summary>
	/// In the scaled level, leaving anything except a Blocker clears the tile. Otherwise leaving
	/// any object with a parent clears it, unless that parent is a Ladder with no parent of its
	/// own.
	/// </summary>
	void OnCollisionExit (Collision other) {
		if(LevelProper){
			if(other.transform.name != "Blocker"){
				TouchingTile ="";
			}
		}
		else{
			if(other.transform.parent != null && other.transform.parent.name != "Ladder"){
				TouchingTile = "";
			}
			else if(other.transform.parent != null && other.transform.parent.parent != null){
				TouchingTile = "";
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Each tile found at Start is hidden and its Mouse_RotationBase is told it can no longer
	/// rotate; missing tiles are skipped.
	/// </summary>
	void DisableTileRotation(){
		if(Tile_1 != null){
			Tile_1.renderer.enabled = false;
			Tile_1.GetComponent<Mouse_RotationBase>().TileCanRotate = false;	
		}
		if(Tile_2 != null){
			Tile_2.renderer.enabled = false;
			Tile_2.GetComponent<Mouse_RotationBase>().TileCanRotate = false;	
		}
		if(Tile_3 != null){
			Tile_3.renderer.enabled = false;
			Tile_3.GetComponent<Mouse_RotationBase>().TileCanRotate = false;	
		}
		if(Tile_4 != null){
			Tile_4.renderer.enabled = false;
			Tile_4.GetComponent<Mouse_RotationBase>().TileCanRotate = false;	
		}
		if(Tile_5 != null){
			Tile_5.renderer.enabled = false;
			Tile_5.GetComponent<Mouse_RotationBase>().TileCanRotate = false;	
		}
		if(Tile_6 != null){
			Tile_6.renderer.enabled = false;
			Tile_6.GetComponent<Mouse_RotationBase>().TileCanRotate = false;	
		}
	}

   
}
