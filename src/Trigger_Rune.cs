/*
 * Watches two rune objects, found as RuneR_ and RuneL_ plus RuneNumber, and their parent tiles.
 * When both tiles rest on their enabler sides and neither is rotating, the runes are lit and the
 * feather is set to Idle. On any other pair of sides the runes are dimmed and the feather is set
 * to Invisible. When the feather enters Travel or is gone, both runes break and are destroyed.
 */
using UnityEngine;

public class Trigger_Rune : MonoBehaviour 
{
	public int RuneNumber = 1;
	
	public int LeftEnabler;
	public int RightEnabler;
	
	public bool runeEnabled;
	public bool runeOnce;
	
	private GameObject LeftTile;
	private GameObject RightTile;
	private GameObject LeftRune;
	private GameObject RightRune;
	
	public GameObject featherToDisable;
	
	private bool LevelProper;
	
	private string m_soundTag;
	
	public Color enabledColor = new Color(0.75f,1,0.75f,1);
	public Color disabledColor = new Color(0.7f,0.7f,0.7f,1);
	
	
	void Start () 
	{
		if(GameObject.Find("LevelProper"))
		{
			//In level proper
			LevelProper = true;
		}
		
		m_soundTag = transform.ToString();
		// Both rune objects must exist when Start runs, or reading their parents throws.
		RightRune = GameObject.Find("RuneR_" + RuneNumber);
		LeftRune = GameObject.Find("RuneL_" + RuneNumber);
		LeftTile = LeftRune.transform.parent.gameObject;
		RightTile = RightRune.transform.parent.gameObject;
	}
	
	
	void Update () 
	{
		if(LeftTile.GetComponent<Mouse_RotationBase>().TileSide == LeftEnabler && RightTile.GetComponent<Mouse_RotationBase>().TileSide == RightEnabler)
		{
			if(!LeftTile.GetComponent<Mouse_RotationBase>().TileIsRotating && !RightTile.GetComponent<Mouse_RotationBase>().TileIsRotating)
			{
				//Left and Right Tiles are in the activator positions...
				if(!runeEnabled && featherToDisable != null)
				{
					// The rune activates only once the feather is out of Travel; runeEnabled then
					// keeps the sound and effect from repeating until the tiles leave the enabler
					// sides.
					if(featherToDisable.GetComponent<Feather>().estadoActual != Feather.Estado.Travel)
					{
						//Activate once the rune is out of travel
						runeEnabled = true;
						AudioSource soundSFX = audio;
						if(soundSFX == null) soundSFX = gameObject.AddComponent<AudioSource>();
						// The pitch lies between 0.7 and 1.2 and is rounded to one decimal, so a
						// draw of 0.87 plays at 0.9.
						float randomPitch = (float)System.Math.Round(Random.Range(0.70f,1.20f),1);
						soundSFX.pitch = randomPitch;
						Grid.SFX.PlaySFX("Rune_Activate",m_soundTag,false,soundSFX,1.0f);
						
						// Levels that contain a LevelProper object use the ScaleDown variant of
						// each effect.
						if(LevelProper)
						{
							Instantiate(Resources.Load("EFX/ScaleDown/FeatherRune"),featherToDisable.transform.position,Quaternion.identity);
						}
						else 
						{
							Instantiate(Resources.Load("EFX/FeatherRune"),featherToDisable.transform.position,Quaternion.identity);
						}
					}
				}
				
				//Change to the enabled rune color when being activated
				if((featherToDisable != null) && (RightRune != null) && (LeftRune != null))
				{
					RightRune.renderer.material.color = enabledColor;
					LeftRune.renderer.material.color = enabledColor;
					
					// The enabled look shifts _baseText by 0.5 in u; the disabled branch sets it
					// back to 0.
					RightRune.renderer.material.SetTextureOffset("_baseText",new Vector2(0.5f,0));
					LeftRune.renderer.material.SetTextureOffset("_baseText",new Vector2(0.5f,0));
				}
				
				if(featherToDisable != null && featherToDisable.GetComponent<Feather>().estadoActual != Feather.Estado.Travel)
				{
					featherToDisable.GetComponent<Feather>().estadoActual = Feather.Estado.Idle;
				}
			}
		}
		else
		{
			
			//DISABLING THE RUNE
			
			if((RightRune != null) && (LeftRune != null))
			{
				RightRune.renderer.material.color = disabledColor;
				LeftRune.renderer.material.color = disabledColor;
				
				RightRune.renderer.material.SetTextureOffset("_baseText",new Vector2(0f,0));
				LeftRune.renderer.material.SetTextureOffset("_baseText",new Vector2(0f,0));
			}
			
			runeEnabled = false;
			
			if(featherToDisable != null && featherToDisable.GetComponent<Feather>().estadoActual != Feather.Estado.Travel)
			{
				featherToDisable.GetComponent<Feather>().estadoActual = Feather.Estado.Invisible;
				runeEnabled = false;
			}
		}
		
		//BREAKING THE RUNE. FEATHER IS ON TRAVEL
		
		if(featherToDisable != null && featherToDisable.GetComponent<Feather>().estadoActual == Feather.Estado.Travel && RightRune != null && LeftRune != null)
		{
			Grid.SFX.PlaySFX("Rune_Break",m_soundTag,false,null,1);
			
			if(LevelProper)
			{
				Instantiate(Resources.Load("EFX/ScaleDown/Rune_Break"),new Vector3(RightRune.transform.position.x,RightRune.transform.position.y,RightRune.transform.position.z-10),Quaternion.identity);
			}
			else
			{
				Instantiate(Resources.Load("EFX/Rune_Break"),new Vector3(RightRune.transform.position.x,RightRune.transform.position.y,RightRune.transform.position.z-10),Quaternion.identity);
			}
			Destroy(RightRune);
			Destroy(LeftRune);
		}
		
			//If we pick the feather, but the runes are still here, destroy them
			if(featherToDisable == null && RightRune != null && LeftRune != null)
			{
				if(LevelProper)
				{
					Instantiate(Resources.Load("EFX/ScaleDown/Rune_Break"),new Vector3(RightRune.transform.position.x,RightRune.transform.position.y,RightRune.transform.position.z-10),Quaternion.identity);
				}
				else
				{
					Instantiate(Resources.Load("EFX/Rune_Break"),new Vector3(RightRune.transform.position.x,RightRune.transform.position.y,RightRune.transform.position.z-10),Quaternion.identity);
				}
				
				Grid.SFX.PlaySFX("Rune_Break", m_soundTag, false, null, 1);
				
				Destroy(RightRune);
				Destroy(LeftRune);
			}
	}
}
