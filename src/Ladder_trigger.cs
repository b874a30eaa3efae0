/*
 * A trigger at the top of a ladder starts a descent and links double ladders. A living player who
 * holds Backward while canJump is true, and who is above the parent's Blocker, gets the blocker
 * enabled, Ladder state with resetSpeed set, and the Blocker moved to layer 2. While another
 * Ladder-tagged collider overlaps, a double ladder whose DladderTileSide is 0 is activated, but
 * only when no tile is rotating.
 */
using UnityEngine;

public class Ladder_trigger : MonoBehaviour {

    Trigger_Ladder ParentLadder;
    Player_Movement PScript;


    private Mouse_RotationBase[] m_tileNeighborhood;

	// Use this for initialization
	void Start () {
        ParentLadder = transform.parent.GetComponent<Trigger_Ladder>();
        // The tile list is gathered once at Start, so tiles created later are never checked.
        m_tileNeighborhood = FindObjectsOfType<Mouse_RotationBase>();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    private bool IsAnyTileRotating()
    {
        // It returns true at the first rotating tile and false for an empty list.
        foreach(var tile in m_tileNeighborhood)
        {
            if (tile.TileIsRotating)
                return true;
        }
        return false;
    }

    void OnTriggerStay(Collider other)
    {
        //Activate DoubleLadder
        if (other.transform.tag == "Ladder" && ParentLadder.DoubleLadder && ParentLadder.DladderTileSide == 0 && !IsAnyTileRotating())
        {
            ParentLadder.ActivateDoubleLadderStatus(other);
        }

        if (other.transform.tag == "Player" && other.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
        {            
            PScript = other.GetComponent<Player_Movement>();         

            //climb down
            if (MasterInput.GetButton("Backward") && PScript.canJump)
            {
                // The player must stand above the blocker, which stops a descent from starting
                // below it.
                if (ParentLadder.Blocker.transform.position.y < other.transform.position.y)
                {
                    ParentLadder.Enable_Blocker();
                    PScript.estadoPlayer = Player_Movement.PlayerState.Ladder;
                    PScript.resetSpeed = true;

                    ParentLadder.Blocker.layer = 2;

                    //not rotate player
                    other.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                }
            }

            //for double ladder
            if (ParentLadder.BlockerExp && MasterInput.GetButtonDown("Jump"))
            {
                // For double ladders, pressing Jump while BlockerExp is set enables the blocker
                // again.
                ParentLadder.Enable_Blocker();
            }

        }
        

    }

    void OnTriggerExit(Collider other)
    {
       
    }

    void OnTriggerEnter(Collider other)
    {
        
    }
}
