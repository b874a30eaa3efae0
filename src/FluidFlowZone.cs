/// <summary>
/// Pushes fluid particles that are inside a box trigger, with forces chosen by how far the zone is
/// rotated about z. The fluid manager's collision reports fill and empty a list of particles
/// inside, and its destroy callback drops destroyed particles from that list. Each frame every
/// ForceSide whose side is Side_All or matches the current rotation adds its rotated force, scaled
/// by deltaTime, to every listed particle. If no entry matches, the zone is inactive and collision
/// reports are ignored until one matches again.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.BoxCollider))]
public class FluidFlowZone : UnityEngine.MonoBehaviour {
    /**< Side of a flow zone. */
    public enum TileSide : int {
        Side_All,
        Side_1,
        Side_2,
        Side_3,
        Side_4
    };

    /***
     * Force per side.
     */
    [System.Serializable]
    public class ForceSide {
        public TileSide m_side; /**< Side to which the force is applied. */
        public float m_forceMagnitude; /**< Magnitude of the force. */
        public UnityEngine.Vector2 m_forceDirection = UnityEngine.Vector2.one; /**< Direction of the force. */
        public UnityEngine.Color m_color = UnityEngine.Color.yellow; /**< Color of the flow zone to allow easy visual on/off feedback. */
    }

    public ForceSide[] m_forceSideList; /**< Force list. */

    private bool m_isActive;/**< Is the flow zone active ? */
    private FluidManager m_fluidManager; /**< reference to the fluid manager. */
    private System.Collections.Generic.List<FluidParticleUnity> m_fluidInsideList = new System.Collections.Generic.List<FluidParticleUnity>();  /**< List fluid particles inside the flow zone. */

    private void Start() {
        // Set before registering, so the second AddCollider argument is always false.
        collider.isTrigger = true;

        m_fluidManager = FluidManager.GetInstance();

        if (m_fluidManager) {
            m_fluidManager.AddDestroyParticleDelegate(new FluidManager.ParticleDelegate(RemoveFluidParticleFromTile));
            m_fluidManager.AddFluidCollisionDelegate(new CollisionResolver.FluidCollisionDelegate(OnFluidCollision));
            m_fluidManager.AddCollider(collider, !collider.isTrigger, false);
        }
    }

    private void OnDestroy() {
        // The manager skips the volume of a destroyed collider; its callbacks must go too.
        if (m_fluidManager) {
            m_fluidManager.m_destroyParticleDelegateList.Remove(new FluidManager.ParticleDelegate(RemoveFluidParticleFromTile));
            m_fluidManager.RemoveFluidCollisionDelegate(new CollisionResolver.FluidCollisionDelegate(OnFluidCollision));
        }
    }

    // Update is called once per frame
    private void Update() {
        transform.position = transform.position; // So that the collider would update along with the rigidbody

        bool isActive = false;

        foreach (ForceSide fs in m_forceSideList) {
            if (fs.m_side == TileSide.Side_All || fs.m_side == GetSide()) {
                isActive = true;
                // Example: direction (1,1), magnitude 2 and rotation 90 degrees give (-1,1)
                // normalized times 2, about (-1.41, 1.41); at deltaTime 0.02 each particle gains
                // about (-0.028, 0.028).
                UnityEngine.Vector2 force = ((UnityEngine.Vector2)(transform.rotation * fs.m_forceDirection).normalized) * fs.m_forceMagnitude;

                foreach (FluidParticleUnity fpu in m_fluidInsideList) {
                    fpu.FluidParticle.m_force += force * UnityEngine.Time.deltaTime;
                }
            }
        }

        m_isActive = isActive;
    }

    /**
     * Remove the fluid particle from the flow zone and notify it.
     * \param fpu Game object of the fluid particle.
     */
    public void RemoveFluidParticleFromTile(FluidParticleUnity fpu) {
        // Registered as the manager's destroy callback; Remove does nothing if the particle is not
        // listed.
        m_fluidInsideList.Remove(fpu);
    }

    /**
     * Function called upon fluid collision.
     * \param particle The fluid particle that collided.
     * \param bv The bounding volume.
     * \param inside True if the collision appeared inside the bounding volume.
     */
    private void OnFluidCollision(FluidParticle particle, BoundingVolume bv, bool inside) {
        if (!m_isActive || bv.gameObject != gameObject || !particle.GameObject) {
            return;
        }

        FluidParticleUnity fpu = particle.GameObject.GetComponent<FluidParticleUnity>();

        if (fpu) {
            if (!inside) {
                m_fluidInsideList.Remove(fpu);
                return;
            }

            // The Contains check keeps each particle listed once, so it receives each force once
            // per frame.
            if (!m_fluidInsideList.Contains(fpu)) {
                m_fluidInsideList.Add(fpu);
            }
        }
    }

    /**
     * Get the side of the flow zone.
     */
    private TileSide GetSide() {
        TileSide side = TileSide.Side_1;
        float rotation = transform.eulerAngles.z;

        for (; rotation < 0.0f; rotation += 360.0f) {
        }

        // Any angle outside the windows below, such as 45 or 355, keeps the Side_1 default.
        if ((rotation > -10 && rotation < 10) || (rotation < 350 && rotation > 370)) {
            side = TileSide.Side_1;
        }

        if (rotation > 80 && rotation < 100) {
            side = TileSide.Side_4;
        }

        if (rotation > 170 && rotation < 190) {
            side = TileSide.Side_3;
        }

        if (rotation > 260 && rotation < 280) {
            side = TileSide.Side_2;
        }

        return side;
    }

    /**
     * Draw the gizmo for the flow zone.
     */
    private void OnDrawGizmos() {
        UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
        UnityEngine.Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);

        UnityEngine.Vector3 offset = new UnityEngine.Vector3(0.1f, 0.1f, 0.0f);

        if (m_forceSideList != null) {
            foreach (ForceSide fs in m_forceSideList) {
                UnityEngine.Gizmos.color = fs.m_color;

                if (fs.m_forceDirection.magnitude != 0.0f && fs.m_forceMagnitude != 0.0f) {
                    DrawArrow.ForGizmo(transform.position + offset, transform.rotation * new UnityEngine.Vector2(fs.m_forceDirection.x, fs.m_forceDirection.y), 1.0f, 0.1f);
                }

                // The offset doubles per entry, (0.1,0.1), (0.2,0.2), (0.4,0.4), so arrows for
                // different sides are drawn apart.
                offset += offset;
            }
        }
    }
}
