/*
 * Fades a wall between solid and open and switches its collider to match. While not activated,
 * alpha rises 1.5 per second to 1; while activated it falls 1 per second toward 0.25 and particles
 * are emitted. As a closing wall passes alpha 0.9–0.95 its collider turns on as a trigger that
 * kills the Player on entry, and at alpha 1 it becomes solid; an opening wall drops its collider
 * below 0.75. A solid hit from a Movables object flips the Mover_Platform below between TraveltoA
 * and TraveltoB.
 */
using UnityEngine;

public class Entity_BeamWall : MonoBehaviour
{

    public bool activated;
	public LayerMask BeamMask;
	
    private string m_soundTag;
    void Start()
    {
        m_soundTag = transform.ToString();
    }



    void OnTriggerEnter(Collider other)
    {

        // Only the first object found with the Player tag counts.
        if (other.gameObject == GameObject.FindWithTag("Player"))
        {
            other.gameObject.GetComponent<Player_Movement>().estadoPlayer = Player_Movement.PlayerState.Death;
        }
    }
	
	void OnCollisionEnter(Collision other)
	{

		if(other.transform.tag=="Movables")
			{
				RaycastHit Rayhit; 
				// Looks up to 100 units straight down for the platform under the wall.
				if (Physics.Raycast (new Vector3(transform.position.x,transform.position.y,transform.position.z), -Vector3.up,out Rayhit,100, BeamMask))
				{
					if(Rayhit.transform.tag=="MovablePlatforms")
					{
						if(Rayhit.transform.GetComponent<Mover_Platform>().estadoActual== Mover_Platform.Estado.TraveltoA)
						{
						Rayhit.transform.GetComponent<Mover_Platform>().estadoActual= Mover_Platform.Estado.TraveltoB;
						}
						else if(Rayhit.transform.GetComponent<Mover_Platform>().estadoActual== Mover_Platform.Estado.TraveltoB)
						{
						Rayhit.transform.GetComponent<Mover_Platform>().estadoActual= Mover_Platform.Estado.TraveltoA;
						}
					}				
				}
			}		
		
	}	
    void Update()
    {
        if (!activated)
        {

            if (renderer.material.color.a < 1f)
            {

                Grid.SFX.PlaySFX("Beam_wall_close",m_soundTag);
                // Starting from 0.25, closing takes about half a second.
                renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a + (1.5f) * Time.deltaTime);



            }
			else
			{
				// At full alpha the wall blocks instead of killing.
				collider.isTrigger=false;
				
			}
        }
        else
        {
            particleEmitter.Emit();
            if (renderer.material.color.a > 0.25f)
            {
                Grid.SFX.PlaySFX("Beam_wall_open",m_soundTag);
                renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a + (-1) * Time.deltaTime);
            }
        }
        if (!activated)
        {
            if (renderer.material.color.a > .9)
            {
                if (renderer.material.color.a < 0.95f)
                {
                    collider.enabled=true;
                    collider.isTrigger = true;
                }
            }
        }

        if (activated)
        {
            if (renderer.material.color.a < 0.75f)
            {
                // With the collider off, the player and movables pass through the opening wall.
                collider.enabled = false;
            }
        }
    }

    void OnDrawGizmos()
    {

        var boxCollider = collider as BoxCollider;
        Gizmos.matrix = this.transform.localToWorldMatrix;



        // Red marks the lethal trigger state in the editor.
        if (collider.isTrigger)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = new Color(1, 0.75f, 0.25f, 0.5f);
        }

        Gizmos.DrawCube(new Vector3(boxCollider.center.x, boxCollider.center.y, boxCollider.center.z), new Vector3(boxCollider.size.x, boxCollider.size.y, boxCollider.size.z));



    }
}
