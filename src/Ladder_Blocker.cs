/*
 * Ends a climb at a ladder's blocker under a Trigger_Ladder parent. When a living, climbing player
 * touches it while the ladder's CurrentTileSide matches BlockOnTile or BlockOnTile2, the player is
 * put into Cinematic, Ladder is saved as the backup state, and the climb sound stops. When the
 * player leaves its trigger while holding Forward, or whenever BlockerExp is set, the blocker
 * turns solid again on layer 9. Ladder_trigger moves it to layer 2 when a descent starts.
 */
using UnityEngine;

public class Ladder_Blocker : MonoBehaviour {

    public bool Stop = false;
    Player_Movement PScript;
    Trigger_Ladder ParentLadder;

	// Use this for initialization
	void Start () {
        // A Trigger_Ladder on the parent is required; both handlers read its fields.
        ParentLadder = transform.parent.GetComponent<Trigger_Ladder>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player" && other.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
        {
            PScript = other.GetComponent<Player_Movement>();

            //climb up
            if (MasterInput.GetButton("Forward"))
            {
                // Climbing out the top by holding Forward returns the player to Normal and clears
                // the input axes.
                PScript.estadoPlayer = Player_Movement.PlayerState.Normal;
                MasterInput.ResetInputAxes();

                //reactivate the Blocker
                collider.isTrigger = false;
                this.collider.enabled = true;
                gameObject.layer = 9;

                //rotate player to original position
                other.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            }

            // With BlockerExp set, the blocker is restored even without Forward held.
            if (ParentLadder.BlockerExp)
            {
                //reactivate the Blocker
                collider.isTrigger = false;
                this.collider.enabled = true;
                gameObject.layer = 9;
            }
        }

    }

    void OnTriggerEnter(Collider other)
    {
    }

    void OnCollisionEnter(Collision other)
    {


        if (other.transform.tag == "Player" && other.transform.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
        {
            PScript = other.transform.GetComponent<Player_Movement>();

            //Control the ladder collisions to avoid other tiles collisions
            {
                // Only the tile sides named by BlockOnTile or BlockOnTile2 stop a climb, so the
                // blocker has no effect on other sides.
                if (ParentLadder.BlockOnTile == ParentLadder.CurrentTileSide ||
                    ParentLadder.BlockOnTile2 == ParentLadder.CurrentTileSide)
                {
                    //if is climbing
                    if (PScript.estadoPlayer == Player_Movement.PlayerState.Ladder)
                    {
                        PScript.estadoPlayer = Player_Movement.PlayerState.Cinematic;
                        PScript.BackupPlayerState = Player_Movement.PlayerState.Ladder;
                        Grid.SFX.StopSFX("Climb");

                    }
                }
            }

        }
    }

    void OnTriggerStay(Collider other)
    {
    }
}
