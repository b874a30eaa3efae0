using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the fluid out of the colliders registered with the manager and tells every listener which
/// particles are near each of them, inside (touching) or not.
/// </summary>
public class CollisionResolver {
	public delegate void FluidCollisionDelegate(FluidParticle particle, BoundingVolume bv, bool inside);

	private Dictionary<Collider, BoundingVolume> m_boundingVolumes = new Dictionary<Collider, BoundingVolume>();
	private List<FluidCollisionDelegate> m_collisionDelegates = new List<FluidCollisionDelegate>();
	private List<BoundingVolume> m_volumes = new List<BoundingVolume>();

	public Dictionary<Collider, BoundingVolume> BoundingVolumes {
		get { return m_boundingVolumes; }
	}

	public void AddCollisionDelegate(FluidCollisionDelegate del) {
		m_collisionDelegates.Add(del);
	}

	public void RemoveCollisionDelegate(FluidCollisionDelegate del) {
		m_collisionDelegates.Remove(del);
	}

	public void Solve(List<FluidParticle> particles) {
		// Each volume follows its collider; those of destroyed objects are skipped.
		m_volumes.Clear();

		foreach (KeyValuePair<Collider, BoundingVolume> pair in m_boundingVolumes) {
			if (!pair.Key || !pair.Value.gameObject) {
				continue;
			}

			pair.Value.Follow(pair.Key.bounds.center, pair.Key.transform.rotation);
			m_volumes.Add(pair.Value);
		}

		// Backwards, as listeners may remove the particle they hear of.
		for (int i = particles.Count - 1; i >= 0; --i) {
			FluidParticle p = particles[i];
			p.m_penetrationLength = 0f;

			for (int v = 0; v < m_volumes.Count && i < particles.Count && particles[i] == p; ++v) {
				BoundingVolume bv = m_volumes[v];
				Vector2 normal;
				float distance = bv.Distance(p.m_position, out normal);

				if (distance >= 2f * p.m_margin) {
					continue;
				}

				bool inside = distance < p.m_margin;

				for (int d = 0; d < m_collisionDelegates.Count && i < particles.Count && particles[i] == p; ++d) {
					m_collisionDelegates[d](p, bv, inside);
				}

				if (inside && bv.Opaque) {
					// Push out, reflect the normal motion and damp the rest, in the velocity and in the last step.
					float penetration = p.m_margin - distance;
					Vector2 step = p.m_position - p.m_positionOld;

					p.m_position += normal * penetration;
					p.m_positionOld = p.m_position - Bounce(p, step, normal);
					p.m_velocity = Bounce(p, p.m_velocity, normal);
					p.m_penetrationLength = Mathf.Max(p.m_penetrationLength, penetration);
				}
			}
		}
	}

	private static Vector2 Bounce(FluidParticle p, Vector2 v, Vector2 normal) {
		float vn = Vector2.Dot(v, normal);
		Vector2 tangent = v - normal * vn;

		return tangent * (1f - p.m_friction) + normal * (vn < 0f ? -vn * p.m_bounciness : vn);
	}
}
