/*
 * Animates float properties on this object's material. Each frame a value moves by deltaTime times
 * its speed plus a random extra up to m_randomSpeed, then bounces or wraps at its limits and is
 * written with SetFloat. Start only logs properties the material lacks.
 */
using UnityEngine;

public class WaterLineController : MonoBehaviour {
	[System.Serializable]
	public class Property {
		public string m_propertyName;
		public float m_speed;
		public float m_randomSpeed;
		public float m_min;
		public float m_max;
		public bool m_bounce;
		private float m_value;
		
		public float Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}
	
	public Property[] m_propertyList;
	
	void Start () {
		if(!renderer || !renderer.material)
		{
			Debug.LogError("Invalid material!");
		}
		else
		{
			foreach(Property property in m_propertyList)
			{
				if (!renderer.material.HasProperty(property.m_propertyName))
				{
					Debug.LogError("Material has no property named " + property.m_propertyName);
				}
			}
		}
	}
	
	void Update () {
		foreach(Property property in m_propertyList)
		{
			// Property is a class, so changes made through the foreach variable persist. Value
			// starts at 0 whatever m_min is.
			property.Value += Time.deltaTime * (property.m_speed + Random.Range(0, property.m_randomSpeed));
			if (property.Value > property.m_max || property.Value < property.m_min)
			{
				if (property.m_bounce)
				{
					property.Value = Mathf.Clamp(property.Value, property.m_min, property.m_max);
					// Bouncing flips the sign of the serialized m_speed itself, so the reversed
					// direction lasts until the next limit.
					property.m_speed = -property.m_speed;				
				}
				else
				{
					if (property.Value > property.m_max)
					{
						// Wrapping carries the excess across; with min 0 and max 1, 1.2 becomes
						// 0.2 and -0.1 becomes 0.9.
						property.Value = property.m_min + (property.Value - property.m_max);
					}
					if (property.Value < property.m_min)
					{
						property.Value = property.m_max  - (property.m_min - property.Value);
					}
				}
			}
			renderer.material.SetFloat(property.m_propertyName, property.Value);
		}
	}
}
