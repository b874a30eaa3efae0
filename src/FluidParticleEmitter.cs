using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes about Frequency particles a second inside Position ± Size / 2, thrown along Direction
/// (spread by Distribution) at VelocityMin to VelocityMax, while fewer than MaxParticles of its own
/// are alive; tells its delegates of each new particle.
/// </summary>
public class FluidParticleEmitter {
	public delegate void ParticleEmittedDelegate(FluidParticle particle, FluidParticleEmitter emitter);

	public int m_particleCount;	// Own particles alive.

	private int m_id;
	private float m_emitTime;	// Particles owed, in fractions.
	private ParticleEmittedDelegate m_particleEmitted;

	public FluidParticleEmitter(int id) {
		m_id = id;
	}

	public int Id {
		get { return m_id; }
	}

	public Vector2 Position { get; set; }
	public Vector2 Size { get; set; }
	public Vector2 Direction { get; set; }
	public float Distribution { get; set; }
	public float Frequency { get; set; }
	public float VelocityMin { get; set; }
	public float VelocityMax { get; set; }
	public float ParticleMass { get; set; }
	public int MaxParticles { get; set; }

	public void AddParticleEmittedDelegate(ParticleEmittedDelegate del) {
		m_particleEmitted += del;
	}

	public bool MaxWasReached(float fraction) {
		return m_particleCount >= MaxParticles * fraction;
	}

	public void Emit(List<FluidParticle> particles, float dt) {
		for (m_emitTime += Frequency * dt; m_emitTime >= 1f && m_particleCount < MaxParticles; m_emitTime -= 1f) {
			FluidParticle p = new FluidParticle(this);
			Vector2 dir = Direction;
			dir.Normalize();
			dir += new Vector2(Random.Range(-Distribution, Distribution), Random.Range(-Distribution, Distribution));
			dir.Normalize();

			p.m_mass = ParticleMass;
			p.m_position = Position + new Vector2(Random.Range(-0.5f, 0.5f) * Size.x, Random.Range(-0.5f, 0.5f) * Size.y);
			p.m_velocity = dir * Random.Range(VelocityMin, VelocityMax);
			p.m_positionOld = p.m_position - p.m_velocity * dt;
			particles.Add(p);
			m_particleCount++;

			if (m_particleEmitted != null) {
				m_particleEmitted(p, this);
			}
		}

		// No burst when room is made again.
		if (m_particleCount >= MaxParticles) {
			m_emitTime = 0f;
		}
	}
}
