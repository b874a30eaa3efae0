/*
 * Lets the player turn a tile by -90 degrees per click or cursor press, alone or with a linked
 * target tile, and carries the fluid particles inside it around with the turn. A press first
 * checks every tile's bounds against the player. It starts a turn only when the player is outside
 * this tile and its target, is not dead, and is not on a ladder parented here. Starting a turn
 * puts the player in the Cinematic state and freezes movables, kill triggers and platforms. Update
 * then lerps the angle over rotationDuration, rotates the carried particles about the tile centre
 * and, on the last frame, restores everything it froze. Collision callbacks keep each particle in
 * one tile's m_fluidInsideList; OnStartRotating adds particles already in the bounds, and
 * OnStopRotating empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mouse_RotationLiquid : Mouse_RotationBase
{
    /// <summary>
    /// Bundles the three arguments of a fluid collision callback, so ProcessPBI can take them as
    /// one value.
    /// </summary>
    [System.Serializable]
    public class ParticleBvInside
    {
        public FluidParticle m_particle;
        public BoundingVolume m_boundingVolume;
        public bool m_inside;

        public ParticleBvInside( FluidParticle particle, BoundingVolume bv, bool inside )
        {
            m_particle = particle;
            m_boundingVolume = bv;
            m_inside = inside;
        }
    }

    public bool controllerDisableThis = false;
    /// <summary>
    /// MouseOnSquare is set on hover and cleared on exit, for this tile and its target.
    /// PlayerIsOutsideTile starts true, and each press recomputes it for every tile from bounds
    /// overlap with the player's collider.
    /// </summary>
    bool MouseOnSquare, PlayerIsOutsideTile = true;

    FluidManager m_fluidManager;
    List<ParticleBvInside> m_particles = new List<ParticleBvInside>();
    /// <summary>
    /// The particles this tile carries while it turns. ProcessPBI first removes a particle from
    /// other, non-rotating tiles, so normally only one list holds it.
    /// </summary>
    List<FluidParticleUnity> m_fluidInsideList = new List<FluidParticleUnity>();
    /// <summary>
    /// Every Mouse_RotationLiquid found at Start, this one included, used to clear neighbours'
    /// particle lists and to recompute player overlap.
    /// </summary>
    Mouse_RotationLiquid[] m_tileNeighborhood;

    public float rotationDuration = 0.3f;
    /// <summary>
    /// Angle in degrees about z, applied in Update. The value from the previous frame is compared
    /// against it, so the transform and particles move only on frames where it changes.
    /// </summary>
    float m_currentAngle;
    /// <summary>
    /// TileDestination gains rotationOffset on each turn and is never wrapped: 0, -90, -180, -270,
    /// -360 after four presses. The lerp always runs from TileDestination - rotationOffset to
    /// TileDestination.
    /// </summary>
    public int TileDestination, rotationOffset = -90;
    private bool tileIsRotating, tileCanRotate;
    /// <summary>
    /// Counts turns as a side from 1 to 4. A press adds 1, and Update wraps 5 back to 1 and
    /// anything below 1 to 4.
    /// </summary>
    private int tileSide = 1;
    /// <summary>
    /// Progress of the current turn, from 0 to 1. It is reset to 0 on the frame the turn finishes.
    /// </summary>
    public float lerpTime = 0f;

    /// <summary>
    /// When hasTarget is set, targetToSpin is a second tile that turns, highlights and blocks
    /// together with this one. Its own Mouse_RotationLiquid is fetched with GetComponent wherever
    /// it is used.
    /// </summary>
    public bool hasTarget = false;
    public GameObject targetToSpin;

    public Transform TileArt;
    /// <summary>
    /// The art's shader values as read at Start. The highlight adds HighlightBright and
    /// HighlightSat to them, and unhighlighting writes them back exactly.
    /// </summary>
    float TileArtBright, TileArtSat;
    public float HighlightBright = 0.15f, HighlightSat = 0.25f;

    public Transform targetTileArt;
    float targetTileArtBright, targetTileArtSat;

    Player_Movement Player;
    Transform PlayerParent;
    public GameObject[] MovableObjects, MovablePlatforms, Ladders, Beams;
    GameObject[] TriggerKills;

    public Object[] AudioFiles;

    public bool TileHLSpawned;

    /// <summary>
    /// prefabHL is this tile's hover highlight. prefabHL_target holds either the disabled marker or
    /// the target's highlight, so spawning one destroys the other. Both are parented to this tile
    /// and destroyed in OnDisable.
    /// </summary>
    private GameObject prefabHL, prefabHL_target;

    public float m_testAngle;

    public enum BackupPlayerState
    {
        Normal,
        Ladder,
        Cinematic,
        Death,
        Spawn
    }

    // Properties
    public override bool TileIsRotating
    {
        get { return tileIsRotating; }
        set { tileIsRotating = value; }
    }
    public override bool TileCanRotate
    {
        get { return tileCanRotate; }
        set { tileCanRotate = value; }
    }
    public override int TileSide
    {
        get { return tileSide; }
        set { tileSide = value; }
    }

    void OnDisable()
    {
        // Destroying both highlights and clearing TileHLSpawned lets Update spawn a fresh
        // highlight on the next hover after the tile is enabled again.
        Destroy(prefabHL);
        Destroy(prefabHL_target);
        TileHLSpawned = false;
    }

    void Start()
    {

        AudioFiles = Resources.LoadAll("Audio/TileSFX");
        // Layer 1 is the resting layer; Update switches it to 8 during a turn and back to 1 at the
        // end.
        gameObject.layer = 1;
        gameObject.tag = "Tile";
        Player = GameObject.FindWithTag("Player").GetComponent<Player_Movement>();
        // These tag lists are gathered once here. Objects tagged later are not frozen or unfrozen
        // by a turn unless the public arrays are set again.
        MovableObjects = GameObject.FindGameObjectsWithTag("Movables");
        MovablePlatforms = GameObject.FindGameObjectsWithTag("MovablePlatforms");
        Ladders = GameObject.FindGameObjectsWithTag("Ladder");
        TriggerKills = GameObject.FindGameObjectsWithTag("TriggerKill");
        Beams = GameObject.FindGameObjectsWithTag("Beam");

        // This renderer is the hover square: hidden at rest and shown by Update only on devices
        // without touch.
        renderer.enabled = false;

        //  -   -   -   Setting tiles art
        TileArt = transform.Find("Tile_Background");
        // Requires a child named Tile_Background with _Bright and _Saturation on its material;
        // without the child, Find returns null and this line throws.
        TileArtBright = TileArt.renderer.material.GetFloat("_Bright");
        TileArtSat = TileArt.renderer.material.GetFloat("_Saturation");

        if (hasTarget)
        {
            targetToSpin.renderer.enabled = false;
            targetTileArt = targetToSpin.transform.Find("Tile_Background");
            targetTileArtBright = targetTileArt.renderer.material.GetFloat("_Bright");
            targetTileArtSat = targetTileArt.renderer.material.GetFloat("_Saturation");
        }

        // A kinematic, sleeping rigidbody gives the tile's collider trigger events with the
        // player, movables and particle colliders without physics moving the tile.
        gameObject.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.Sleep();

        m_fluidManager = FluidManager.GetInstance();

        if ( m_fluidManager )
        {
            // Particles the manager destroys are taken out of this tile's list, so Update never
            // moves a destroyed one.
            m_fluidManager.AddDestroyParticleDelegate( RemoveFluidParticleFromTile );
        }

        m_tileNeighborhood = FindObjectsOfType<Mouse_RotationLiquid>();

        controllerDisableThis = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // An unparented Movables object entering becomes a child, so it turns with the tile.
        // OnTriggerExit unparents it once the bounds no longer intersect.
        if (other.transform.parent == null && other.transform.tag.Equals("Movables"))
        {
            other.transform.parent = transform;
        }

        if (other.gameObject == Player.gameObject)
        {
            // Marks the player as not outside only when the tile is at rest and the player's pivot
            // is not within the tile's axis-aligned bounds.
            if (!tileIsRotating&&!collider.bounds.Contains(Player.transform.position))
            {
                PlayerIsOutsideTile = false;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        FluidParticleUnity fpu = other.GetComponent<FluidParticleUnity>();
        // A particle leaves the list only while the tile is at rest and once its bounds no longer
        // touch the tile's. During a turn it stays carried.
        if ( fpu && !TileIsRotating && ContainsFluidParticle( fpu ) )
        {
            if (!collider.bounds.Intersects(other.bounds))
            {
                RemoveFluidParticleFromTile( fpu );
            }
        }

        if ( fpu )
        {
            // Particle colliders stop here, so they never reach the player and Movables checks
            // below.
            return;
        }

        if (other.gameObject == Player.gameObject)
        {
            if (!tileIsRotating && !collider.bounds.Contains(Player.transform.position))
            {
                PlayerIsOutsideTile = true;
            }
        }

        if (other.transform.tag == "Movables")
        {
            if (!collider.bounds.Intersects(other.bounds))
            {
                other.transform.parent = null;
            }
        }
    }

    public void RemoveFluidParticleFromTile( FluidParticleUnity fpu )
    {
        m_fluidInsideList.Remove( fpu );
    }

    public bool ContainsFluidParticle( FluidParticleUnity fpu )
    {
        return m_fluidInsideList.Contains( fpu );
    }

    /// <summary>
    /// Matches CollisionResolver.FluidCollisionDelegate. Every listener hears every volume, so
    /// those belonging to other objects are ignored.
    /// </summary>
    void OnFluidCollision( FluidParticle particle, BoundingVolume bv, bool inside )
    {
        // test to see if bounding volume is the same as here
        if (bv.gameObject != gameObject)
        {
            return;
        }

        ProcessPBI( new ParticleBvInside(particle, bv, inside ) );
    }

    private void ProcessPBI( ParticleBvInside pbi )
    {
        FluidParticle particle = pbi.m_particle;
        BoundingVolume bv = pbi.m_boundingVolume;
        bool inside = pbi.m_inside;

        // Relies on the particle's GameObject having been set; GetComponent on it throws when it
        // is null.
        FluidParticleUnity fpu = pbi.m_particle.GameObject.GetComponent<FluidParticleUnity>();

        if ( fpu )
        {
            // The resolver reports particles within twice their margin. Those that are near but
            // not touching (not inside) are dropped from the list.
            if ( !inside )
            {
                m_fluidInsideList.Remove( fpu );
                return;
            }

            // While this tile turns, no neighbour loses the particle, and rotating neighbours
            // never do, so a turning tile keeps what it carries.
            foreach ( Mouse_RotationLiquid tile in m_tileNeighborhood )
            {
                if ( tileIsRotating || tile == this || tile.tileIsRotating )
                {
                    continue;
                }

                tile.RemoveFluidParticleFromTile( fpu );
            }

            // Intersects repeats the resolver's inside test, comparing distance against margin,
            // using the particle's current position and margin. The Contains check keeps the list
            // free of duplicates.
            if ( !m_fluidInsideList.Contains( fpu ) && !tileIsRotating && bv.Intersects( particle.BoundingVolume ) )
            {
                m_fluidInsideList.Add( fpu );

                // In debug builds only, logs each other tile that still lists the particle just
                // added here.
                if ( Debug.isDebugBuild )
                {
                    foreach ( Mouse_RotationLiquid tile in m_tileNeighborhood )
                    {
                        if ( tile != this && tile.ContainsFluidParticle( fpu ) )
                        {
                            Debug.LogError( "Particle " + fpu.name + " in more than 1 tile. " + tile.name );
                        }
                    }
                }
            }
        }
    }

    public void OnStartRotating()
    {
        // Adds particles that no collision has reported yet but whose position lies in the
        // collider's axis-aligned box, so they turn along. Those already listed are skipped.
        foreach ( FluidParticleUnity fpu in m_fluidManager.FluidParticlesUnity )
        {
            if ( collider.bounds.Contains( fpu.transform.position ) && !m_fluidInsideList.Contains( fpu ) )
            {
                m_fluidInsideList.Add( fpu );
            }
        }
    }

    public void OnStopRotating()
    {
        // Emptied at the end of a turn; the list is rebuilt from later collision callbacks.
        m_fluidInsideList.Clear();
    }

    void OnMouseOver()
    {
        if (controllerDisableThis) return;

        // On touch devices, releasing button 0 over the tile counts as a press, and hover marking
        // is skipped for that frame.
        if(MasterInput.HasTouchCapabilities() && MasterInput.GetMouseButtonUp(0))
        {
            OnMouseDown();
            return;
        }

        MouseOnSquare = true;
        if (hasTarget)
        {
            targetToSpin.GetComponent<Mouse_RotationLiquid>().MouseOnSquare = true;
        }

        // Without touch, hovering marks this tile and its target, and a Mouse1 button press here
        // also starts a turn.
        if (MasterInput.GetButtonDown("Mouse1"))
        {
            OnMouseDown();
        }
    }

    void OnMouseDown()
    {
        if (controllerDisableThis || UI_InGame.needReset) return;
        // With touch, ignores the press when the first touch is not where MasterInput reports the
        // pointer.
        if(MasterInput.HasTouchCapabilities() && Input.touchCount > 0)
        {
            if(Input.GetTouch(0).position != (Vector2)MasterInput.mousePosition) return;
        }

        // Refreshes PlayerIsOutsideTile on every tile, not just this one, so the target's value
        // below is current.
        foreach ( Mouse_RotationLiquid tile in m_tileNeighborhood )
        {
            if ( tile.collider.bounds.Intersects( Player.collider.bounds ) )
            {
                tile.PlayerIsOutsideTile = false;
            }
            else
            {
                tile.PlayerIsOutsideTile = true;
            }
        }

        // Example: the player stands in the target tile, so the target's PlayerIsOutsideTile is
        // false and TileCanRotate is false, even if this tile is free.
        TileCanRotate = (PlayerIsOutsideTile && (!hasTarget || (hasTarget && targetToSpin.GetComponent<Mouse_RotationLiquid>().PlayerIsOutsideTile)) && !TileIsRotating && Player.estadoPlayer != Player_Movement.PlayerState.Death);

        // if targetToSpin AND me is not available...
        if (!PlayerIsOutsideTile)
        {
            // Shows a disabled marker on this tile when the player is in it.
            if (prefabHL_target) Destroy(prefabHL_target);
            prefabHL_target = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
            prefabHL_target.transform.parent = transform;
            prefabHL_target.transform.localScale = Vector3.one;
        }

        // Puts the marker on the target's position but still parents it to this tile. If both
        // tiles are blocked, this marker replaces the one above.
        if (hasTarget && (!targetToSpin.GetComponent<Mouse_RotationLiquid>().PlayerIsOutsideTile))
        {
            if (prefabHL_target) Destroy(prefabHL_target);
            prefabHL_target = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(targetToSpin.transform.position.x, targetToSpin.transform.position.y, -10), transform.rotation) as GameObject;
            prefabHL_target.transform.parent = transform;
            prefabHL_target.transform.localScale = Vector3.one;
        }

        // if player is ON LADDER and its trigger is INSIDE this squares!
        if (PlayerIsOutsideTile && Player.estadoPlayer == Player_Movement.PlayerState.Ladder && Player.OnLadderObj.transform.parent == transform)
        {
            if (prefabHL_target) Destroy(prefabHL_target);
            prefabHL_target = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
            prefabHL_target.transform.parent = transform;
            prefabHL_target.transform.localScale = Vector3.one;
            TileCanRotate = false;
        }

        if (TileCanRotate)
        {
            OnStartRotating();

            // Example: TileDestination -90 becomes -180, and Update lerps from -90 to -180.
            TileDestination = TileDestination + rotationOffset;

            if (hasTarget)
            {
                var targetTile = targetToSpin.GetComponent<Mouse_RotationLiquid>();

                // The target advances the same way and is flagged rotating, so its own Update
                // lerps it in step with this tile.
                targetTile.TileDestination = targetToSpin.GetComponent<Mouse_RotationLiquid>().TileDestination + rotationOffset;
                targetTile.TileIsRotating = true;
                targetTile.TileSide = targetToSpin.GetComponent<Mouse_RotationLiquid>().TileSide + 1;

                targetTile.OnStartRotating();
            }

            string[] soundKeyArray = {"RODAR_1","RODAR_2","RODAR_3","RODAR_4","RODAR_5"};
            // Plays one of the five rotation sounds at random.
            Grid.SFX.PlaySFXRandom(soundKeyArray, null, false, null, 1);

            TileSide = TileSide + 1;
            tileIsRotating = true;

            //Cinematic-->State
            if (Player.estadoPlayer != Player_Movement.PlayerState.Cinematic && Player.estadoPlayer != Player_Movement.PlayerState.Death)
            {
                Player.BackupPlayerState = Player.estadoPlayer;
            }

            Player.estadoPlayer = Player_Movement.PlayerState.Cinematic;

            // The player is detached so a moving parent does not carry them during the turn, and
            // is reattached when it ends.
            if(Player.transform.parent != null)
            {
                PlayerParent = Player.transform.parent;
                Player.transform.parent = null;
            }

            foreach (GameObject obj in MovableObjects)
            {
                if (obj.layer == 10 &&
                    obj.GetComponent<Hazard_Boulder>() &&
                    !obj.GetComponent<Hazard_Boulder>().Respawn)
                {
                    // Parents are matched by name. Boulders on this tile or the target resume with
                    // zero velocity; others keep their current velocity saved for the end of the
                    // turn.
                    if ( obj.transform.parent != null && obj.transform.parent.name == transform.name ||
                            obj.transform.parent != null && targetToSpin != null && obj.transform.parent.name == targetToSpin.transform.name)
                    {
                        obj.GetComponent<Hazard_Boulder>().savedVelocity = Vector3.zero;
                    }
                    else
                    {
                        obj.GetComponent<Hazard_Boulder>().savedVelocity = obj.rigidbody.velocity;
                    }
                }

                // Orbs lose their saved velocity and collider for the turn; the turn's end turns
                // the collider back on.
                if (obj.GetComponent<Entity_Orb>())
                {
                    obj.GetComponent<Entity_Orb>().savedVelocity = Vector3.zero;
                    
                    obj.GetComponent<Entity_Orb>().TilesAreRotating = true;
                    obj.collider.enabled = false;
                }
                // Every movable becomes kinematic without gravity until the turn ends.
                obj.rigidbody.isKinematic = true;
                obj.rigidbody.useGravity = false;
            }

            foreach (GameObject obj in TriggerKills)
            {
                obj.collider.enabled = false;
            }

            // Platform movers pause, and those parented to this tile also lose their collider.
            // Platforms without a mover become kinematic instead.
            foreach (GameObject obj in MovablePlatforms)
            {
                if(obj.GetComponent<Mover_Platform>())
                {
                    obj.GetComponent<Mover_Platform>().enabled = false;

                    if(transform == obj.transform.parent)
                    {
                        obj.collider.enabled = false;
                    }
                }
                else
                {
                    obj.rigidbody.isKinematic = true;
                }
            }

            foreach (GameObject obj in Ladders)
            {
                if (obj.transform.parent.name == transform.name ||
                    targetToSpin != null && obj.transform.parent.name == targetToSpin.transform.name)
                {
                    // TileSide here has already been advanced and is not yet wrapped, so it can be
                    // 5. A DladderTileSide of 0 never removes the double-ladder status.
                    if (TileSide != obj.GetComponent<Trigger_Ladder>().DladderTileSide && obj.GetComponent<Trigger_Ladder>().DladderTileSide != 0)
                    {
                        obj.GetComponent<Trigger_Ladder>().RemoveDoubleLadderStatus();
                    }
                }
            }
        }
    }

    void OnMouseExit()
    {
        if (controllerDisableThis) return;
        MouseOnSquare = false;
        if (hasTarget)
        {
            targetToSpin.GetComponent<Mouse_RotationLiquid>().MouseOnSquare = false;
        }
    }

    public void OnCursorOver()
    {
        // Cursor version of OnMouseOver, called from outside; it skips the touch and
        // controllerDisableThis checks.
        MouseOnSquare = true;
        if (hasTarget)
        {
            targetToSpin.GetComponent<Mouse_RotationLiquid>().MouseOnSquare = true;
        }

        if (MasterInput.GetButtonDown("Mouse1"))
        {
            OnCursorDown();
        }
    }

    /// <summary>
    /// Same checks and turn start as OnMouseDown, without controllerDisableThis,
    /// UI_InGame.needReset or touch checks.
    /// </summary>
    void OnCursorDown()
    {
        foreach ( Mouse_RotationLiquid tile in m_tileNeighborhood )
        {
            if (tile.collider.bounds.Intersects(Player.collider.bounds))
            {
                tile.PlayerIsOutsideTile = false;
            }
            else
            {
                tile.PlayerIsOutsideTile = true;
            }
        }

        TileCanRotate = (PlayerIsOutsideTile && (!hasTarget || (hasTarget && targetToSpin.GetComponent<Mouse_RotationLiquid>().PlayerIsOutsideTile)) && !TileIsRotating && Player.estadoPlayer != Player_Movement.PlayerState.Death);

        // if targetToSpin AND me is not available...
        if (!PlayerIsOutsideTile)
        {
            if (prefabHL_target) Destroy(prefabHL_target);
            prefabHL_target = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
            prefabHL_target.transform.parent = transform;
            prefabHL_target.transform.localScale = Vector3.one;
        }

        if (hasTarget && (!targetToSpin.GetComponent<Mouse_RotationLiquid>().PlayerIsOutsideTile))
        {
            if (prefabHL_target) Destroy(prefabHL_target);
            prefabHL_target = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(targetToSpin.transform.position.x, targetToSpin.transform.position.y, -10), transform.rotation) as GameObject;
            prefabHL_target.transform.parent = transform;
            prefabHL_target.transform.localScale = Vector3.one;
        }

        // if player is ON LADDER and its trigger is INSIDE this squares!
        if (PlayerIsOutsideTile && Player.estadoPlayer == Player_Movement.PlayerState.Ladder && Player.OnLadderObj.transform.parent == transform)
        {
            if (prefabHL_target) Destroy(prefabHL_target);
            prefabHL_target = Instantiate(Resources.Load("TileHighlight_Disabled"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
            prefabHL_target.transform.parent = transform;
            prefabHL_target.transform.localScale = Vector3.one;
            TileCanRotate = false;
        }

        if (TileCanRotate)
        {
            OnStartRotating();

            TileDestination = TileDestination + rotationOffset;

            if (hasTarget)
            {
                var targetTile = targetToSpin.GetComponent<Mouse_RotationLiquid>();

                targetTile.TileDestination = targetToSpin.GetComponent<Mouse_RotationLiquid>().TileDestination + rotationOffset;
                targetTile.tileIsRotating = true;
                targetTile.TileSide = targetToSpin.GetComponent<Mouse_RotationLiquid>().TileSide + 1;

                targetTile.OnStartRotating();
            }

            string[] soundKeyArray = { "RODAR_1", "RODAR_2", "RODAR_3", "RODAR_4", "RODAR_5" };
            Grid.SFX.PlaySFXRandom(soundKeyArray, null, false, null, 1);

            TileSide = TileSide + 1;
            tileIsRotating = true;

            //Cinematic-->State
            if (Player.estadoPlayer != Player_Movement.PlayerState.Cinematic && Player.estadoPlayer != Player_Movement.PlayerState.Death)
            {
                Player.BackupPlayerState = Player.estadoPlayer;
            }

            Player.estadoPlayer = Player_Movement.PlayerState.Cinematic;

            if (Player.transform.parent != null)
            {
                PlayerParent = Player.transform.parent;
                Player.transform.parent = null;
            }

            foreach (GameObject obj in MovableObjects)
            {
                if (obj.layer == 10 &&
                    obj.GetComponent<Hazard_Boulder>() &&
                    !obj.GetComponent<Hazard_Boulder>().Respawn)
                {
                    if (obj.transform.parent != null && obj.transform.parent.name == transform.name ||
                            obj.transform.parent != null && targetToSpin != null && obj.transform.parent.name == targetToSpin.transform.name)
                    {
                        obj.GetComponent<Hazard_Boulder>().savedVelocity = Vector3.zero;
                    }
                    else
                    {
                        obj.GetComponent<Hazard_Boulder>().savedVelocity = obj.rigidbody.velocity;
                    }
                }

                if (obj.GetComponent<Entity_Orb>())
                {
                    obj.GetComponent<Entity_Orb>().savedVelocity = Vector3.zero;
                    
                    obj.GetComponent<Entity_Orb>().TilesAreRotating = true;
                    obj.collider.enabled = false;
                }
                obj.rigidbody.isKinematic = true;
                obj.rigidbody.useGravity = false;
            }

            foreach (GameObject obj in TriggerKills)
            {
                obj.collider.enabled = false;
            }

            foreach (GameObject obj in MovablePlatforms)
            {
                if (obj.GetComponent<Mover_Platform>())
                {
                    obj.GetComponent<Mover_Platform>().enabled = false;

                    if (transform == obj.transform.parent)
                    {
                        obj.collider.enabled = false;
                    }
                }
                else
                {
                    obj.rigidbody.isKinematic = true;
                }
            }

            foreach (GameObject obj in Ladders)
            {
                if (obj.transform.parent.name == transform.name ||
                    targetToSpin != null && obj.transform.parent.name == targetToSpin.transform.name)
                {
                    if (TileSide != obj.GetComponent<Trigger_Ladder>().DladderTileSide && obj.GetComponent<Trigger_Ladder>().DladderTileSide != 0)
                    {
                        obj.GetComponent<Trigger_Ladder>().RemoveDoubleLadderStatus();
                    }
                }
            }
        }
    }

    public void OnCursorExit()
    {
        // Cursor version of OnMouseExit, without the controllerDisableThis check.
        MouseOnSquare = false;

        if (hasTarget)
        {
            targetToSpin.GetComponent<Mouse_RotationLiquid>().MouseOnSquare = false;
        }
    }

    ///<summary>
    /// This function calculates a tile's 
    /// motion while being rotated.
    ///</summary>
    void Update()
    {
        transform.position = transform.position;

        //MAGIC/hard-code to TILESIDE
        if (TileSide > 4)
        {
            // Keeps TileSide in 1 to 4 after a press advances it past 4.
            TileSide = 1;
        }

        ///Correcting Tileside muliple of 4
        if (TileSide < 1)
        {
            TileSide = 4;
        }
        // Saved so the rotation block below runs only on frames where the angle actually moved.
        float before = m_currentAngle;
        // Each frame of a turn re-forces the Cinematic state, disables the player and makes their
        // body kinematic.
        if (tileIsRotating)
        {
            //IF IM ROTATING, FORCE PLAYER TO GROUND
            Player.estadoPlayer = Player_Movement.PlayerState.Cinematic;
            Player.enabled = false;
            Player.rigidbody.isKinematic = true;

            renderer.enabled = false;

            if (hasTarget)
            {
                if(!MasterInput.HasTouchCapabilities()) targetToSpin.renderer.enabled = true;
                targetTileArt.renderer.material.SetFloat("_Bright", targetTileArtBright + HighlightBright);
                targetTileArt.renderer.material.SetFloat("_Saturation", targetTileArtSat + HighlightSat);

                // The target's highlight is spawned once, at this tile's position; TileHLSpawned
                // stops it repeating.
                if (!TileHLSpawned)
                {
                    if (prefabHL_target) Destroy(prefabHL_target);
                    prefabHL_target = Instantiate(Resources.Load("TileHighlight"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
                    prefabHL_target.transform.parent = transform;
                    prefabHL_target.transform.localScale = Vector3.one;
                    TileHLSpawned = true;
                }
            }

            gameObject.layer = 8;

            // Beams stay off for the whole turn and are activated again on its last frame.
            foreach (GameObject obj in Beams)
            {
                obj.GetComponent<Entity_Beam>().Deactivate();
            }

            // Pauses kill triggers, animation, feathers and platform movers on direct children,
            // stops the fluid simulation and disables the carried particles.
            foreach (Transform obj in transform)
            {
                if (obj.GetComponent<Trigger_KillPlayer>() != null)
                {
                    obj.GetComponent<Trigger_KillPlayer>().enabled = false;
                }
                if (obj.GetComponent<AnimateMe>() != null)
                {
                    obj.GetComponent<AnimateMe>().enabled = false;
                }
                if (obj.GetComponent<Feather>() != null)
                {
                    obj.GetComponent<Feather>().enabled = false;
                }
                if (obj.GetComponent<Mover_Platform>() != null)
                {
                    obj.GetComponent<Mover_Platform>().enabled = false;
                }

                if (m_fluidManager)
                {
                    m_fluidManager.EnableSimulation = false;
                }

                foreach ( FluidParticleUnity fpu in m_fluidInsideList )
                {
                    fpu.enabled = false;
                }
            }

            if (lerpTime < 1)
            {
                // Example: with rotationDuration 0.3 at 60 frames a second, each frame adds about
                // 0.056, so a turn takes about 18 frames. At lerpTime 0.5, from 0 to -90, the
                // angle is -45.
                lerpTime = lerpTime + Time.deltaTime / rotationDuration;

                m_currentAngle = Mathf.LerpAngle((TileDestination - rotationOffset), TileDestination, lerpTime);
            }
            else
            {
                // The frame after lerpTime reaches 1 snaps to the destination and undoes every
                // freeze made when the turn started.
                m_currentAngle = TileDestination;
                lerpTime = 0;

                gameObject.layer = 1;
                
                foreach (Transform obj in transform)
                {
                    if (obj.GetComponent<Trigger_KillPlayer>() != null)
                    {
                        obj.GetComponent<Trigger_KillPlayer>().enabled = true;
                    }
                    if (obj.GetComponent<AnimateMe>() != null)
                    {
                        obj.GetComponent<AnimateMe>().enabled = true;
                    }
                    if (obj.GetComponent<Feather>() != null)
                    {
                        obj.GetComponent<Feather>().enabled = true;
                    }
                    if (obj.GetComponent<Mover_Platform>() != null)
                    {
                        obj.GetComponent<Mover_Platform>().enabled = true;
                    }

                    if (m_fluidManager)
                    {
                        m_fluidManager.EnableSimulation = true;
                    }

                    // Carried particles are re-enabled and reset at their turned positions.
                    foreach ( FluidParticleUnity fpu in m_fluidInsideList )
                    {
                        fpu.enabled = true;
                        fpu.ResetPositon();
                    }
                }

                m_currentAngle = TileDestination;
                TileIsRotating = false;

                //PUT BACK YOUR VELOCITY
                Player.estadoPlayer = Player.BackupPlayerState;
                Player.enabled = true;

                if(PlayerParent != null)
                {
                    Player.transform.parent = PlayerParent;
                    PlayerParent = null;
                }

                // Movables get physics back. Boulders that are not respawning get the velocity
                // saved at the turn's start, and orbs get their colliders back.
                foreach (GameObject obj in MovableObjects)
                {
                    obj.rigidbody.isKinematic = false;
                    obj.rigidbody.useGravity = true;

                    if (obj.layer == 10 &&
                        obj.GetComponent<Hazard_Boulder>() &&
                        !obj.GetComponent<Hazard_Boulder>().Respawn)
                    {
                        obj.rigidbody.velocity = obj.GetComponent<Hazard_Boulder>().savedVelocity;
                        obj.collider.enabled = true;
                    }
                    if (obj.GetComponent<Entity_Orb>())
                    {
                        obj.GetComponent<Entity_Orb>().TilesAreRotating = false;
                        obj.collider.enabled = true;
                    }
                }

                foreach (GameObject obj in TriggerKills)
                {
                    obj.collider.enabled = true;
                }

                foreach (GameObject obj in Beams)
                {
                    obj.GetComponent<Entity_Beam>().Activate();
                }

                foreach (GameObject obj in MovablePlatforms)
                {
                    if(obj.GetComponent<Mover_Platform>())
                    {
                        obj.GetComponent<Mover_Platform>().enabled = true;
                        
                        if(transform == obj.transform.parent)
                        {
                            obj.collider.enabled = true;
                        }
                    }
                    else
                    {
                        obj.rigidbody.isKinematic = false;
                    }
                }

                // Empties the list; it is refilled from later collisions.
                OnStopRotating();
            }
        }

        ///Only if currentAngle has changed; No need for managing hundreds of yellow squares in otherwise irrelevant frames
        if (m_currentAngle != before)
        {
            transform.localRotation = Quaternion.Euler(0, 0, m_currentAngle);

            // Example: going from -45 to -60 gives -15. Each carried particle's offset from the
            // tile's position is turned by that much about z.
            float deltaOrientation = m_currentAngle - before;

            foreach ( FluidParticleUnity fpu in m_fluidInsideList )
            {
                Vector3 lpos = fpu.transform.position - transform.position;
                fpu.transform.position = transform.position + Quaternion.AngleAxis( deltaOrientation, Vector3.forward ) * lpos;
                // Called after each particle is moved, on every frame the angle changes.
                fpu.ResetPositon();
            }
        }

        ///YELLOW SQUARE
        if (hasTarget)
        {
            // Both tiles highlight only when the mouse is over this tile, the player is outside
            // both and touches neither by name, and no turn is running.
            if (MouseOnSquare &&
                PlayerIsOutsideTile &&
                targetToSpin.GetComponent<Mouse_RotationLiquid>().PlayerIsOutsideTile &&
                !tileIsRotating &&
                transform.name != Player.TouchingTile &&
                targetToSpin.transform.name != Player.TouchingTile)
            {
                tileCanRotate = true;
                // The hover square is shown only without touch; the art brightens on every device.
                if(!MasterInput.HasTouchCapabilities()) renderer.enabled = true;

                TileArt.renderer.material.SetFloat("_Bright", TileArtBright + HighlightBright);
                TileArt.renderer.material.SetFloat("_Saturation", TileArtSat + HighlightSat);
                if(!MasterInput.HasTouchCapabilities()) targetToSpin.renderer.enabled = true;

                targetTileArt.renderer.material.SetFloat("_Bright", targetTileArtBright + HighlightBright);
                targetTileArt.renderer.material.SetFloat("_Saturation", targetTileArtSat + HighlightSat);

                if (!TileHLSpawned)
                {
                    if (prefabHL) Destroy(prefabHL);
                    prefabHL = Instantiate(Resources.Load("TileHighlight"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
                    prefabHL.transform.parent = transform;
                    prefabHL.transform.localScale = Vector3.one;
                    TileHLSpawned = true;
                }
            }
            else
            {
                // Any other case clears the highlight, except during a turn, where the rotation's
                // own highlight stays.
                tileCanRotate = false;
                if (!tileIsRotating)
                {
                    renderer.enabled = false;
                    TileArt.renderer.material.SetFloat("_Bright", TileArtBright);
                    TileArt.renderer.material.SetFloat("_Saturation", TileArtSat);

                    targetTileArt.renderer.material.SetFloat("_Bright", targetTileArtBright);
                    targetTileArt.renderer.material.SetFloat("_Saturation", targetTileArtSat);

                    targetToSpin.renderer.enabled = false;
                    if (TileHLSpawned)
                    {
                        Destroy(prefabHL);
                        Destroy(prefabHL_target);
                        TileHLSpawned = false;
                    }
                }
            }
        }
        else
        {
            // Single-tile version of the same highlight rule.
            if (MouseOnSquare &&
                PlayerIsOutsideTile &&
                !tileIsRotating &&
                transform.name != Player.TouchingTile)
            {
                tileCanRotate = true;
                if (!TileHLSpawned)
                {
                    if (prefabHL) Destroy(prefabHL);
                    prefabHL = Instantiate(Resources.Load("TileHighlight"), new Vector3(transform.position.x, transform.position.y, -10), transform.rotation) as GameObject;
                    prefabHL.transform.parent = transform;
                    prefabHL.transform.localScale = Vector3.one;
                    TileHLSpawned = true;
                }
                if(!MasterInput.HasTouchCapabilities()) renderer.enabled = true;
                TileArt.renderer.material.SetFloat("_Bright", TileArtBright + HighlightBright);
                TileArt.renderer.material.SetFloat("_Saturation", TileArtSat + HighlightSat);
            }
            else
            {
                // During a turn the highlight and brightness stay; only TileCanRotate is cleared.
                if (!tileIsRotating)
                {
                    if (TileHLSpawned)
                    {
                        Destroy(prefabHL);
                        TileHLSpawned = false;
                    }
                    renderer.enabled = false;
                    TileArt.renderer.material.SetFloat("_Bright", TileArtBright);
                    TileArt.renderer.material.SetFloat("_Saturation", TileArtSat);
                }
                tileCanRotate = false;
            }
        }
    }
}
