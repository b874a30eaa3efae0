/*
 * Lets a rock wall react when something tagged Movables strikes it: speeds above 25 but below
 * VelocityRequired give a hit effect and sound, and speeds above VelocityRequired break it.
 * Breaking slows the striking body by dividing its velocity by impactSlowDown, spawns three break
 * effects and destroys the wall.
 */
using UnityEngine;

public class Entity_Breakable : MonoBehaviour {
	
	public  Vector3 BoulderVelocity;
	public int VelocityRequired=75;
	public float impactSlowDown=2;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	 void OnCollisionExit (Collision collider) {
	
	}
	void OnCollisionEnter (Collision collider) {
		
		if(collider.transform.tag=="Movables")
		{
			BoulderVelocity=collider.relativeVelocity;
			if(collider.relativeVelocity.magnitude > 25)
			{
				if(collider.relativeVelocity.magnitude < VelocityRequired)
				{
					
					ContactPoint hit = collider.contacts[0];
					Instantiate((GameObject)Resources.Load("EFX/Wall_Hit"),hit.point,Quaternion.identity);
					string[] soundrand={"RockWall_Hit1","RockWall_Hit2","RockWall_Hit3"};
					Grid.SFX.PlaySFXRandom(soundrand);
				}
			}
			
			// Uses the relative velocity, not the body's own; a relative 100 with impactSlowDown 2
			// leaves it at 50. A speed exactly equal to VelocityRequired does nothing.
			if(collider.relativeVelocity.magnitude > VelocityRequired)
			{
				string[] soundrand={"RockWall_Break1","RockWall_Break2","RockWall_Break3"};
				Grid.SFX.PlaySFXRandom(soundrand);
				collider.rigidbody.velocity=new Vector3(BoulderVelocity.x/impactSlowDown,BoulderVelocity.y/impactSlowDown,BoulderVelocity.z/impactSlowDown);
				BreakWall();			
			}
		}
	}
	
	
	public void BreakWall()
	{
		// Effects sit 15 units toward negative z, at the wall's height and 10 units above and
		// below it.
		Instantiate((GameObject)Resources.Load("EFX/Wall_Break"),new Vector3(transform.position.x,transform.position.y,transform.position.z-15),Quaternion.identity);
		Instantiate((GameObject)Resources.Load("EFX/Wall_Break"),new Vector3(transform.position.x,transform.position.y+10,transform.position.z-15),Quaternion.identity);
		Instantiate((GameObject)Resources.Load("EFX/Wall_Break"),new Vector3(transform.position.x,transform.position.y-10,transform.position.z-15),Quaternion.identity);
		
		DestroyObject(gameObject);
	
	}
}
