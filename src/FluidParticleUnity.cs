/*
 * Shows one simulated fluid particle as a quad that follows the particle's position. The life
 * value drains while the particle has fewer neighbours than MinNeiborCount and refills otherwise.
 * The normalized life, between 0 and 1, shrinks the drawn scale, the collision margin and the
 * simulated size. The wrapper returns itself to FluidManager's pool when its life runs out or when
 * it sinks too deep into a collider. Each instance also gets a random detail-texture offset and
 * scale so that particles look different.
 */
using UnityEngine;

/// <summary>
/// Wrapper class of FluidParticle
/// </summary>

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class FluidParticleUnity : MonoBehaviour {

	private float randomOffsetX;
	private float randomOffsetY;
	private float randomScale;

	private float m_width;
	private float m_height;
	private float m_velocityDistortion;
	private float m_lifeTime = 5f; // m_life initaial value
	private int m_minNeiborCount;

	private FluidManager m_fluidManager;
	private float m_life;
	private float m_originalMargin;

	private FluidEmitter m_fluidEmitter;
	private FluidParticle m_fluidParticle;

	private FluidManager.RenderType m_renderType;

	public float Width { 
		get { return m_width; }
		set { m_width = value; }
	}

	public float Height {
		get { return m_height; }
		set { m_height = value; }
	}

	/// <summary>
	/// Dynamic render configuraition 
	/// </summary>
	public float VelocityDistortion {
		get { return m_velocityDistortion; }
		set { m_velocityDistortion = value; }
	}


	public float LifeTime {
		get { return m_lifeTime; }
		set { m_lifeTime = value; }
	}

	public int MinNeiborCount {
		get { return m_minNeiborCount; }
		set { m_minNeiborCount = value; }
	}

	public float Life {
		// Normalized life. With m_lifeTime 5 and m_life 2.5 it returns 0.5; it is NaN if
		// m_lifeTime is 0.
		get { return m_life/m_lifeTime ; }  
	}

	public FluidEmitter FluidEmitter {
		get { return m_fluidEmitter; }
	}

	public FluidParticle FluidParticle {
		get { return m_fluidParticle; }
		set { 
			// Links the particle back to this GameObject; FluidManager uses that link to find the
			// wrapper from a bare particle.
			value.GameObject = gameObject;
			m_fluidParticle = value;
		}
	}

	public FluidManager.RenderType RenderType {
		get { return m_renderType; }
		set { 
			if (value == FluidManager.RenderType.ParticleRenderer) {
				renderer.enabled = false;
			} else {
				renderer.enabled = true;
			}
			
			m_renderType = value;
		}
	}

		// Use this for initialization
	void Awake () {
		m_fluidManager = FluidManager.GetInstance();

		randomOffsetX = Random.Range(0.375f, 0.425f);
		randomOffsetY = Random.Range(0.01f, 0.3f);
		randomScale = Random.Range(0.2f, 0.3f);
		
		// Reading renderer.material gives this object its own material copy, so the random detail
		// settings do not leak to other particles.
		renderer.material.SetTextureScale("_Detail", new Vector2(randomScale, randomScale));
		renderer.material.SetTextureOffset("_Detail", new Vector2(randomOffsetX, randomOffsetY));
	}

	void Start () {
		if (!m_fluidManager) {
			Debug.LogError("FluidParticleUnity can't need a FluidEmitter");
		}

		if (m_fluidParticle != null) {
			m_fluidEmitter = m_fluidManager.GetEmitterFromFluidParticle(FluidParticle);
			m_originalMargin = m_fluidEmitter.m_particleMargin;
		}

		// SetSize skips the size it already holds: build the one set through Width and Height
		float width = m_width, height = m_height;
		m_width = m_height = float.NaN;
		SetSize (width, height);
		Reset ();
	}


	public void Reset() {
		m_life = LifeTime;
	}
    
	void Update () {

		if (m_fluidParticle != null) {
			Vector3 pos = m_fluidParticle.m_position;
			pos.z = transform.position.z;
			transform.position = pos;

			Vector2 v = m_fluidParticle.m_velocity;
	
			float l = Life;

			if (FluidManager.RenderType.Normal == m_fluidManager.m_renderType) {
				// Dynamic render configuration
				Vector3 targetScale = Vector3.one;
				// Speed along one axis stretches that axis and squeezes the other. With
				// VelocityDistortion 0.1 and velocity (4, 0), the scale is x = 1.4 and y = 0.6
				// before clamping to [0.5, 1.5].
				targetScale.x += Mathf.Abs (v.x) * VelocityDistortion - (Mathf.Abs (v.y)) 
					* VelocityDistortion;
				targetScale.y += Mathf.Abs (v.y) * VelocityDistortion - (Mathf.Abs (v.x)) 
					* VelocityDistortion;
				targetScale.z = 1f;
				
				targetScale.x = Mathf.Clamp (targetScale.x, 0.5f, 1.5f);
				targetScale.y = Mathf.Clamp (targetScale.y, 0.5f, 1.5f);

				transform.localScale = targetScale * l;
			}

			FluidParticle.m_margin = m_originalMargin * l;
			FluidParticle.m_size = m_width * l;

			m_fluidParticle.m_legacyParticle.position = pos;

			// An isolated particle with a 5 second lifetime loses one second per second and is
			// pooled once its life reaches 0. A particle with enough neighbours regains life up to
			// the full value.
			if (FluidParticle.NeighborCount < m_minNeiborCount) {
				m_life -= Time.deltaTime;
			} else if (m_life < m_lifeTime) {
				m_life += Time.deltaTime;
			}
			
			m_life = Mathf.Clamp (m_life, 0, m_lifeTime);

			// With a margin of 0.2, the particle is removed once its penetration exceeds 0.3.
			// Because the margin shrinks with life, a fading particle is removed at a shallower
			// depth.
			if ( m_life <= 0f || FluidParticle.m_penetrationLength >  FluidParticle.m_margin * 1.5f) {
				m_fluidManager.DestroyFluidParticle(this, false);
			}
		}
	}

	/// <summary>
	/// Returns early when the size is unchanged, so repeated calls do not rebuild the mesh. It
	/// builds a centered width × height quad from two triangles and fits a thin trigger box to it.
	/// In particle-renderer mode only the size is stored.
	/// </summary>
	public void SetSize(float width, float height) {
		if (m_width == width && m_height == height) {
			return;
		}

		m_width = width;
		m_height = height;

		if (m_renderType != FluidManager.RenderType.Normal) {
			// skip processes because no need it
			return;
		}

		if (!renderer) {
			gameObject.AddComponent<MeshRenderer>();
			gameObject.AddComponent<MeshFilter>();
		}

		Mesh m = GetComponent<MeshFilter>().sharedMesh;

		if (!m) {
			m = new Mesh();
			GetComponent<MeshFilter>().mesh = m;
		}

		m.vertices = new Vector3[] {
			new Vector3(width / 2f, -height / 2f, 0.01f), 
			new Vector3(-width / 2f, -height / 2f, 0.01f), 
			new Vector3(-width / 2f, height / 2f, 0.01f), 
			new Vector3(width / 2f, height / 2f, 0.01f)
		};
		
		m.uv = new Vector2[] {
			new Vector2(1, 0), 
			new Vector2(0, 0), 
			new Vector2(0, 1), 
			new Vector2(1, 1)
		};

		m.triangles = new int[]{0,1,2,0,2,3};
		m.RecalculateNormals();
		
		if (!collider) {
			gameObject.AddComponent<BoxCollider>();
			collider.isTrigger = true;
		}

		((BoxCollider)collider).size = new Vector3( m_width , m_height, 0.1f);
	}

	public void ResetPositon() {
		// Setting both the old and current positions to the transform puts the particle at rest at
		// its on-screen location.
		FluidParticle.m_positionOld = transform.position;
		FluidParticle.m_position = transform.position;
	}
    
	public void OnDrawGizmos() {

		if (m_fluidParticle != null) {
			Vector2 v = m_fluidParticle.m_velocity;
			
			Debug.DrawLine(transform.position, transform.position + (Vector3)v * 0.1f, Color.grey); 
		
			Vector3 pLT = new Vector3(-m_fluidParticle.m_margin, m_fluidParticle.m_margin, transform.position.z) + (Vector3)m_fluidParticle.m_position;
			Vector3 pRT = new Vector3( m_fluidParticle.m_margin, m_fluidParticle.m_margin, transform.position.z) + (Vector3)m_fluidParticle.m_position;
			Vector3 pLB = new Vector3(-m_fluidParticle.m_margin,-m_fluidParticle.m_margin, transform.position.z) + (Vector3)m_fluidParticle.m_position;
			Vector3 pRB = new Vector3( m_fluidParticle.m_margin,-m_fluidParticle.m_margin, transform.position.z) + (Vector3)m_fluidParticle.m_position;
			
			Debug.DrawLine(pLT, pRT, Color.blue);        
			Debug.DrawLine(pRT, pRB, Color.blue);        
			Debug.DrawLine(pRB, pLB, Color.blue);        
			Debug.DrawLine(pLB, pLT, Color.blue);        
		}
		
	}
}
