/// <summary>
/// Holds the settings of one fluid source: emission area, rate, particle mass and motion, SPH
/// constants, collision response and the particle prefab. It registers itself with the fluid
/// manager in Awake, which runs before any Start, so the emitter is known before scene scripts
/// start. The class has no per-frame logic; besides registering it only draws its editor gizmo.
/// </summary>
public class FluidEmitter : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Full width and height of the emission rectangle centred on the transform; at zero the gizmo
    /// outline collapses to a point.
    /// </summary>
    public UnityEngine.Vector2 m_size = UnityEngine.Vector2.zero; /**< Size of the fluid emitter. */
    public int m_frequency = 20; /**< Frequency of emition. */
    public float m_maxParticleDistance = 10.0f; /**< Max distance at which a particle will be relevant to SPH computation. */
    public float m_particleMass = 7.5f; /**< Mass of the fluid particle. */
    public float m_particleDamping = 0.001f; /**< Damping of the fluid particle movement in throw of time. */
    /// <summary>
    /// Not normalized here; the default (1,1) points diagonally up and right at 45 degrees.
    /// </summary>
    public UnityEngine.Vector2 m_particleDirection = UnityEngine.Vector2.one; /**< Central direction of the emition. */
    public float m_particleMinVelocity = 3.0f; /**< Min initial velocity of the fluid particle. */
    public float m_particleMaxVelocity = 5.0f; /**< Max initial velocity of the fluid particle. */
    public float m_particleLifetime = 5.0f; /**< Time until the fluid particle will be destroyed. */
    public int m_particleMinNeigborhood = 10; /**< Min neighborhood to be relevant. */
    public float m_densityOffset = 100.0f; /**< Offset added to the density of the particle. */
    public float m_gasConstant = 1.205f; /**< Gas constant used for Pressure gradient. !!To HIGH value will lead to instability!! */
    public float m_viscosity = 0.2f; /** Viscosity of the fluid. */
    public float m_bouciness = 0.2f; /**< Determine the bouncing of the fluid. */
    public float m_friction = 0.01f; /**< friction factor to prevent high bouncing and high velocity. !!To HIGH value will lead to instability!! */
    public float m_particleSize = 0.1f; /**< Size of the fluid particle. */
    public float m_particleMargin = 0.25f; /**< Margin factor. */
    public float m_particleVelocityDistortion = 0.05f; /**< Distortion to add to initial particle velocity. */
    public int m_maxParticles = 100; /**< Maximun number of particle that can be used for this emiter. */
    public UnityEngine.Vector2 m_collisionForce = new UnityEngine.Vector2(3.0f, 3.0f); /**< Collision force. */
    public float m_emitionDistribution = 0.1f; /**< Distrubition of the emition. */
    public bool m_rotationBasedGravity = false; /**< Is the rotation based gravity active ? */
    public UnityEngine.Transform m_targetRotationGravity; /**< Target for rotation gravity. */
    public FluidParticleUnity m_particlePrefab; /**< Prefab to be used as fluid particle. */
    public UnityEngine.Collider[] m_customColliderList; /**< Custom collider to specific colision outside off the emitter size bounds. */

    /**
     * Automatically register the emitter to the manager.
     */
    private void Awake() {
        FluidManager.GetInstance().RegisterFluidEmitter(this);
    }

    /**
     * Draw the gizmo for the emitter.
     */
    private void OnDrawGizmos() {
        // Outline edges are top, bottom, left and right at half m_size from the centre; e.g.
        // m_size (2,1) at the origin gives corners (±1, ±0.5).
        UnityEngine.Gizmos.color = UnityEngine.Color.blue;
        // The icon is looked up by file name in the editor's gizmo icon folder.
        UnityEngine.Gizmos.DrawIcon(transform.position, "water_icon.png", true);
        UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(transform.position.x - m_size.x / 2, transform.position.y + m_size.y / 2, transform.position.z), new UnityEngine.Vector3(transform.position.x + m_size.x / 2, transform.position.y + m_size.y / 2, transform.position.z));
        UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(transform.position.x - m_size.x / 2, transform.position.y - m_size.y / 2, transform.position.z), new UnityEngine.Vector3(transform.position.x + m_size.x / 2, transform.position.y - m_size.y / 2, transform.position.z));
        UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(transform.position.x - m_size.x / 2, transform.position.y + m_size.y / 2, transform.position.z), new UnityEngine.Vector3(transform.position.x - m_size.x / 2, transform.position.y - m_size.y / 2, transform.position.z));
        UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(transform.position.x + m_size.x / 2, transform.position.y + m_size.y / 2, transform.position.z), new UnityEngine.Vector3(transform.position.x + m_size.x / 2, transform.position.y - m_size.y / 2, transform.position.z));
        // The Vector2 converts to a Vector3 with z 0; the arrow is always one unit long, and a
        // zero direction draws none.
        DrawArrow.ForGizmo(transform.position, new UnityEngine.Vector2(m_particleDirection.x, m_particleDirection.y), 1.0f);
    }
}
