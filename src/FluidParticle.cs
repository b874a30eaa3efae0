using UnityEngine;

/// <summary>
/// One particle of the SPH fluid: its state, the settings its emitter gives it, and the solver that
/// moves it. Its object in the scene is a FluidParticleUnity.
/// </summary>
public class FluidParticle {
	public Vector2 m_position;
	public Vector2 m_positionOld;
	public Vector2 m_velocity;
	public Vector2 m_force;		// Accumulated by the game, cleared each simulation step.
	public Vector2 m_gravity;	// Already times the mass.
	public Vector2 m_collisionForce;
	public float m_mass = 1f;
	public float m_density;
	public float m_pressure;
	public float m_gasConstant;
	public float m_densityOffset;
	public float m_viscosity;
	public float m_margin;
	public float m_bounciness;
	public float m_friction;
	public float m_penetrationLength;
	public float m_life = 1f;
	public float m_size;
	public string m_name;
	public Particle m_legacyParticle;
	public Solver m_solver = new Verlet();

	private FluidParticleEmitter m_emitter;
	private GameObject m_gameObject;
	private PointVolume m_boundingVolume = new PointVolume();
	private int m_neighborCount;

	public FluidParticle(FluidParticleEmitter emitter) {
		m_emitter = emitter;
	}

	public FluidParticleEmitter Emitter {
		get { return m_emitter; }
	}

	public GameObject GameObject {
		get { return m_gameObject; }
		set { m_gameObject = value; }
	}

	public int NeighborCount {
		get { return m_neighborCount; }
		set { m_neighborCount = value; }
	}

	public float Damping {
		get { return m_solver.Damping; }
		set { m_solver.Damping = value; }
	}

	// A circle of radius m_margin around the particle.
	public BoundingVolume BoundingVolume {
		get {
			m_boundingVolume.Position = m_position;
			m_boundingVolume.Margin = m_margin;
			return m_boundingVolume;
		}
	}
}
