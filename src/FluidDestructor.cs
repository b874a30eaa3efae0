/// <summary>
/// Removes fluid particles that touch this object, both through the fluid manager's own collision
/// reports and through physics collisions with particle objects. Start registers the callback and
/// this collider with the manager, which must exist at that point or nothing is registered.
/// </summary>
public class FluidDestructor : UnityEngine.MonoBehaviour {
    public FluidManager m_fluidManager; /**< reference to the fluid manager. */

    private void Start() {
        // Unity reports trigger contacts only when a Rigidbody is involved; kinematic keeps
        // physics from moving the object.
        if (collider && collider.isTrigger) {
            gameObject.AddComponent<UnityEngine.Rigidbody>();
            rigidbody.isKinematic = true;
        }

        m_fluidManager = FluidManager.GetInstance();

        if (m_fluidManager) {
            m_fluidManager.AddFluidCollisionDelegate(new CollisionResolver.FluidCollisionDelegate(OnFluidCollision));
            m_fluidManager.AddCollider(collider, !collider.isTrigger, false);
        }
    }

    // Update is called once per frame
    private void Update() {
        if (rigidbody) {
            // So that the collider would update along with the rigidbody
            transform.position = transform.position;
        }
    }

    /**
     * Function to handle fluid collision.
     * \param particle A given fluid particle.
     * \param bv The boundin volume.
     * \param inside True if the particle is inside.
     */
    private void OnFluidCollision(FluidParticle particle, BoundingVolume bv, bool inside) {
        // Reports about other objects' volumes, or with the particle outside, are ignored.
        if (!inside || bv.gameObject != gameObject) {
            return;
        }

        m_fluidManager.DestroyFluidParticle(particle);
    }

    public void OnCollisionEnter(UnityEngine.Collision collision) {
        RemoveFluidParticle(collision.transform.gameObject);
    }

    /**
     * Remove a fluid particle from the scene and the manager.
     * \param go The associtaed game object.
     */
    private void RemoveFluidParticle(UnityEngine.GameObject go) {
        // Objects without FluidParticleUnity are left alone.
        FluidParticleUnity fpu = go.GetComponent<FluidParticleUnity>();
        if (fpu) {
            m_fluidManager.DestroyFluidParticle(fpu, false);
        }
    }
}
