// Stand-in for the engine's legacy particles and particle system (not the real engine): plain state, nothing is simulated but a system's time.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float size;
		public float energy;
		public float startEnergy;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize;
		public float maxSize;
		public float maxEnergy;
		public float minEmission;
		public float maxEmission;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
		public Particle[] particles = new Particle[0];
		public int m_emitted;
		public void Emit() { m_emitted++; }
		public void Emit(int count) { m_emitted += count; }
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
		public Vector3 rndForce;
	}

	public class ParticleRenderer : Renderer { }

	// plays on awake; the host advances its time while it plays
	public class ParticleSystem : Component
	{
		public float startSpeed;
		public float startSize;
		public float time;
		public bool m_playing = true;
		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Clear(bool withChildren) { }
	}
}
