/*
 * Turns a ladder collider on a rotating tile into a climbable zone. At start it builds a solid
 * Blocker child at one end of the ladder and a trigger Uptrigger child beyond that end, both sized
 * from the ladder's own BoxCollider. Each frame it reads the parent tile's TileSide, decides
 * whether the ladder is locked for that side, and moves the ladder to layer 8 while the tile
 * spins. Trigger callbacks move the player between the Ladder and Normal states and open or close
 * the blocker, and two ladders on different tiles can be linked as parent and child.
 */
using UnityEngine;

public class Trigger_Ladder : MonoBehaviour
{
	float levelScale = 1;
	bool Activate_Uptrigger = true;
    GameObject Uptrigger;
    Collider AdjLadder;
	bool horizontal;
	bool HorizontalOnTile_1;
	public bool Inverse;
	public bool DoubleLadder = true;
	Vector3 laddersize = new Vector3(0,0,0);
	public Vector3 BlockerSize = new Vector3(1,1,1);
	public float UpTriggerDistance = 1.0f;
	public int BlockOnTile;
	public int BlockOnTile2;
	public bool BlockerExp;
	public bool DoubleExp;
	
	bool locked;
	bool fallingDelay;
	float falltimer = 0.5f;
	
	public bool parent;
	public bool child;
	
	public int CurrentTileSide;
	public int FirstTileSide;
	public int DladderTileSide;

	public GameObject Blocker;
	
	Player_Movement PScript;
	Trigger_Ladder AdjLadderScript;
	
	void Start ()
	{
		levelScale = 0.047f;
		// CreateBlocker must run first: it calls CheckSize, which fills laddersize and horizontal,
		// and the placement and up-trigger calls below read both.
		CreateBlocker("Blocker");
		UpdateBlockerPosition(Blocker, laddersize, BlockerSize);
		
		if (BlockerExp)
		{
			// With BlockerExp an extra up-trigger is placed at the opposite end, using the negated
			// laddersize; the one created below is placed last and is the one kept in Uptrigger.
			CreateUptrigger();
			UpdateUptriggerPosition(-laddersize);
		}
		
		// The parent must carry Mouse_Rotation or Mouse_RotationLiquid; with neither, the second
		// GetComponent returns null and reading TileSide throws.
		if(transform.parent.GetComponent<Mouse_Rotation>())
		{
			CurrentTileSide = transform.parent.GetComponent<Mouse_Rotation>().TileSide;	
		}
		else
		{
			CurrentTileSide = transform.parent.GetComponent<Mouse_RotationLiquid>().TileSide;
		}
		
		FirstTileSide = CurrentTileSide;
		
		if(Activate_Uptrigger)
		{
			CreateUptrigger();
			UpdateUptriggerPosition(laddersize);
		}
	}
	void Update ()
	{
		if(transform.parent.GetComponent<Mouse_Rotation>())
		{
			CurrentTileSide = transform.parent.GetComponent<Mouse_Rotation>().TileSide;	
		}
		else
		{
			CurrentTileSide = transform.parent.GetComponent<Mouse_RotationLiquid>().TileSide;
		}

		UpdateOrientation();
		CheckLadderOrientation();

		UpdateLayer();
		
		// Counts falltimer down from 0.5 s by frame time; once it reaches zero it is reset to 0.5
		// and the delay ends, so OnTriggerStay accepts Forward again.
		if(fallingDelay)
		{
			if(falltimer > 0)
			{
				falltimer -= Time.deltaTime;
			}
			
			if(falltimer <= 0)
			{
				falltimer = 0.5f;
				fallingDelay = false;
			}
		}
			
		
		if((BlockOnTile == CurrentTileSide) || (BlockOnTile2 == CurrentTileSide))
		{
			Blocker.collider.isTrigger = false;
		}
		
	}
	void UpdateLayer()
	{
		bool rotating = false;
		if(transform.parent.GetComponent<Mouse_Rotation>())
		{
			rotating = transform.parent.GetComponent<Mouse_Rotation>().TileIsRotating;
		}
		else
		{
			rotating = transform.parent.GetComponent<Mouse_RotationLiquid>().TileIsRotating;
		}
		
		if(rotating)
		{
			gameObject.layer = 8;	
		}
		else
		{
			gameObject.layer = 1;
		}
	}
	/// <summary>
	/// A horizontal ladder is locked on its first side and on side (FirstTileSide+1)%4+1, and
	/// unlocked elsewhere; a vertical one is the reverse. For FirstTileSide 1 the second side is 3,
	/// for 2 it is 4, for 4 it is 2.
	/// </summary>
	void UpdateOrientation()
	{
		if(horizontal)
		{
			if(CurrentTileSide == FirstTileSide)
			{
				locked = true;
			}
			else if(CurrentTileSide == (FirstTileSide+1)%4+1)
			{
				locked = true;
			}
			else
			{
				locked = false;
			}
		}
		
		if(!horizontal)
		{
			if(CurrentTileSide == FirstTileSide)
			{
				locked = false;
			}
			else if(CurrentTileSide == (FirstTileSide+1)%4+1)
			{
				locked = false;
			}
			else
			{
				locked = true;
			}
		}
	}
	
	/// <summary>
	/// Builds a kinematic Blocker child with a BoxCollider of BlockerSize on layer 9, then reads
	/// the ladder's size and orientation through CheckSize; HorizontalOnTile_1 is fixed here from
	/// that orientation.
	/// </summary>
	void CreateBlocker(string Blockername)
	{	
		Blocker = new GameObject(Blockername);
		Blocker.AddComponent("Rigidbody");
		Blocker.AddComponent("BoxCollider");
	    Blocker.AddComponent("Ladder_Blocker");
		Blocker.rigidbody.isKinematic = true;
		Blocker.transform.parent = transform;
		Blocker.transform.localScale = new Vector3(1,1,1);
		Blocker.layer = 9;
		
		
		BoxCollider collider = (BoxCollider)Blocker.collider;
		collider.size = BlockerSize;
		laddersize = CheckSize();
		
		if(horizontal)
		{
			HorizontalOnTile_1 = true;
		}

		ResizeBlocker(collider);
	}
	/// <summary>
	/// Once HorizontalOnTile_1 is set, horizontal becomes true on the first side and on
	/// (FirstTileSide+1)%4+1 and is left as it was on other sides; otherwise it stays false.
	/// </summary>
	void CheckLadderOrientation()
	{
		if(HorizontalOnTile_1)
		{
			if(CurrentTileSide == FirstTileSide)
			{
				horizontal = true;
			}
			else if(CurrentTileSide == (FirstTileSide+1)%4+1)
			{
				horizontal = true;
			}
		}
		else
		{
			horizontal = false;
		}
			
	}
	/// <summary>
	/// Puts the blocker at the ladder's positive end, or at its negative end when Inverse, along z
	/// for vertical ladders and along x for horizontal ones. Example: laddersize.z 2, BlockerSize.y
	/// 1, not Inverse gives z = 1 - 0.5 + 0.025 = 0.525.
	/// </summary>
	void UpdateBlockerPosition(GameObject ToUpdate, Vector3 laddersize,Vector3 BlockerSize)
	{
		if(Inverse)
		{
			if(!HorizontalOnTile_1)
			{
				ToUpdate.transform.localPosition = new Vector3(0, 0, -laddersize.z/2 + BlockerSize.y/2 - 0.025f);
			}
			else
			{
				ToUpdate.transform.localPosition = new Vector3(-laddersize.x/2 + BlockerSize.x/2 - 0.025f, 0, 0);
			}
		}
		else
		{
			if(!HorizontalOnTile_1)
			{
				ToUpdate.transform.localPosition = new Vector3(0, 0, laddersize.z/2 - BlockerSize.y/2 + 0.025f);
			}
			else
			{
				ToUpdate.transform.localPosition = new Vector3(laddersize.x/2 - BlockerSize.x/2 + 0.025f, 0, 0);
			}
		}
	}

	void ResizeBlocker(BoxCollider c)
	{
		if(!horizontal)
		{
			c.size = BlockerSize;
		}
		else
		{
			c.size = BlockerSize;
		}
	}
	/// <summary>
	/// The trigger box is thin along x for horizontal ladders and thin along z otherwise. With
	/// levelScale 0.047 a vertical one is (0.094, 0.094, 0.0235).
	/// </summary>
	void CreateUptrigger()
	{
		Uptrigger = new GameObject(gameObject.name + "_Uptrigger");
		Uptrigger.AddComponent("Rigidbody");
		Uptrigger.AddComponent("BoxCollider");
		Uptrigger.AddComponent("Ladder_trigger");
		Uptrigger.rigidbody.isKinematic = true;
		Uptrigger.layer = 2;
		Uptrigger.transform.rotation = transform.rotation;
		Uptrigger.transform.parent = transform;
		BoxCollider c = (BoxCollider)Uptrigger.collider;
		c.isTrigger = true;
		
		if(horizontal)
		{
			c.size = new Vector3(0.5f,2,2)*levelScale;
		}
		else
		{
			c.size = new Vector3(2,2,0.5f)*levelScale;
		}
		
	}
	/// <summary>
	/// Reads this object's own collider, which must be a BoxCollider or the cast throws. x larger
	/// than z marks the ladder horizontal; equal sizes count as vertical.
	/// </summary>
	Vector3 CheckSize()
	{
		BoxCollider c = (BoxCollider)collider;
		
		if(c.size.x > c.size.z)
		{
			horizontal = true;	
		}
		else
		{
			horizontal = false;
		}
		
		return c.size;
	}
	/// <summary>
	/// Puts the up-trigger UpTriggerDistance beyond the ladder's end; with laddersize.z 2 and a
	/// distance of 1 it lands at z 2, or at -2 when Inverse.
	/// </summary>
	void UpdateUptriggerPosition(Vector3 laddersize)
	{
		if(Inverse)
		{
			if(!HorizontalOnTile_1)
			{
				Uptrigger.transform.localPosition = new Vector3(0, 0, -laddersize.z/2 - UpTriggerDistance);
			}
			else
			{
				Uptrigger.transform.localPosition = new Vector3(-laddersize.x/2 - UpTriggerDistance, 0, 0);
			}
		}
		else
		{
			if(!HorizontalOnTile_1)
			{
				Uptrigger.transform.localPosition = new Vector3(0, 0, laddersize.z/2 + UpTriggerDistance);
			}
			else
			{
				Uptrigger.transform.localPosition = new Vector3(laddersize.x/2 + UpTriggerDistance, 0, 0);
			}
		}
	}
	void OnTriggerStay(Collider other) 
	{
		if(other.gameObject.name == "Girl")
		{
			if(!locked)
			{
			   if(other.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
				{
					PScript = other.GetComponent<Player_Movement>();
					
					if(PScript.OnLadderObj != transform)
					{
						PScript.OnLadderObj = gameObject;
					}
						
					// While climbing, the player is kept upright and snapped to the ladder's x.
					if(PScript.estadoPlayer == Player_Movement.PlayerState.Ladder)
					{
						other.transform.rotation = Quaternion.Euler(0,0,0);
						other.transform.position = new Vector3(transform.position.x, other.transform.position.y, other.transform.position.z);
					}
					
					// Forward starts climbing unless a cinematic is running or the fall delay is
					// active; Backward starts it only while canJump is false.
					if(MasterInput.GetButton("Forward") && PScript.estadoPlayer != Player_Movement.PlayerState.Cinematic && !fallingDelay)
					{
						PScript.estadoPlayer = Player_Movement.PlayerState.Ladder;
						PScript.resetSpeed = true;
						other.transform.rotation = Quaternion.Euler(0,0,0);
					}
					
					if(MasterInput.GetButton("Backward") && !PScript.canJump )
					{
						PScript.estadoPlayer = Player_Movement.PlayerState.Ladder;
						PScript.resetSpeed = true;
						other.transform.rotation = Quaternion.Euler(0,0,0);
					}
					
					if((BlockOnTile == CurrentTileSide) || (BlockOnTile2 == CurrentTileSide))
					{
						if(DladderTileSide != CurrentTileSide)
						{
							Blocker.collider.enabled = true;
							Blocker.collider.isTrigger = false;
						}
					}
					else if(!BlockerExp)
					{
						
						if(DladderTileSide != CurrentTileSide)
						{
							Blocker.collider.enabled = true;
							Blocker.collider.isTrigger = true;
						}
					}
				}
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag == "Player")
		{
			other.GetComponent<Player_Movement>().OnLadderObj = gameObject;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.transform.tag == "Player")
		{
			if(other.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Death)
			{
				PScript = other.GetComponent<Player_Movement>();
					
				// Backward out of the player's current ladder returns them to Normal and closes
				// the blocker, except on the linked side or for a child ladder.
				if(MasterInput.GetButton("Backward") && DladderTileSide != CurrentTileSide && !child )
				{
					if(PScript.OnLadderObj == gameObject)
					{
						PScript.estadoPlayer = Player_Movement.PlayerState.Normal;
						Blocker.layer = 9;
						Blocker.collider.enabled = true;
						Blocker.collider.isTrigger = false;
					}
				}
				
				
				if(MasterInput.GetButton("Forward"))
				{
					// Forward out of a ladder whose blocker lies below the ladder's y plus
					// 0.2*levelScale (0.0094 at 0.047) ends climbing and starts the 0.5 s fall
					// delay.
					if((Blocker.transform.position.y) < ((transform.position.y + 0.2*levelScale)))
					{
						PScript.estadoPlayer = Player_Movement.PlayerState.Normal;
						fallingDelay = true;
					}
				}
				
				// Once the player is no longer climbing, the blocker is made solid on layer 9, and
				// this also happens on the linked side when this ladder is the child.
				if(other.GetComponent<Player_Movement>().estadoPlayer != Player_Movement.PlayerState.Ladder)
				{
					if((DladderTileSide != CurrentTileSide) || ((DladderTileSide == CurrentTileSide) && child))
					{
						Blocker.collider.enabled = true;
						Blocker.collider.isTrigger = false;
						Blocker.layer = 9;
					}
				}		
			}
		}
	}	
	public void Enable_Blocker()
	{
		Blocker.collider.isTrigger = true;
	}
	public void Disable_Blocker()
	{
		Blocker.collider.isTrigger = false;
	}
	/// <summary>
	/// Links this ladder as parent to the Trigger_Ladder whose collider touched it, but only when
	/// the two sit on different tiles. Without DoubleExp it saves the blocker size in BlockerSize
	/// and shrinks the blocker to a thin bar, for example (0.047, 0.01175, 0.047) when x exceeds y.
	/// This ladder's up-trigger and blocker are then disabled.
	/// </summary>
	public void ActivateDoubleLadderStatus(Collider other)
	{
		if(transform.parent != other.transform.parent)
		{
			DladderTileSide = CurrentTileSide;
			
			if(!DoubleExp)
			{
				BlockOnTile = CurrentTileSide;
			}
			
			AdjLadder = other;
			AdjLadderScript = AdjLadder.GetComponent<Trigger_Ladder>();
			AdjLadderScript.AdjLadder = collider;
				
			if(!DoubleExp)
			{
				BoxCollider blockerCollider = (BoxCollider)Blocker.collider;
				BlockerSize = blockerCollider.size;
				
				if(blockerCollider.size.x > blockerCollider.size.y)
				{
					blockerCollider.size = new Vector3(1,0.25f,1)*levelScale;
				}
				else
				{
					blockerCollider.size = new Vector3(0.25f,1,1)*levelScale;
				}
				
				UpdateBlockerPosition(Blocker, laddersize, blockerCollider.size);
			}
			
			parent = true;
			AdjLadderScript.child = true;
			AdjLadderScript.DladderTileSide = AdjLadderScript.CurrentTileSide;
			
			if(Activate_Uptrigger)
			{
				Uptrigger.collider.enabled = false;
				Uptrigger.collider.isTrigger = false;
			}
			
			Blocker.layer = 2;
			Blocker.collider.enabled = false;
			Blocker.collider.isTrigger = false;
		}
	}
	
	/// <summary>
	/// Clears the linked side to 0, re-enables the up-trigger and restores the saved BlockerSize.
	/// If a partner is linked, it gets the same restore, both blockers become solid on layer 9, and
	/// the parent and child flags are cleared on both ladders.
	/// </summary>
	public void RemoveDoubleLadderStatus()
	{
		DladderTileSide = 0;
		
		if(Activate_Uptrigger)
		{
			Uptrigger.collider.enabled = true;
			Uptrigger.collider.isTrigger = true;
		}
		
		if(!DoubleExp)
		{
			BoxCollider collider = (BoxCollider)Blocker.collider;
			collider.size = BlockerSize;
			UpdateBlockerPosition(Blocker, laddersize, collider.size);
		}
		
		if(AdjLadder != null)
		{
			AdjLadderScript = AdjLadder.GetComponent<Trigger_Ladder>();
			AdjLadderScript.DladderTileSide = 0;
			
			if(AdjLadderScript.Activate_Uptrigger)
			{
				AdjLadderScript.Uptrigger.collider.enabled = true;
				AdjLadderScript.Uptrigger.collider.isTrigger = true;
			}

			
			Blocker.layer = 9;
			Blocker.collider.enabled = true;
			Blocker.collider.isTrigger = false;
			
			if(!DoubleExp)
			{
				BoxCollider collider = (BoxCollider)AdjLadderScript.Blocker.collider;
				collider.size = AdjLadderScript.BlockerSize;
				AdjLadderScript.UpdateBlockerPosition(AdjLadderScript.Blocker, AdjLadderScript.laddersize, collider.size);
			}
			
			AdjLadderScript.Blocker.layer = 9;
			AdjLadderScript.Blocker.collider.enabled = true;
			AdjLadderScript.Blocker.collider.isTrigger = false;
			
			parent = false;
			child = false;
			AdjLadderScript.parent = false;
			AdjLadderScript.child = false;
		}
	}
}
