/*
 * Runs a rolling orb whose soul effect, while IsActivated, leaves the orb and travels to target,
 * and otherwise returns to it. Update turns the target's Mover_Platform on when the soul sits on
 * it, and off when the soul leaves and the platform is not travelling; it also spins the orb from
 * its horizontal speed. The orb follows rotating tiles by reparenting and breaks on touching the
 * Player. RespawnOrb runs a timed respawn back to its starting local position under its starting
 * parent.
 */
using UnityEngine;
using System.Collections;
 
public class Entity_Orb : MonoBehaviour {
	
	public bool Respawn=true;
	public Texture orbOn,orbOff;
	
	public Vector2 respawnValues;
	public GameObject Soul;
	public bool SoulOnTarget;
	public bool IsActivated;
	public GameObject target;
	private Vector3 SpawnPosition;
	public Vector3 Velocity;
	private Transform StartParent;
	public bool TilesAreRotating;
	private GameObject SelectedTile;
	private string m_soundTag;
	public Vector3 savedVelocity;
	private float levelScale=1f;
	
	// Use this for initialization
	void Start () {
		m_soundTag=transform.ToString();
		renderer.material.SetTexture("_baseText",orbOff);
		// With a LevelProper object present, the scale and soul prefab switch to the ScaleDown
		// versions.
		if((GameObject.Find("LevelProper")))
		{
			levelScale=0.047f;
			Soul = Instantiate(((GameObject)Resources.Load("EFX/ScaleDown/Soul")),new Vector3(transform.position.x,transform.position.y,transform.position.z-1),Quaternion.identity) as GameObject;		
		}
		else
		{
			Soul = Instantiate(((GameObject)Resources.Load("EFX/Soul")),new Vector3(transform.position.x,transform.position.y,transform.position.z-10),Quaternion.identity) as GameObject;
		}
		// Stored in local space, so respawning reparents to StartParent before restoring it.
		SpawnPosition=transform.localPosition;
		StartParent=transform.parent;
	}
	
	void OnTriggerStay(Collider other)
	{
		// Reparents only when both the current parent and the touched tile are still; a
		// MovablePlatforms or Empty Object parent keeps the orb where it is.
		if(other.name=="Tile_1" || other.name=="Tile_2" ||  other.name=="Tile_3" ||  other.name=="Tile_4" ||  other.name=="Tile_5" ||  other.name=="Tile_6" )
		{
			SelectedTile=other.gameObject;
			if(transform.parent != null)
			{
				if(transform.parent.name!="Empty Object" && transform.parent != null && transform.parent.tag != "MovablePlatforms" &&
			    !SelectedTile.GetComponent<Mouse_RotationBase>().TileIsRotating && !transform.parent.GetComponent<Mouse_RotationBase>().TileIsRotating)
				transform.parent=other.transform;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.name=="LevelBounds_Bottom")
		{
			RespawnOrb();
		}
			
	}
 
	void OnCollisionExit(Collision collisionInfo)
	{
				
	}

	void OnCollisionStay(Collision collision)
	{
		// The roll sound plays only above speed 10 and while the soul is not on the target.
		if(rigidbody.velocity.magnitude>10 && !SoulOnTarget){
			
			Grid.SFX.PlaySFX("Orb_Moving(roll)",m_soundTag);
		}else{
			
			Grid.SFX.StopSFX("Orb_Moving(roll)",m_soundTag);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.transform.tag=="Player")
		{	
			Grid.SFX.PlaySFX("Orb_Break",m_soundTag);
			Instantiate((GameObject)Resources.Load("EFX/Orb_Break"),new Vector3(transform.position.x,transform.position.y,transform.position.z-10),Quaternion.identity);
			RespawnOrb();

			// Adds one to the stored orb count for the achievement.
			int value = SaveGame.GetInt(Achievements.ACH_NAMES.ACH_ORB.ToString("F") , 0);
			Achievements.SetAchievementProgress(Achievements.ACH_NAMES.ACH_ORB, (value + 1), Achievements.MAX_FREE_ORBS, 1); // Orbs count up

		}
		
		else
		if(other.relativeVelocity.magnitude>80 && !IsActivated)
		{
			Grid.SFX.PlaySFX("Orb_Hit",m_soundTag);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(IsActivated)
		{	
			if(renderer.material.GetTexture("_baseText")!=orbOn)
			{
				renderer.material.SetTexture("_baseText",orbOn);
			}
			// Detached so the soul moves on its own toward the target at 300 scaled units per
			// second.
			Soul.transform.parent =null;
			
			Soul.transform.position = Vector3.MoveTowards(Soul.transform.position,new Vector3(target.transform.position.x,target.transform.position.y,Soul.transform.position.z),300*levelScale*Time.deltaTime);
			
		}else
		{
			if(renderer.material.GetTexture("_baseText")!=orbOff)
			{
				renderer.material.SetTexture("_baseText",orbOff);
			}
			Soul.transform.position = Vector3.MoveTowards(Soul.transform.position,new Vector3(transform.position.x,transform.position.y,Soul.transform.position.z ),400*levelScale*Time.deltaTime);
			
			// Within 5 scaled units the soul is reattached and rides along with the orb.
			if(Vector3.Distance(Soul.transform.position,new Vector3(transform.position.x,transform.position.y,Soul.transform.position.z))<5*levelScale)
			{
				Soul.transform.parent = transform;
			}
		}
		
		// Distances compare only x and y, since the soul keeps its own z.
		if(Vector3.Distance(Soul.transform.position,new Vector3(target.transform.position.x,target.transform.position.y,Soul.transform.position.z))<1*levelScale && !TilesAreRotating)
		{
			if(!target.GetComponent<Mover_Platform>().activated && (transform.parent == null || !transform.parent.GetComponent<Mouse_RotationBase>().TileIsRotating))
			{
				target.GetComponent<Mover_Platform>().activated=true;	
			}
		}else{
			
			// The platform is switched off only while it is in none of the travel states, and its
			// last state is saved in estadoAnterior.
			if(target.GetComponent<Mover_Platform>().activated && target.GetComponent<Mover_Platform>().estadoActual != Mover_Platform.Estado.TraveltoA && target.GetComponent<Mover_Platform>().estadoActual != Mover_Platform.Estado.TraveltoB && target.GetComponent<Mover_Platform>().estadoActual != Mover_Platform.Estado.TraveltoC)
			{
				target.GetComponent<Mover_Platform>().activated=false;
				target.GetComponent<Mover_Platform>().estadoAnterior=target.GetComponent<Mover_Platform>().estadoActual;
			}
		}
		
		// Forces the orb onto layer 10 every frame.
		gameObject.layer=10;
		
		
		// Spin rate in degrees per second is velocity.x times 10 above 5 scaled units per second
		// and times 6 below, e.g. 20 at scale 1 gives 200.
		if(rigidbody.velocity.x>5*levelScale || rigidbody.velocity.x<-5*levelScale)
		{
			transform.RotateAround(transform.position,-Vector3.forward, rigidbody.velocity.x*10*Time.deltaTime);
		}
		else
		{
			transform.RotateAround(transform.position,-Vector3.forward, rigidbody.velocity.x*6*Time.deltaTime);
		}
		
		
		
		// While tiles rotate, the platform is held off, overriding the activation above.
		if(TilesAreRotating)
		{
			target.GetComponent<Mover_Platform>().activated=false;
		}
	
	}
	
	IEnumerator RespawnTimer()
	{
		
		// A kinematic orb is only released to fall; the timed respawn happens on a later call.
		if(rigidbody.isKinematic)
		{
			rigidbody.isKinematic=false;
			rigidbody.useGravity=true;
		}
		else
		{
			
		transform.parent=null;
		yield return new WaitForSeconds(Random.Range(respawnValues.x,respawnValues.y));
		transform.parent=StartParent;
		rigidbody.velocity=Vector3.zero;
		// Hidden 125 units below its spawn point, with gravity off, while the spawn effect plays.
		rigidbody.transform.localPosition=new Vector3(SpawnPosition.x,SpawnPosition.y-125,SpawnPosition.z);
		rigidbody.useGravity =false;
		renderer.enabled=false;
		GameObject spawnEFX = Instantiate(Resources.Load("EFX/Orb_Spawn"),new Vector3(transform.position.x,transform.position.y,transform.position.z-1250),Quaternion.identity) as GameObject;
		spawnEFX.transform.parent=StartParent;
		yield return new WaitForSeconds(1);
		Grid.SFX.PlaySFX("Orb_Respawn",m_soundTag);
		yield return new WaitForSeconds(1);
		// Two seconds after the effect appears, the orb is shown again at its spawn point with
		// gravity.
		renderer.enabled=true;
		rigidbody.useGravity =true;
		transform.parent=null;
		transform.parent=StartParent;	
		rigidbody.velocity=Vector3.zero;
		rigidbody.transform.localPosition=new Vector3(SpawnPosition.x,SpawnPosition.y,SpawnPosition.z);
		}
	}
	
	public void RespawnOrb()
	{
		// With Respawn off, falling out or breaking leaves the orb as it is.
		if(Respawn)
		{
			StartCoroutine(RespawnTimer());
			Grid.SFX.StopSFX("Orb_Moving(roll)",m_soundTag);
		}
	}
}
