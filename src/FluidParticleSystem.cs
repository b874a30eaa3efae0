using System.Collections.Generic;

/// <summary>
/// The fluid's particles and the emitters that make them; no emitting while not Enabled.
/// </summary>
public class FluidParticleSystem {
	private List<FluidParticleEmitter> m_emitters = new List<FluidParticleEmitter>();
	private List<FluidParticle> m_particles = new List<FluidParticle>();
	private bool m_enabled = true;

	public List<FluidParticleEmitter> Emitters {
		get { return m_emitters; }
	}

	public List<FluidParticle> Particles {
		get { return m_particles; }
	}

	public bool Enabled {
		get { return m_enabled; }
		set { m_enabled = value; }
	}

	public void Update(float dt) {
		if (!m_enabled) {
			return;
		}

		foreach (FluidParticleEmitter e in m_emitters) {
			e.Emit(m_particles, dt);
		}
	}

	public void RemoveParticle(FluidParticle p) {
		if (m_particles.Remove(p)) {
			p.Emitter.m_particleCount--;
		}
	}
}
