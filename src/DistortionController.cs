/*
 * Every m_updateInterval seconds it writes new random values into this renderer's material, then
 * copies scaled values between float properties. Each enabled randomizer draws a value between
 * m_min and m_max. It stores that value as a float, or as one component of a texture's tiling or
 * offset while keeping the other component. Sync entries run afterwards, so they read values
 * randomized in the same pass.
 */
using UnityEngine;

public class DistortionController : MonoBehaviour
{
	public enum T_PROPERTY
	{
		FLOAT = 0,
		TILE_X,
		TILE_Y,
		OFFSET_X,
		OFFSET_Y,
	}
	
	[System.Serializable]
	public class PropertyRandomizer
	{
		public string m_name;
		public bool m_enabled;
		public string m_propertyName;
		public T_PROPERTY m_type;
		public float m_min;
		public float m_max;
	}
	
	[System.Serializable]
	public class SyncProperty
	{
		public string m_name;
		public bool m_enabled;
		public string m_basePropertyName;
		public string m_targetPropertyName;
		public float m_scaleFactor;
	}
	
	public PropertyRandomizer[] m_RandomizerPropertyList;
	public SyncProperty[] m_syncPropertyList;
	
	public float m_updateInterval;
	float m_elapsedTime;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_elapsedTime += Time.deltaTime;
		if ( m_elapsedTime < m_updateInterval ) return;
		// The timer resets to zero instead of subtracting the interval, so leftover time is
		// dropped; an interval of zero or less runs every frame.
		m_elapsedTime = 0.0f;
			
		foreach (PropertyRandomizer pr in m_RandomizerPropertyList)
		{
			if ( pr.m_enabled )
			{
				float random_value = Random.Range(pr.m_min, pr.m_max);
				
				if ( pr.m_type == T_PROPERTY.TILE_X )
				{
					Vector2 y = renderer.material.GetTextureScale(pr.m_propertyName);
					renderer.material.SetTextureScale(pr.m_propertyName, new Vector2(random_value, y.y));
				}
				else if ( pr.m_type == T_PROPERTY.TILE_Y )
				{
					Vector2 x = renderer.material.GetTextureScale(pr.m_propertyName);
					renderer.material.SetTextureScale(pr.m_propertyName, new Vector2(x.x, random_value));
				}
				else if ( pr.m_type == T_PROPERTY.OFFSET_X )
				{
					Vector2 y = renderer.material.GetTextureOffset(pr.m_propertyName);
					renderer.material.SetTextureOffset(pr.m_propertyName, new Vector2(random_value, y.y));
				}
				else if ( pr.m_type == T_PROPERTY.OFFSET_Y )
				{
					Vector2 x = renderer.material.GetTextureOffset(pr.m_propertyName);
					renderer.material.SetTextureOffset(pr.m_propertyName, new Vector2(x.x, random_value));
				}
				else
				{
					// for the standard float property, we get a random value and assign that to the property
					renderer.material.SetFloat(pr.m_propertyName, random_value);
				}
				
			}
		}	
		
		foreach (SyncProperty sp in m_syncPropertyList)
		{
			if ( sp.m_enabled )
			{
				float base_value = renderer.material.GetFloat(sp.m_basePropertyName);
				// A base of 0.4 with a scale factor of 2 writes 0.8 into the target property.
				base_value *= sp.m_scaleFactor;
				renderer.material.SetFloat(sp.m_targetPropertyName, base_value);	
			}	
		}				
		
	}
}
