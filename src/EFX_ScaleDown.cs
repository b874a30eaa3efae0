/*
 * Shrinks a particle effect to fit a scaled level. When an object named LevelProper exists, Awake
 * multiplies the transform scale, and the sizes, speeds and forces of whichever particle
 * components are present, by 0.047. Otherwise the factor stays 1 and nothing changes.
 */
using UnityEngine;

public class EFX_ScaleDown : MonoBehaviour {
	
	public ParticleEmitter PE;
	public ParticleAnimator PA;
	public ParticleRenderer PR;
	public ParticleSystem PS;

	private float levelScale = 1.0f;

	void Awake()
	{
		PE = GetComponent<ParticleEmitter> ();
		PA = GetComponent<ParticleAnimator> ();
		PR = GetComponent<ParticleRenderer> ();
		PS = GetComponent<ParticleSystem> ();

		if(GameObject.Find("LevelProper"))
		{
			// This is a fixed factor and does not depend on the camera.
			levelScale = 0.047f;
		}

		transform.localScale = new Vector3(transform.localScale.x*levelScale, transform.localScale.y*levelScale, transform.localScale.z*levelScale);
		
		// Each component is optional, and GetComponent returns null when it is absent, so every
		// block is guarded.
		if (PE != null) {
			PE.maxSize = PE.maxSize*levelScale;
			PE.minSize = PE.minSize*levelScale;
			
			PE.worldVelocity = new Vector3(PE.worldVelocity.x*levelScale, PE.worldVelocity.y*levelScale, PE.worldVelocity.z*levelScale);
			PE.localVelocity = new Vector3(PE.localVelocity.x*levelScale, PE.localVelocity.y*levelScale, PE.localVelocity.z*levelScale);
			PE.rndVelocity = new Vector3(PE.rndVelocity.x*levelScale, PE.rndVelocity.y*levelScale, PE.rndVelocity.z*levelScale);
		}
		
		if (PA != null) {
			PA.rndForce = new Vector3(PA.rndForce.x*levelScale, PA.rndForce.y*levelScale, PA.rndForce.z*levelScale);
			PA.force = new Vector3(PA.force.x*levelScale, PA.force.y*levelScale, PA.force.z*levelScale);
		}

		if(PS != null)
		{
			// Only startSize and startSpeed are scaled on the ParticleSystem.
			PS.startSize = PS.startSize*levelScale;
			PS.startSpeed = PS.startSpeed*levelScale;
		}
		
		
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
