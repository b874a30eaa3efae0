using UnityEngine;

public class Player_FluidDestructor : MonoBehaviour
{
    public Player_Movement.KillTypes KillType;

    FluidManager m_fluidManager;
    public float m_minFluidLife = 0.5f; // Set lower to kill with smaller fluid particles, higher to be more tolerant

    // Use this for initialization
    void Start ()
    {
		m_fluidManager = FluidManager.GetInstance();
        m_fluidManager.AddFluidCollisionDelegate(OnFluidCollision);
    }

    // Update is called once per frame
    void Update ()
    {
    }

    void OnFluidCollision(FluidParticle particle, BoundingVolume bv, bool inside)
    {
        if (!inside || particle.GameObject == null || bv.gameObject != gameObject)
            return;

        FluidParticleUnity fpu = particle.GameObject.GetComponent<FluidParticleUnity>();
        if (fpu && fpu.Life > m_minFluidLife)
        {
            // The bounding volume belongs to us, and it's the fluid particle for this object.
            Kill();
        }
    }

    public void OnTriggerEnter (Collider other)
    {
        FluidParticleUnity fpu = other.GetComponent<FluidParticleUnity>();
        if (fpu && fpu.Life > m_minFluidLife)
        {
            Kill();
        }
    }

    void Kill ()
    {
		// Die!
        Player_Movement pMovement = GetComponent<Player_Movement>();
        if (pMovement.estadoPlayer == Player_Movement.PlayerState.Death)
        {
            // We're already dead.
            return;
        }

		// Pick a random sound.
		string[] sfx = {"LavaHit1", "LavaHit2", "LavaHit3", "LavaHit4", "LavaHit5"};
		Grid.SFX.PlaySFXRandom(sfx);

        if (pMovement.estadoPlayer == Player_Movement.PlayerState.Ladder)
        {
            pMovement.rigidbody.useGravity = true;
        }
        
        pMovement.Killtype = KillType;
        pMovement.estadoPlayer = Player_Movement.PlayerState.Death;
    }
}
