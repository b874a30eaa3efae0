/*
 * Drives a beam that, once charged, raycasts each frame from this object along BeamDirection (a
 * local direction turned to world space). It draws a LineRenderer to the hit point or to a growing
 * free end and places start and end effect objects. Start or Activate runs Charging, which plays
 * the shoot sound, spawns the start effect and sets Activated after ChargingTimer seconds; Update
 * does nothing until then. Hitting an object whose name contains Beam_Target clones this whole
 * GameObject at the hit point with a reflected direction, so beams chain, each beam holding at
 * most one child. Deactivate tears all of this down.
 */
using UnityEngine;
using System.Collections;

public class Entity_Beam : MonoBehaviour {
	
	/// <summary>
	/// Kept between frames: Update reads the previous frame's hit for the debug line and texture
	/// scale before the new raycast overwrites it.
	/// </summary>
	RaycastHit Rayhit; 
	public Vector3 BeamDirection;
	LineRenderer beamLine;
	GameObject Target;
	/// <summary>
	/// True while ChildObj holds a reflected beam spawned by this one; isChild instead marks a beam
	/// that is itself such a clone.
	/// </summary>
	bool Child;
	public bool isChild;
	GameObject ChildObj;
	public float ChargingTimer=1;
	public float TargetChargingTimer=.09f;
	public bool Activated;
	/// <summary>
	/// Current beam length and maximum raycast distance, scaled by levelScale in Awake, grown while
	/// nothing is hit and set to the hit distance otherwise.
	/// </summary>
	public float BeamGrow=10;
	public float BeamGrowIncrement=1000;
	public float StartWid=3,EndWid=2;
	public bool DeathBeam;
	public bool DisableOnRotation;
	/// <summary>
	/// Set after the first lethal hit so the player's death state is applied only once.
	/// </summary>
	public bool Kill;
	
	public string endEFXpath;
	public GameObject endEFX;
	public bool efxSpawned;
	public LayerMask BeamMask;
	public string startEFXpath;
	public GameObject startEFX;
	public bool startefxSpawned;
	public string reflectEFXpath;
	private float levelScale=1f;
	
	public void Deactivate () {
		// Clearing the stored hit makes the next activation start as a miss, so the beam regrows
		// from its reset length.
		Rayhit = new RaycastHit ();
		m_idleHumSound.Stop ();
		if(DeathBeam)
		{
			Grid.SFX.StopSFX("DarkBeam_Shoot2",m_soundTag);
		}
		else
		{
			Grid.SFX.StopSFX("LightBeam_shoot",m_soundTag);
			Grid.SFX.StopSFX("LightBeam_HitGirl",m_soundTag);
		}
		
		if(beamLine!=null)		
		{
			beamLine.GetComponent<LineRenderer>().enabled=false;
			beamLine=null;
			if(Child)
			{
				Destroy(ChildObj.GetComponent<Entity_Beam>().endEFX);
				Destroy(ChildObj.GetComponent<Entity_Beam>().startEFX);
				Destroy(ChildObj);
				Child=false;
			}
		}		
		if(efxSpawned)
		{
			Destroy(endEFX);
			efxSpawned=false;
		}
		if(startefxSpawned)
		{
			Destroy(startEFX);
			startefxSpawned=false;
		}					
		Activated=false;
		StartWid=3;
		EndWid=2;
		// Restores the starting length with the same level scaling Awake applies.
		BeamGrow=10*levelScale;
	}
	
	public void Activate()
	{
		StartCoroutine(Charging(ChargingTimer));
	}
	
 	void Awake(){
		// A GameObject named LevelProper sets levelScale to 0.047, which scales lengths, widths,
		// speeds and offsets, and selects the ScaleDown effect prefabs.
		if((GameObject.Find("LevelProper")))
		{
			levelScale=0.047f;
		}
		// This also runs in each reflected clone during Instantiate, which is why the spawning
		// beam overwrites the clone's BeamGrow and BeamGrowIncrement afterwards.
		BeamGrow=BeamGrow*levelScale;
		BeamGrowIncrement=BeamGrowIncrement*levelScale;
		
		if(DeathBeam){
			renderer.material = Resources.Load<Material>("EFX/BeamDark");
			if(GameObject.Find("LevelProper"))
			{
				endEFXpath = "EFX/ScaleDown/BeamDark_Hit";
				startEFXpath = "EFX/ScaleDown/BeamDark_Start";
				reflectEFXpath = "EFX/ScaleDown/BeamDark_Reflect";
			}
			else
			{
				endEFXpath = "EFX/BeamDark_Hit";
				startEFXpath = "EFX/BeamDark_Start";
				reflectEFXpath = "EFX/BeamDark_Reflect";
			}
		}
		else{
			renderer.material = Resources.Load<Material>("EFX/BeamLight");
			if(GameObject.Find("LevelProper"))
			{
				endEFXpath = "EFX/ScaleDown/BeamLight_Hit";
				startEFXpath = "EFX/ScaleDown/BeamLight_Start";
				reflectEFXpath = "EFX/ScaleDown/BeamLight_Reflect";
			}
			else
			{
				endEFXpath = "EFX/BeamLight_Hit";
				startEFXpath = "EFX/BeamLight_Start";
				reflectEFXpath = "EFX/BeamLight_Reflect";
			}
		}
		
	}
	private string m_soundTag;
	private AudioSource m_idleHumSound;
	// Use this for initialization
	void Start () {
		// Used as the key passed with each of this beam's sound calls.
		m_soundTag=transform.ToString();
		m_idleHumSound=gameObject.AddComponent<AudioSource>();
		// Beams begin charging on their own; Activate restarts the same sequence after Deactivate.
		StartCoroutine(Charging(ChargingTimer));
	}
	
	IEnumerator Charging (float ChargingTimer){
		
			if(DeathBeam)
			{
				Grid.SFX.PlaySFX("DarkBeam_Shoot2",m_soundTag);
			}
			else
			{
				Grid.SFX.PlaySFX("LightBeam_shoot",m_soundTag);
			}
			if(!startefxSpawned)
			{
				// A reflected clone shows the reflect effect 5 scaled units toward negative z; a
				// root beam shows the start effect 0.1 scaled units toward positive z.
				if (isChild)
				{
					startEFX = Instantiate(Resources.Load(reflectEFXpath),transform.position+new Vector3(0,0,-5*levelScale),Quaternion.LookRotation(transform.TransformDirection(BeamDirection))) as GameObject;	
				}
				else
				{
					startEFX = Instantiate(Resources.Load(startEFXpath),transform.position+new Vector3(0,0,.1f)*levelScale,Quaternion.LookRotation(transform.TransformDirection(BeamDirection))) as GameObject;	
				}
				
				startEFX.transform.parent=transform;
				startefxSpawned=true;
			}
			else
			{
				// When the start effect already exists, only its spark lifetime is refreshed from
				// the last hit distance, e.g. 50 units gives 0.5.
				startEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy=Rayhit.distance/100;
				startEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy=Rayhit.distance/100;
			}
		yield return new WaitForSeconds(ChargingTimer);
		Activated =true;
	}
	// Update is called once per frame
	void Update () {
	if(Activated){
			Debug.DrawLine (transform.position,Rayhit.point,Color.white);
			if(!m_idleHumSound.isPlaying)
			{
				Grid.SFX.PlayLoopSFX(m_idleHumSound,"LightBeam_IdleHum");
			}
			// Tiles the beam texture once per 50 scaled units of the previous frame's hit length,
			// e.g. 200 units at scale 1 gives a scale of 4.
			renderer.material.SetTextureScale("_baseText", new Vector2(Rayhit.distance/(50*levelScale), 1));
			
			// On a miss Rayhit has no collider, which the branches below treat as a free, growing
			// beam.
			if (Physics.Raycast (transform.position, transform.TransformDirection(BeamDirection),out Rayhit,BeamGrow, BeamMask)){

				// Only a DeathBeam kills: it sets the player's death state and beam kill type and
				// disables the player's collider.
				if(Rayhit.collider.name=="Girl" && DeathBeam&&!Kill)
				{
					Rayhit.collider.gameObject.GetComponent<Player_Movement>().estadoPlayer=Player_Movement.PlayerState.Death;
					Rayhit.collider.gameObject.GetComponent<Player_Movement>().Killtype=Player_Movement.KillTypes.Beam;
					Rayhit.collider.gameObject.GetComponent<Player_Movement>().collider.enabled=false;
					Kill=true;
				}	
				if(Rayhit.collider.name=="Girl" && !DeathBeam)
				{
					Grid.SFX.PlaySFX("LightBeam_HitGirl",m_soundTag);
				}
				else
				{
					Grid.SFX.StopSFX("LightBeam_HitGirl",m_soundTag);
				}
			}
			
			beamLine = GetComponent<LineRenderer>();
			beamLine.GetComponent<LineRenderer>().enabled=true;
			beamLine.SetPosition(0, transform.position);
		// Free end: the line reaches BeamGrow units out and lengthens by BeamGrowIncrement per
		// second, e.g. 1000 per second at 60 frames adds about 16.7 units a frame at scale 1.
		if(Rayhit.collider==null)
		{
			beamLine.SetPosition(1, transform.TransformDirection(BeamDirection)*BeamGrow+transform.position);
			BeamGrow+= BeamGrowIncrement*Time.deltaTime;
		}else{
			beamLine.SetPosition(1,Rayhit.point);
			// Snapping BeamGrow to the hit distance also caps the next raycast at this length; if
			// the obstacle moves away, the next ray misses and the beam grows again from here.
			BeamGrow=Rayhit.distance;
			// Widths grow at 5 per second until they reach 5; from the reset values 3 and 2 that
			// takes about 0.4 and 0.6 seconds.
			if(EndWid<5)
			{EndWid+=5*Time.deltaTime;}
			if(StartWid<5)
			{StartWid+=5*Time.deltaTime;}		
		}
			
			beamLine.SetWidth(StartWid*levelScale, EndWid*levelScale);
			if (Rayhit.collider != null){
				Target = Rayhit.collider.gameObject;
				
				// The end effect marks where the beam stops; a target gets a child beam instead.
				if(!efxSpawned && !Target.name.Contains("Beam_Target"))
				{
					endEFX = Instantiate(Resources.Load(endEFXpath),Rayhit.point-new Vector3(0,0,15*levelScale),Quaternion.LookRotation(transform.TransformDirection(BeamDirection))) as GameObject;
					endEFX.transform.parent=transform;
					efxSpawned=true;
				
				}
				
				// isChild and startefxSpawned are changed only around Instantiate so the clone
				// copies them and spawns the reflect effect in its own Start; this beam then gets
				// its own values back.
				if(Target.name.Contains("Beam_Target") && !Child)
				{
					if(DeathBeam){
						Grid.SFX.PlaySFX("DarkBeam_Reflect2",m_soundTag,true);
					}
					else
					{
						Grid.SFX.PlaySFX("LightBeam_reflect",m_soundTag,true);
					}
					isChild=true;
					startefxSpawned=false;
					ChildObj = Instantiate(gameObject, Rayhit.point, Quaternion.LookRotation(transform.TransformDirection(BeamDirection))) as GameObject;	
					Entity_Beam scriptChild=ChildObj.GetComponent<Entity_Beam>();
					isChild=false;
					startefxSpawned=true;
					ChildObj.transform.parent=transform;		
					Child=true;
					// Reflects this beam's world direction about the target's surface normal.
					scriptChild.BeamDirection = Vector3.Reflect(transform.TransformDirection(BeamDirection),Rayhit.normal);
					// Resets the values the clone's Awake has already rescaled and gives the clone
					// the shorter TargetChargingTimer delay.
					scriptChild.BeamGrow=10*levelScale;
					scriptChild.BeamGrowIncrement=BeamGrowIncrement;
					scriptChild.DeathBeam=DeathBeam;
					scriptChild.Activated=false;
					
					scriptChild.ChargingTimer= TargetChargingTimer;
					
					// The clone was copied with this beam's child objects, including its start
					// effect, which is removed so only the clone's own reflect effect remains.
					Destroy(scriptChild.startEFX);
					if(endEFX!=null)
					{
						efxSpawned=false;
						Destroy(endEFX);
					}
					
				}else if(!Target.name.Contains("Beam_Target") && Child){
					Destroy(ChildObj.GetComponent<Entity_Beam>().endEFX);
					Destroy(ChildObj.GetComponent<Entity_Beam>().startEFX);
					Destroy(ChildObj);
					
					Child =false;
				}
				// Keeps the child at the hit point while this beam's parent is a moving platform.
				if(Target.name.Contains("Beam_Target") && Child && transform.parent.tag=="MovablePlatforms")
				{
					ChildObj.transform.position=Rayhit.point;
				}
				
				// Clears the end effect the clone carried over and lets it spawn its own.
				if(endEFX!=null && Target.name.Contains("Beam_Target"))
				{
					Destroy(ChildObj.GetComponent<Entity_Beam>().endEFX);
					ChildObj.GetComponent<Entity_Beam>().efxSpawned=false;
				}
				// The switch is notified on every frame the beam touches it.
				if(Target.name.Contains("Beam_Switch"))
				{
					Target.GetComponent<Target_BeamSwitch>().Contact();
				}
				
				if(endEFX!= null)
				{
				 // Spark lifetime follows beam length, distance/(25*levelScale) capped at 0.5: 10
				 // units at scale 1 gives 0.4, and 20 units is capped.
				 endEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy=Rayhit.distance/(25*levelScale);
					if(endEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy >.5f)
					{
						endEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy=.5f;
					}
					
				 endEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy=Rayhit.distance/(25*levelScale);
					if(endEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy >.5f)
					{
						endEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy=.5f;
					}				
					if(Rayhit.collider != null)
					{
						// Follows the hit point in x and y but keeps the effect's own z offset.
						endEFX.transform.position=new Vector3(Rayhit.point.x,Rayhit.point.y,endEFX.transform.position.z);
					}
					else
					{
						endEFX.transform.position=Rayhit.point;
					}
				}
				
				if(startEFX != null)
				{
				 // Start sparks use distance/(75*levelScale) capped at 1, e.g. 60 units at scale 1
				 // gives 0.8.
				 startEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy=Rayhit.distance/(75*levelScale);
					if(startEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy >1)
					{
						startEFX.transform.Find("Sparks W").GetComponent<ParticleEmitter>().maxEnergy=1;
					}
					
				 startEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy=Rayhit.distance/(75*levelScale);
					if(startEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy >1)
					{
						startEFX.transform.Find("Sparks B").GetComponent<ParticleEmitter>().maxEnergy=1;
					}						
					// Keeps the start effect on the emitter in x and y.
					startEFX.transform.position=new Vector3(transform.position.x,transform.position.y,startEFX.transform.position.z);
				}
				
		}	
	}
}
}
