/*
 * Runs a physics boulder that spins by its horizontal speed, plays roll and impact effects, can
 * crush the player, and respawns at its start point. When it touches the LevelBounds_Bottom
 * trigger, RespawnBoulder freezes it and starts a one-second timer that sets ReadyToSpawn. Update
 * then waits until the parent tile is not rotating before it reparents the boulder, shrinks it to
 * 0.01 and sets its alpha to zero. Later frames fade it in and grow it back to StartSize, and
 * physics returns only once alpha reaches 1. The Respawn and ReadyToSpawn flags carry this
 * sequence between the trigger, the coroutine and Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hazard_Boulder : MonoBehaviour {

    public bool Respawn = false;
    public bool Killer = false;
    public bool killerImpact = false;
    public int killerImpactValue = 25;
    public bool ReadyToSpawn = false;

    /// <summary>
    /// Stays 1, or becomes 0.047 when a LevelProper object exists; the spin threshold and spin rate
    /// in Update divide by it.
    /// </summary>
    private float levelScale = 1.0f;

    public Vector2 respawnValues;
    public bool Rotating = false;
    private Vector3 SpawnPosition;

    public Vector3 Velocity;

    private Transform StartParent;
    public Vector3 StartSize;
    public float volumePercent = 1.0f;

    public string m_soundTag;
    public Vector3 savedVelocity;
    string [] m_hitSounds = { "RockBoulder_Hit1", "RockBoulder_Hit2", "RockBoulder_Hit3" };


    // Use this for initialization
    void Start () {
        if(GameObject.Find("LevelProper")) { levelScale = 0.047f; }

        // This is local to the parent, so TransformPoint at respawn finds the spawn point even
        // after the parent tile has turned.
        SpawnPosition = transform.localPosition;
        StartParent = transform.parent;
        StartSize = transform.lossyScale;
        // Local scale is rounded to three decimals, e.g. 1.23456 becomes 1.235; the fade-in grows
        // toward this value.
        StartSize = new Vector3(Mathf.Round(transform.localScale.x * 1000) / 1000, Mathf.Round(transform.localScale.y * 1000) / 1000, Mathf.Round(transform.localScale.z * 1000) / 1000);
        
      
    }

    //OnTrigger respawn (with our set respawn zones)
    void OnTriggerStay(Collider other)
    {
        // This runs on every physics step while the boulder overlaps the bounds, so RespawnBoulder
        // can start several timers, and each of them only sets ReadyToSpawn.
        if(other.name == "LevelBounds_Bottom")
        {
            Respawn = true;
            RespawnBoulder();
        }

    }

    void OnTriggerEnter(Collider other)
    {
       
    }

    void OnCollisionExit(Collision collisionInfo)
    {
    }

    void OnCollisionStay(Collision collision)
    {
        // A dust particle spawns on every contact step while the speed is at least 50.
        if (this.rigidbody.velocity.magnitude >= 50.0f)
        {
            //Spawn dustRoll Particle on rigidbody velocity > a value
            ContactPoint contactPoint = collision.contacts[0];
            Instantiate(Resources.Load("EFX/BoulderRoll") as GameObject, contactPoint.point, Quaternion.identity);

        }

        //sound controller for the move sfx
        if (collision.relativeVelocity.magnitude > 15.0f && collision.gameObject.tag != "Player" && collision.gameObject.tag != "Movables")
        {
            // Loudness follows the impact speed; for example, 40 gives 0.4. Only speeds above 15
            // get here, and anything above 100 is clamped to 1.
            volumePercent = collision.relativeVelocity.magnitude / 100.0f;
            if(collision.relativeVelocity.magnitude > 100.0f) { volumePercent = 1.0f; }

            Grid.SFX.PlaySFX("RockBoulder_Move", m_soundTag, false, null, volumePercent);
        }

        //stop the move sfx
        if(rigidbody.velocity.magnitude <= 0.5f)
        {
            // The roll sound stops once the boulder is nearly still, at 0.5 or less.
            Grid.SFX.StopSFX("RockBoulder_Move", m_soundTag);
        }
    }

    void OnCollisionEnter(Collision collision)
    {

        // The player is recognized by the object name "Girl", not by its tag.
        if(collision.gameObject.name == "Girl")
        {
            Vector3 hitDir = collision.transform.position - this.transform.position;

            if (Killer)
            {
                // A Killer boulder kills on any contact and pushes the player up with force 5000.
                KillGirl(5000, collision);
            }
            else
            {
                //kill on X based on killerInpactValue
                if (killerImpact && Mathf.Abs(this.rigidbody.velocity.x) > killerImpactValue || (killerImpact && Mathf.Abs(collision.relativeVelocity.x) > 100.0f))
                {
                    // The boulder must be moving toward the player. For example, with
                    // killerImpactValue 25, a velocity x of 30 and the player 5 units to the
                    // right, the player is killed.
                    if (this.rigidbody.velocity.x > 0.0f && hitDir.x > 0.0f || this.rigidbody.velocity.x < 0.0f && hitDir.x < 0.0f)
                    {
                        KillGirl(100000, collision);
                        // The return keeps the vertical check below from killing a second time.
                        return;
                    }
                }

                //kill on Y based on killerInpactValue
                if (killerImpact && Mathf.Abs(this.rigidbody.velocity.y) > killerImpactValue || (killerImpact && Mathf.Abs(collision.relativeVelocity.y) > 100.0f))
                {
                    // A vertical kill needs the boulder to be falling with the player below it.
                    if (this.rigidbody.velocity.y < 0.0f && hitDir.y < 0.0f)
                    {
                        KillGirl(100000, collision);
                    }
                }
            }
            
        }
        else
        {
            // Impacts with anything else count above a relative speed of 80, or above 15 against
            // Movables.
            if (collision.relativeVelocity.magnitude > 80.0f || (collision.gameObject.tag == "Movables" && collision.relativeVelocity.magnitude > 15.0f))
            {
                //Spawn Particle on collision with a value

                ContactPoint contactPoint = collision.contacts[0];
                Instantiate(Resources.Load("EFX/BoulderImpact") as GameObject, contactPoint.point, Quaternion.identity);

                //random collider hits
                AudioSource audio = gameObject.AddComponent<AudioSource>();

                // The pitch is random from 0.7 to 1.7 and rounded to one decimal, so 1.23 gives
                // 1.2.
                float pitchVal = (float)System.Math.Round(Random.Range(0.7f, 1.7f), 1);
                audio.pitch = pitchVal;
                Grid.SFX.PlaySFXRandom(m_hitSounds, m_soundTag, true, audio, 1.0f);
            }
        }
        

    }

    /// <summary>
    /// On each axis whose distance is over 40.5, it eases the position toward ±40.5, keeping the
    /// sign of the current position. The x axis moves at rate 5 and the y axis at rate 15, times
    /// deltaTime; at 60 fps, x closes about 8% of the gap per call.
    /// </summary>
    public void MoveInsideTile(float xdistance, float ydistance)
    {
        if (xdistance > 40.5f)
        {
            //right
            if (this.transform.position.x < 0.0f)
            {
                Vector3 tVec = new Vector3(-40.5f, transform.position.y, transform.position.z);
                transform.position = Vector3.Lerp(this.transform.position, tVec, Time.deltaTime * 5.0f);
            }
            else
            {
                Vector3 tVec = new Vector3(40.5f, transform.position.y, transform.position.z);
                transform.position = Vector3.Lerp(this.transform.position, tVec, Time.deltaTime * 5.0f);
            }
        }

        if (ydistance > 40.5f)
        {
            //top
            if (this.transform.position.y < 0.0f)
            {

                Vector3 tVec = new Vector3(transform.position.x, -40.5f, transform.position.z);
                transform.position = Vector3.Lerp(this.transform.position, tVec, Time.deltaTime * 15.0f);
            }
            else
            {

                Vector3 tVec = new Vector3(transform.position.x, 40.5f, transform.position.z);
                transform.position = Vector3.Lerp(this.transform.position, tVec, Time.deltaTime * 15.0f);
            }
        }
    }

    // Update is called once per frame
    void Update () {

        //Fade in the boulder after it spawns with a low alpha
        if (renderer.material.color.a < 1.0f)
        {
            // Alpha rises by 1 per second, so fading in from zero takes about a second. The
            // boulder stays kinematic for the whole fade.
            this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g,
                this.renderer.material.color.b, this.renderer.material.color.a + 1.0f * Time.deltaTime);

            this.transform.localScale = Vector3.Lerp(this.transform.localScale, this.StartSize, 3.0f * Time.deltaTime);
            this.rigidbody.isKinematic = true;

            // When the fade ends, scale snaps to StartSize and the position resets to the spawn
            // point before gravity and the collider come back.
            if (this.renderer.material.color.a >= 1.0f)
            {
                this.transform.localScale = this.StartSize;
                this.rigidbody.transform.localPosition = SpawnPosition;
                this.collider.enabled = true;
                this.rigidbody.isKinematic = false;
                this.rigidbody.useGravity = true;
            }
        }

        //Set boulderLayer
        gameObject.layer = 10;

        //avoid rotating if hit on Level Bounds
        if (!Respawn)
        {
            // Spin is in degrees per second about -z. With levelScale 1 and a velocity x of 10,
            // that is 10 × 5 = 50 degrees per second. Speeds at or below 1/levelScale use factor 3
            // instead of 5. There is no spin while Respawn is set.
            if (this.rigidbody.velocity.x > 1.0f / levelScale || this.rigidbody.velocity.x < -1.0f / levelScale)
            {
                transform.RotateAround(transform.position, -Vector3.forward, (this.rigidbody.velocity.x * (5.0f / levelScale)) * Time.deltaTime);
            }
            else
            {
                transform.RotateAround(transform.position, -Vector3.forward, (this.rigidbody.velocity.x * (3.0f / levelScale)) * Time.deltaTime);
            }
        }


        //respawn if not rotating
        if (!StartParent.GetComponent<Mouse_RotationBase>().TileIsRotating && ReadyToSpawn)
        {
            // The spawn point in world space places the respawn particle where the boulder will
            // reappear. The z offset is 1 in scaled levels and 10 otherwise.
            Vector3 SpawnArea = StartParent.TransformPoint(SpawnPosition);
            transform.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g,
                this.renderer.material.color.b, 0.0f);

            if (GameObject.Find("LevelProper"))
            {
                //particle for scaled level
                Instantiate(Resources.Load("EFX/ScaleDown/Boulder_Respawn") as GameObject,
                            new Vector3(SpawnArea.x, SpawnArea.y, SpawnArea.z - 1.0f), Quaternion.identity);
            
            }
            else
            {
                //particle for non-scaled levels
                Instantiate(Resources.Load("EFX/Boulder_Respawn") as GameObject,
                            new Vector3(SpawnArea.x, SpawnArea.y, SpawnArea.z - 10.0f), Quaternion.identity);
            }

            transform.parent = StartParent;
            // The tiny scale and the zero alpha set above start the fade-in block on the next
            // frame, which makes the boulder kinematic again.
            this.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            this.rigidbody.transform.localPosition = SpawnPosition;
            this.collider.enabled = true;
            this.rigidbody.isKinematic = false;
            this.rigidbody.useGravity = true;
            rigidbody.velocity = new Vector3 (0,0,0);
            // Clearing both flags makes this block run once per respawn.
            Respawn = false;
            ReadyToSpawn = false;
        }

        //lock physics while rotating
        if (StartParent.GetComponent<Mouse_RotationBase>().TileIsRotating)
        {
            // Physics stays frozen during a tile rotation. The respawn block above waits for the
            // rotation to finish.
            this.rigidbody.isKinematic = true;
            this.rigidbody.useGravity = false;
        }
       
	}

    //Respawn timer
    IEnumerator RespawnTimer()
    {
        yield return new WaitForSeconds(1.0f);
        // Update reads this flag to do the actual respawn.
        ReadyToSpawn = true;
    }

    //Respawn entry
    public void RespawnBoulder()
    {
        // It acts only when Respawn is set, so calling it otherwise does nothing.
        if (Respawn)
        {
            this.collider.enabled = false;
            this.rigidbody.isKinematic = true;
            this.rigidbody.useGravity = false;

            StartCoroutine(RespawnTimer());
        }
    }

    /// <summary>
    /// Records the boulder death achievement, plays the hit sound, sets the player to Death,
    /// enables gravity and launches the player upward by forceValue.
    /// </summary>
    private void KillGirl(int forceValue, Collision collision)
    {
        Achievements.SetDeathAchievement(Achievements.ACH_DEATH_TYPE.BOULDER);
        Grid.SFX.PlaySFX("RockBoulder_HitGirl", m_soundTag);

        // Explode the player!
        GameObject girl = collision.gameObject;

        girl.GetComponent<Player_Movement>().estadoPlayer = Player_Movement.PlayerState.Death;
        girl.GetComponent<Player_Movement>().rigidbody.useGravity = true;
        girl.GetComponent<Player_Movement>().rigidbody.AddForce(Vector3.up * forceValue);
    }
}
