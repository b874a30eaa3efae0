/*
 * Turns a beam wall on when Contact is called and off once Contact has stopped arriving for a few
 * frames.
 */
using UnityEngine;

public class Target_BeamSwitch : MonoBehaviour {

	public GameObject WallObject;
	bool Activated = false;
	float timer = 10;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The timer counts frames, not seconds; the wall switches off about 10 frames after the
		// last Contact, which resets the timer to 0.
		timer++;
		if (timer >= 10 && Activated)
		{
			WallObject.GetComponent<Entity_BeamWall>().activated = false;
			Activated = false;
			particleEmitter.emit = false;
		}
	}

	public void Contact ()
	{
		timer = 0;
		Activated = true;
		particleEmitter.Emit();
		WallObject.GetComponent<Entity_BeamWall>().activated = true;
	}

	void OnDrawGizmos() {
		BoxCollider Trigger = collider as BoxCollider;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = new Color(1.0f, 1.0f, 0.25f, 0.5F);
		Gizmos.DrawCube(new Vector3(Trigger.center.x, Trigger.center.y, Trigger.center.z), new Vector3(Trigger.size.x, Trigger.size.y, Trigger.size.z));
	}
}
