/*
 * Makes a tile turn a quarter turn when it is hovered and then clicked or tapped, and can turn a
 * paired tile (targetToSpin) with it. The hover handlers set MouseOnSquare. Each frame, Update
 * uses that flag, the player's position and the rotation state to decide whether to highlight the
 * tile and set tileCanRotate, which every click handler requires. A click advances TileDestination
 * and TileSide, freezes the player and the surrounding objects through DisableObjsOnRotation, and
 * sets tileIsRotating. Update then moves the angle over rotationDuration; when the turn ends it
 * restores colliders, player state and parent, and calls EnableObjsAfterRotation. Trigger
 * callbacks keep PlayerIsOutsideTile current and attach nearby boulders to the tile.
 */
using UnityEngine;
using System.Collections;

public class Mouse_Rotation : Mouse_RotationBase {
	/// <summary>
	/// When true, OnMouseOver, OnMouseDown and OnMouseExit return at once; the public OnCursor
	/// methods do not check it.
	/// </summary>
	public bool controllerDisableThis;

	/// <summary>
	/// Set by the hover handlers of this tile or of a tile that pairs with it; Update reads it to
	/// decide highlighting.
	/// </summary>
	bool MouseOnSquare;
	/// <summary>
	/// True from a click until the turn in Update reaches its end; it blocks further clicks and
	/// keeps movables parented in OnTriggerExit.
	/// </summary>
	bool tileIsRotating;
	/// <summary>
	/// Recomputed every frame by Update from hover and player position; a click turns the tile only
	/// while this is true.
	/// </summary>
	bool tileCanRotate;
	/// <summary>
	/// Target angle about the x axis in degrees. It starts at 270 in Start and moves by
	/// rotationOffset on each click without wrapping, e.g. 270, 180, 90, 0, -90.
	/// </summary>
	int TileDestination;

	/// <summary>
	/// Turn progress from 0 to 1; reset to 0 when the turn completes.
	/// </summary>
	public float lerpTime;

	public bool hasTarget;
	/// <summary>
	/// When hasTarget is set, each click also turns targetToSpin, which needs its own
	/// Mouse_Rotation and a Tile_Background child.
	/// </summary>
	public GameObject targetToSpin;

	public Transform TileArt;
	/// <summary>
	/// Base shader values read in Start; highlighting adds HighlightBright and HighlightSat to
	/// them, and un-highlighting writes them back.
	/// </summary>
	private float TileArtBright;
	private float TileArtSat;
	
	public Transform targetTileArt;
	private float targetTileArtBright;
	private float targetTileArtSat;

	/// <summary>
	/// False while the player's collider stays in this tile's trigger, or while the player is dead;
	/// it becomes true again only when the player's collider exits.
	/// </summary>
	bool PlayerIsOutsideTile = true;
	
	GameObject Player;
	Player_Movement PScript;
	
	/// <summary>
	/// The player's parent, saved when a turn starts so that Update can re-parent the player when
	/// the turn ends.
	/// </summary>
	Transform PlayerParent;

	/// <summary>
	/// Filled once in Start from scene tags; DisableObjsOnRotation and EnableObjsAfterRotation walk
	/// these arrays.
	/// </summary>
	public GameObject[] MovableObjects;
	public GameObject[] MovablePlatforms;
	public GameObject[] Ladders;
	public GameObject[] Beams;
	GameObject[] TriggerKills;
	public Object[] AudioFiles;

	public enum BackupPlayerState{
		Normal,
		Ladder,
		Cinematic,
		Death,
		Spawn,
	}
	
	//Exposed Rotation Values
	public float rotationDuration = .3f;
	/// <summary>
	/// Degrees added to TileDestination on each click; the default -90 gives a quarter turn.
	/// </summary>
	public int rotationOffset = -90;

	/// <summary>
	/// Counts quarter turns in the range 1 to 4; clicks increment it, and Update wraps values above
	/// 4 to 1 and values below 1 to 4.
	/// </summary>
	int tileSide = 1;
	
	//exposed to all scripts
	public float HighlightBright = .15f;
	public float HighlightSat = .25f;

	/// <summary>
	/// Prevents a second hover highlight from spawning; cleared whenever the highlight objects are
	/// destroyed.
	/// </summary>
	public bool TileHLSpawned;

	GameObject prefabHL;
	GameObject prefabHL_target;








	public override bool TileIsRotating{
		get{ return tileIsRotating; }
		set{ tileIsRotating = value; }
	}


	public override bool TileCanRotate{
		get{ return tileCanRotate; }
		set{ tileCanRotate = value; }
	}
	
	public override int TileSide{
		get{ return tileSide; }
		set{ tileSide = value; }
	}

	/// <summary>
	/// Removes any highlight objects so none remain after the tile is disabled.
	/// </summary>
	void OnDisable () {
		Destroy(prefabHL);
		Destroy(prefabHL_target);
		TileHLSpawned = false;
	}






	void Start () {
		AudioFiles = Resources.LoadAll("Audio/TileSFX");

		// Layer 1 is the resting layer; Update switches to layer 8 during a turn and back to 1
		// afterwards.
		gameObject.layer = 1;
		gameObject.tag = "Tile";

		Player = GameObject.FindWithTag("Player");
		PScript = Player.GetComponent<Player_Movement>();

		MovableObjects = GameObject.FindGameObjectsWithTag("Movables");
		MovablePlatforms = GameObject.FindGameObjectsWithTag("MovablePlatforms");
		Ladders = GameObject.FindGameObjectsWithTag("Ladder");
		TriggerKills = GameObject.FindGameObjectsWithTag("TriggerKill");
		Beams = GameObject.FindGameObjectsWithTag("Beam");
		
		TileDestination = 270;

		// This object's own renderer is the highlight overlay; it stays hidden until Update shows
		// it on hover.
		renderer.enabled = false;
		TileArt = transform.Find("Tile_Background");
		
		// A missing shader property only logs a warning, and the base value then stays at 0.
		if (!TileArt.renderer.material.HasProperty("_Bright")){
			Debug.LogWarning("Tile " + name + " has no property _Bright");
		} else
		{
			TileArtBright = TileArt.renderer.material.GetFloat("_Bright");
		}

		if (!TileArt.renderer.material.HasProperty("_Saturation")){
			Debug.LogWarning("Tile " + name + " has no property _Saturation");
		} else
		{
			TileArtSat = TileArt.renderer.material.GetFloat("_Saturation");
		}

		// The paired tile's values are read without the property checks used above.
		if (hasTarget){
			targetToSpin.renderer.enabled = false;

			targetTileArt = targetToSpin.transform.Find("Tile_Background");
			targetTileArtBright = targetTileArt.renderer.material.GetFloat("_Bright");
			targetTileArtSat = targetTileArt.renderer.material.GetFloat("_Saturation");
		}
	}
	
	void OnTriggerStay(Collider other){

		// While the player is dead, any collider that stays in the trigger marks the player as
		// inside, which blocks rotation.
		if (other.gameObject == Player.gameObject || PScript.estadoPlayer == Player_Movement.PlayerState.Death){
			PlayerIsOutsideTile = false;
			PScript.OnTile = transform.name;
		}
		
		if (other.transform.tag == "Movables"){
			// A boulder that is not mid-turn and lies within 50 units horizontally of the tile
			// centre is parented to the tile so it turns with it; e.g. a tile at x 100 adopts a
			// boulder at x 140 but not one at x 160.
			if (other.transform.name == "Boulder"){
				if (other.GetComponent<Hazard_Boulder>().Rotating == false){
					Vector3 BoulderPosition = other.transform.position;
					float BoulderDistance = Mathf.Abs(transform.position.x - BoulderPosition.x);

					if (BoulderDistance < 50){
						if (other.transform.parent != transform){
							other.transform.parent = transform;
						}
					}
				}
			}
		}
	}


	void OnTriggerExit(Collider other){
		
		if (other.gameObject == Player.gameObject){
			PlayerIsOutsideTile = true;
		}
		
		if (other.transform.tag == "Movables"){
			if (other.transform.parent == transform){
				// Movables keep this tile as parent while a turn is in progress, so they finish
				// the turn with it.
				if (!tileIsRotating){
					other.transform.parent = null;
				}
			}			
		}
	}
	
	/// <summary>
	/// Measures the boulder's absolute x and y offsets from the tile it is parented to. That tile
	/// is matched by name to this one, or otherwise taken to be targetToSpin. The offsets go to
	/// Hazard_Boulder.MoveInsideTile, and the boulder must have a parent.
	/// </summary>
	void CheckBoulderDistance(Vector3 BoulderPosition, GameObject Boulder){
		float BoulderXDistance;
		float BoulderYDistance;

		if (Boulder.transform.parent.name == transform.name){
			BoulderXDistance = Mathf.Abs(transform.position.x - BoulderPosition.x);
			BoulderYDistance = Mathf.Abs(transform.position.y - BoulderPosition.y);
		} else
		{
			BoulderXDistance = Mathf.Abs(targetToSpin.transform.position.x - BoulderPosition.x);
			BoulderYDistance = Mathf.Abs(targetToSpin.transform.position.y - BoulderPosition.y);
		}

		Boulder.GetComponent<Hazard_Boulder>().MoveInsideTile(BoulderXDistance, BoulderYDistance);
	}

	/// <summary>
	/// Prints each digit from 1 to 6 that appears in the tile's name; e.g. "Tile_12" prints 1 and
	/// 2.
	/// </summary>
	void CheckTileNumber(){
		for (int i = 1; i <= 6; i++)
		{
			if (transform.name.Contains(i.ToString())){
				print(i);
			}
		}
	}

	/// <summary>
	/// Waits nseconds and then ends.
	/// </summary>
	IEnumerator Delay (float nseconds) {
        yield return new WaitForSeconds(nseconds);
    }

	/// <summary>
	/// Called once at the start of a turn, after TileSide has already been advanced.
	/// </summary>
	void DisableObjsOnRotation(){
		foreach (GameObject o in MovableObjects){
			// For boulders on layer 10 that are not respawning: those parented to either turning
			// tile stop, are placed via CheckBoulderDistance and lose their collider. All others
			// store their velocity in savedVelocity for EnableObjsAfterRotation.
			if (o.layer == 10){
				if (o.GetComponent<Hazard_Boulder>()){
					if (o.GetComponent<Hazard_Boulder>().Respawn == false){
						if (o.transform.parent != null && o.transform.parent.name == transform.name || o.transform.parent != null && targetToSpin != null && o.transform.parent.name == targetToSpin.transform.name){
							o.GetComponent<Hazard_Boulder>().savedVelocity = Vector3.zero;
							CheckBoulderDistance(o.GetComponent<Hazard_Boulder>().transform.position, o);
							o.GetComponent<Hazard_Boulder>().Rotating = true;

							o.collider.enabled = false;
						} else
						{
							o.GetComponent<Hazard_Boulder>().savedVelocity = o.rigidbody.velocity;
						}
					}
				}
			}

			// Orbs are zeroed and flagged whichever tile they are on.
			if (o.GetComponent<Entity_Orb>()){
				o.GetComponent<Entity_Orb>().savedVelocity = Vector3.zero;
				o.GetComponent<Entity_Orb>().TilesAreRotating = true;
				o.collider.enabled = false;
			}

			// Every movable is frozen, whatever tile it belongs to, so nothing falls while tiles
			// turn.
			o.rigidbody.isKinematic = true;
			o.rigidbody.useGravity = false;
		}

		foreach (GameObject o in TriggerKills){
			o.collider.enabled = false;
		}
		
		// Scripted platforms stop moving, and those parented to this tile also lose their
		// collider; platforms without Mover_Platform are frozen physically instead.
		foreach (GameObject o in MovablePlatforms){
			if (o.GetComponent<Mover_Platform>()){
				o.GetComponent<Mover_Platform>().enabled = false;

				if (transform == o.transform.parent){
					o.collider.enabled = false;
				}

			} else
			{
				o.rigidbody.isKinematic = true;
			}
		}
		
		// Ladders on either turning tile lose double-ladder status when the new TileSide differs
		// from their DladderTileSide, unless that side is 0.
		foreach (GameObject o in Ladders){
			if (o.transform.parent.name == transform.name || targetToSpin != null && o.transform.parent.name == targetToSpin.transform.name){
				if (TileSide != o.GetComponent<Trigger_Ladder>().DladderTileSide){
					if (o.GetComponent<Trigger_Ladder>().DladderTileSide != 0){
						o.GetComponent<Trigger_Ladder>().RemoveDoubleLadderStatus();
					}
				}
			}
		}
	}

	/// <summary>
	/// Called once from Update when a turn completes; restores what DisableObjsOnRotation changed.
	/// </summary>
	void EnableObjsAfterRotation(){
		foreach (GameObject o in MovableObjects){
			o.rigidbody.isKinematic = false;
			o.rigidbody.useGravity = true;

			if (o.layer == 10){
				if (o.GetComponent<Hazard_Boulder>()){
					if (o.GetComponent<Hazard_Boulder>().Respawn == false){
						// Boulders that turned with the tile get back a zero velocity, since
						// theirs was zeroed when the turn began.
						o.rigidbody.velocity = o.GetComponent<Hazard_Boulder>().savedVelocity;

						o.collider.enabled = true;

						o.GetComponent<Hazard_Boulder>().Rotating = false;
					}
				}
			}

			if (o.GetComponent<Entity_Orb>()){
				o.GetComponent<Entity_Orb>().TilesAreRotating = false;
				o.collider.enabled = true;
			}
		}

		foreach (GameObject o in TriggerKills){
			o.collider.enabled = true;
		}
		
		// Beams that Update deactivated on every frame of the turn are reactivated here.
		foreach (GameObject o in Beams){
			StartCoroutine(Delay(5));
			o.GetComponent<Entity_Beam>().Activate();
		}
		
		foreach (GameObject o in MovablePlatforms){
			
			if (o.GetComponent<Mover_Platform>()){
				o.GetComponent<Mover_Platform>().enabled = true;

				if (transform == o.transform.parent){
					o.collider.enabled = true;
				}
			} else
			{
				o.rigidbody.isKinematic = false;
			}
		}
		
		// Re-enables the child components that Update switched off on every frame of the turn.
		foreach(Transform child in transform){
			if (child.GetComponent<Trigger_KillPlayer>() != null){
				child.GetComponent<Trigger_KillPlayer>().enabled = true;
			}
			if (child.GetComponent<AnimateMe>() != null){
				child.GetComponent<AnimateMe>().enabled = true;
			}
			if (child.GetComponent<Feather>() != null){
				child.GetComponent<Feather>().collider.isTrigger = true;
			}
			if (child.GetComponent<Mover_Platform>() != null){
				child.GetComponent<Mover_Platform>().enabled = true;
			}
		}
	}

	void OnMouseOver(){
		if (controllerDisableThis){
			return;
		}

		// On touch devices, a release over the tile counts as a click.
		if (MasterInput.HasTouchCapabilities() && MasterInput.GetMouseButtonUp(0)){
			OnMouseDown();
			return;
		}

		if (MasterInput.GetButtonDown("Mouse1")){
			// Mouse1 starts a click when mouse button 0 is also down or no controller is in use.
			if (MasterInput.GetMouseButtonDown(0) || !MasterInput.UseController){
				OnMouseDown();
			}
		}

		// Hovering marks both this tile and its pair, so either tile's Update can highlight.
		MouseOnSquare = true;

		if (hasTarget){
			targetToSpin.GetComponent<Mouse_Rotation>().MouseOnSquare = true;
		}

	}

	void OnMouseDown(){
		if (controllerDisableThis || UI_InGame.needReset){
			return;
		}

		// A touch only counts if the first touch is at the tracked pointer position.
		if (MasterInput.HasTouchCapabilities() && Input.touchCount > 0){
			if (Input.GetTouch(0).position != (Vector2)MasterInput.mousePosition){
				return;
			}
		}
		
		// The three checks below spawn a disabled-highlight marker, parented to this tile, when
		// the turn is refused: the player is inside or dead, the player is inside the paired tile,
		// or the player is climbing a ladder on this tile.
		if (!PlayerIsOutsideTile || PScript.estadoPlayer == Player_Movement.PlayerState.Death){
			GameObject prefabHL = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.Euler(90, 0 ,0)) as GameObject;
			prefabHL.transform.Rotate(new Vector3(90, 0, 0));
			prefabHL.transform.parent = transform;
		}

		if (hasTarget && targetToSpin.GetComponent<Mouse_Rotation>().PlayerIsOutsideTile == false){
			GameObject prefabHL = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(targetToSpin.transform.position.x, targetToSpin.transform.position.y, -10), Quaternion.Euler(90, 0 ,0)) as GameObject;
			prefabHL.transform.Rotate(new Vector3(90, 0, 0));
			prefabHL.transform.parent = transform;
		}

		if (PlayerIsOutsideTile && PScript.estadoPlayer == Player_Movement.PlayerState.Ladder && PScript.OnLadderObj.transform.parent == transform){
			GameObject prefabHL = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.Euler(90, 0 ,0)) as GameObject;
			prefabHL.transform.Rotate(new Vector3(90, 0, 0));
			prefabHL.transform.parent = transform;
			// Clearing tileCanRotate here makes the rotation check below fail for this click.
			tileCanRotate = false;
		}
		
		
		if (tileCanRotate == true && tileIsRotating == false && PScript.estadoPlayer != Player_Movement.PlayerState.Death){
			// E.g. from 270 with offset -90 the destination becomes 180, and Update then moves the
			// angle from 270 to 180.
			TileDestination = TileDestination + rotationOffset;

			if (hasTarget){
				// The paired tile is advanced and started directly; its own Update performs its
				// turn.
				targetToSpin.GetComponent<Mouse_Rotation>().TileDestination = targetToSpin.GetComponent<Mouse_Rotation>().TileDestination + rotationOffset;
				targetToSpin.GetComponent<Mouse_Rotation>().tileIsRotating = true;
				targetToSpin.GetComponent<Mouse_Rotation>().TileSide = targetToSpin.GetComponent<Mouse_Rotation>().TileSide + 1;
			}

			string[] poolOfSoundsOfThisType = {"RODAR_1","RODAR_2","RODAR_3","RODAR_4","RODAR_5"};
			Grid.SFX.PlaySFXRandom(poolOfSoundsOfThisType);

			TileSide = TileSide + 1;
			tileIsRotating = true;

			if (targetToSpin != null){
				// Colliders stop being triggers for the length of the turn; Update makes them
				// triggers again when it ends.
				targetToSpin.collider.isTrigger = false;
			}

			collider.isTrigger = false;

			
			// The state to restore is saved only when it is not Cinematic or Death, so a click
			// during either does not overwrite it.
			if (PScript.estadoPlayer != Player_Movement.PlayerState.Cinematic && PScript.estadoPlayer != Player_Movement.PlayerState.Death){
				PScript.BackupPlayerState = PScript.estadoPlayer;
			}
			
			PScript.estadoPlayer = Player_Movement.PlayerState.Cinematic;
			
			// The player is unparented so it does not turn with a tile it stands on; Update
			// re-parents it afterwards.
			if (Player.transform.parent != null){
				PlayerParent = Player.transform.parent;
				Player.transform.parent = null;
			}
			
			//foreach on objects that are not the player to improve performance
			
			DisableObjsOnRotation();

			
		}
	}
	
	void OnMouseExit(){
		if (controllerDisableThis){
			return;
		}
		MouseOnSquare = false;

		if (hasTarget){
			targetToSpin.GetComponent<Mouse_Rotation>().MouseOnSquare = false;
		}
	}

	/// <summary>
	/// Public counterpart of OnMouseOver, without the controllerDisableThis and touch checks.
	/// </summary>
	public void OnCursorOver(){
		if (MasterInput.GetButtonDown("Mouse1")){
			OnCursorDown();
		}
		
		MouseOnSquare = true;
		
		if (hasTarget){
			targetToSpin.GetComponent<Mouse_Rotation>().MouseOnSquare = true;
		}

	}
	
	/// <summary>
	/// Repeats OnMouseDown's refusal markers and rotation steps, without its early-return checks.
	/// </summary>
	void OnCursorDown(){
		if (!PlayerIsOutsideTile || PScript.estadoPlayer == Player_Movement.PlayerState.Death){
			GameObject prefabHL = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.Euler(90, 0 ,0)) as GameObject;
			prefabHL.transform.Rotate(new Vector3(90, 0, 0));
			prefabHL.transform.parent = transform;
		}
		
		if (hasTarget && targetToSpin.GetComponent<Mouse_Rotation>().PlayerIsOutsideTile == false){
			GameObject prefabHL = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(targetToSpin.transform.position.x, targetToSpin.transform.position.y, -10), Quaternion.Euler(90, 0 ,0)) as GameObject;
			prefabHL.transform.Rotate(new Vector3(90, 0, 0));
			prefabHL.transform.parent = transform;
		}
		
		if (PlayerIsOutsideTile && PScript.estadoPlayer == Player_Movement.PlayerState.Ladder && PScript.OnLadderObj.transform.parent == transform){
			GameObject prefabHL = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.Euler(90, 0 ,0)) as GameObject;
			prefabHL.transform.Rotate(new Vector3(90, 0, 0));
			prefabHL.transform.parent = transform;
			tileCanRotate = false;
		}
		
		if (tileCanRotate == true && tileIsRotating == false && PScript.estadoPlayer != Player_Movement.PlayerState.Death){
			TileDestination = TileDestination + rotationOffset;
			
			if (hasTarget){
				targetToSpin.GetComponent<Mouse_Rotation>().TileDestination = targetToSpin.GetComponent<Mouse_Rotation>().TileDestination + rotationOffset;
				targetToSpin.GetComponent<Mouse_Rotation>().tileIsRotating = true;
				targetToSpin.GetComponent<Mouse_Rotation>().TileSide = targetToSpin.GetComponent<Mouse_Rotation>().TileSide + 1;
			}
			
			string[] poolOfSoundsOfThisType = {"RODAR_1","RODAR_2","RODAR_3","RODAR_4","RODAR_5"};
			Grid.SFX.PlaySFXRandom(poolOfSoundsOfThisType);
			
			TileSide = TileSide + 1;
			tileIsRotating = true;
			
			if (targetToSpin != null){
				targetToSpin.collider.isTrigger = false;
			}
			
			collider.isTrigger = false;

			if (PScript.estadoPlayer != Player_Movement.PlayerState.Cinematic && PScript.estadoPlayer != Player_Movement.PlayerState.Death){
				PScript.BackupPlayerState = PScript.estadoPlayer;
			}
			
			PScript.estadoPlayer = Player_Movement.PlayerState.Cinematic;
			
			if (Player.transform.parent != null){
				PlayerParent = Player.transform.parent;
				Player.transform.parent = null;
			}
			
			//foreach on objects that are not the player to improve performance
			
			DisableObjsOnRotation();
		}
	}
	
	/// <summary>
	/// Counterpart of OnMouseExit without the controllerDisableThis check.
	/// </summary>
	public void OnCursorExit(){
		MouseOnSquare = false;
		
		if (hasTarget){
			targetToSpin.GetComponent<Mouse_Rotation>().MouseOnSquare = false;
		}	
	}

	void Update(){
		// Wraps TileSide into 1 to 4 once per frame; between a click and the next frame it can
		// hold 5.
		if (TileSide > 4){
			TileSide = 1;
		}
		
		if (TileSide < 1){
			TileSide = 4;
		}

		// When no turn is in progress, the tile is simply held at TileDestination.
		float tempRotation = TileDestination;

		if (tileIsRotating){
			
			// Set again every frame so the player stays in the cinematic state for the whole turn,
			// unless dead.
			if (PScript.estadoPlayer != Player_Movement.PlayerState.Death){
				PScript.estadoPlayer = Player_Movement.PlayerState.Cinematic;
			}

			renderer.enabled = false;
			
			if (hasTarget){
				if (!MasterInput.HasTouchCapabilities()){
					targetToSpin.renderer.enabled = true;
				}
				targetTileArt.renderer.material.SetFloat("_Bright", targetTileArtBright  + HighlightBright);
				targetTileArt.renderer.material.SetFloat("_Saturation", targetTileArtSat + HighlightSat);
				
				// During a turn with a pair, a highlight is spawned at this tile's position if
				// none exists yet.
				if (TileHLSpawned == false){
					prefabHL_target = Instantiate(Resources.Load("TileHighlight"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
					prefabHL_target.transform.Rotate(new Vector3(90, 0, 0));
					prefabHL_target.transform.parent = transform;
					TileHLSpawned = true;
				}
			}
			
			// Layer 8 marks the tile as turning.
			gameObject.layer = 8;
			
			foreach (GameObject o in Beams){
				o.GetComponent<Entity_Beam>().Deactivate();
			}
			

			foreach(Transform child in transform){
				if (child.GetComponent<Trigger_KillPlayer>() != null){
					child.GetComponent<Trigger_KillPlayer>().enabled = false;
				}
				if (child.GetComponent<AnimateMe>() != null){
					child.GetComponent<AnimateMe>().enabled = false;
				}
				if (child.GetComponent<Feather>() != null){
					child.GetComponent<Feather>().collider.isTrigger = false;
				}
				if (child.GetComponent<Mover_Platform>() != null){
					child.GetComponent<Mover_Platform>().enabled = false;
				}
			}
			
			// lerpTime grows by deltaTime/rotationDuration, so a 0.3 s turn at 60 fps takes about
			// 18 frames. LerpAngle moves from the previous angle (TileDestination -
			// rotationOffset) to the new one.
			if (lerpTime < 1){
				lerpTime += Time.deltaTime/rotationDuration;
				
				tempRotation = Mathf.LerpAngle(TileDestination-rotationOffset, TileDestination, lerpTime);
				
			} else {
				// Final step: snap to the exact destination, restore the trigger colliders, player
				// state and parent, then the other objects.
				lerpTime = 0f;
				gameObject.layer = 1;
				
				tempRotation = TileDestination;
				
				collider.isTrigger = true;
				
				if (targetToSpin   != null){
					targetToSpin.collider.isTrigger = true;
				}
				
				tileIsRotating = false;
				
				if (PScript.estadoPlayer != Player_Movement.PlayerState.Death){
					PScript.estadoPlayer = PScript.BackupPlayerState;
				}

				if (PlayerParent != null){
					Player.transform.parent = PlayerParent;
					PlayerParent = null;
				}

				//foreach on objects that are not the player to improve performance
				
				EnableObjsAfterRotation();
			}
		}
		// Only the x angle changes; y 270 and z 90 are fixed, so the tile turns about one axis.
		transform.localRotation = Quaternion.Euler(tempRotation,270,90);
		
		if (hasTarget) {
			
			// The tile can turn only when it is hovered and not turning, and the player is outside
			// both tiles and not touching either tile of the pair.
			if (MouseOnSquare && PlayerIsOutsideTile && targetToSpin.GetComponent<Mouse_Rotation>().PlayerIsOutsideTile && tileIsRotating == false && transform.name != PScript.TouchingTile && targetToSpin.transform.name != PScript.TouchingTile) {
				//Activate highlight
				tileCanRotate = true;
				
				//The PlayerIsOutside variable doesnt check if the player is touching "this" tile, so you cant rotate two tiles with the player still inside
				
				if (!MasterInput.HasTouchCapabilities()){
					renderer.enabled = true;
				}
				// Highlighting raises brightness and saturation by fixed amounts over the base
				// values; e.g. a base of 1 becomes 1.15 with HighlightBright 0.15.
				TileArt.renderer.material.SetFloat("_Bright", TileArtBright  + HighlightBright);
				TileArt.renderer.material.SetFloat("_Saturation", TileArtSat + HighlightSat);
				
				if (!MasterInput.HasTouchCapabilities()){
					targetToSpin.renderer.enabled = true;
				}
				targetTileArt.renderer.material.SetFloat("_Bright", targetTileArtBright  + HighlightBright);
				targetTileArt.renderer.material.SetFloat("_Saturation", targetTileArtSat + HighlightSat);

				if (TileHLSpawned == false){
					prefabHL = Instantiate(Resources.Load("TileHighlight"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
					prefabHL.transform.Rotate(new Vector3(90, 0, 0));
					prefabHL.transform.parent = transform;
					TileHLSpawned = true;
				}

			} else {    
				//Disable highlight
				tileCanRotate = false;
				
				// Base values are restored only when no turn is running, so the highlight stays on
				// for the whole turn.
				if (tileIsRotating == false){
					renderer.enabled = false;
					TileArt.renderer.material.SetFloat("_Bright", TileArtBright  );
					TileArt.renderer.material.SetFloat("_Saturation", TileArtSat );

					targetTileArt.renderer.material.SetFloat("_Bright", targetTileArtBright  );
					targetTileArt.renderer.material.SetFloat("_Saturation", targetTileArtSat );
					
					targetToSpin.renderer.enabled = false;
					
					if (TileHLSpawned){
						Destroy(prefabHL);
						Destroy(prefabHL_target);
						TileHLSpawned = false;
					}
				}
				
			}
			
			
		} else {
			
			// Same rule for an unpaired tile, checking only this tile.
			if (MouseOnSquare && PlayerIsOutsideTile && tileIsRotating == false && transform.name != PScript.TouchingTile) {
				//Activate highlight
				tileCanRotate = true;
				
				//The PlayerIsOutside variable doesnt check if the player is touching "this" tile, so you cant rotate two tiles with the player still inside
				
				
				if (TileHLSpawned == false){
					prefabHL = Instantiate(Resources.Load("TileHighlight"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
					prefabHL.transform.Rotate(new Vector3(90, 0, 0));
					prefabHL.transform.parent = transform;
					TileHLSpawned = true;
				}

				if (!MasterInput.HasTouchCapabilities()){
					renderer.enabled = true;
				}
				TileArt.renderer.material.SetFloat("_Bright", TileArtBright  + HighlightBright);
				TileArt.renderer.material.SetFloat("_Saturation", TileArtSat + HighlightSat);
				
			} else {    
				//Disable highlight;
				
				if (tileIsRotating == false){
					if (TileHLSpawned){
						Destroy(prefabHL);
						TileHLSpawned = false;
					}

					renderer.enabled = false;
					
					TileArt.renderer.material.SetFloat("_Bright", TileArtBright  );
					TileArt.renderer.material.SetFloat("_Saturation", TileArtSat );
				}
				tileCanRotate = false;
				
			}
		}
	}
}
