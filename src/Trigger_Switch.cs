/*
 * Links an orb to a target and treats the orb, matched by name, as a soul placed on this switch.
 * Entering sets SoulOnTarget once with a sound and particles, staying keeps IsActivated true and
 * pulls the orb in, and leaving clears both flags.
 */
using UnityEngine;

public class Trigger_Switch : MonoBehaviour
{
	public GameObject target;
	public GameObject orb;
	
	float levelScale = 1;
    void Start ()
    {
		orb.GetComponent<Entity_Orb>().target = target;

        if (GameObject.Find("LevelProper"))
		{
			levelScale = 0.047f;
		}
    }
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == orb.name)
		{
			if(!orb.GetComponent<Entity_Orb>().SoulOnTarget )
			{
				Grid.SFX.PlaySFX("Orb_Activate2",null,false,null,1);
				orb.GetComponent<Entity_Orb>().SoulOnTarget = true;
				orb.GetComponent<Entity_Orb>().target = target;
				
			    particleEmitter.Emit();		
			}
		}
	}
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.name == orb.name)
		{
			orb.GetComponent<Entity_Orb>().IsActivated = true;	
			// The pull speed is 10 units per second, or 0.47 inside a LevelProper level.
			orb.transform.position = Vector3.MoveTowards(orb.transform.position, transform.position, 10*levelScale*Time.deltaTime);
		}	
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.name == orb.name)
		{
			Grid.SFX.PlaySFX("Orb_Deactivate2",null,false,null,1);
			orb.GetComponent<Entity_Orb>().IsActivated = false;
			orb.GetComponent<Entity_Orb>().SoulOnTarget = false;
		}	
	}
    void Update ()
    {
    }
}
