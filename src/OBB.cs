/*
 * Gives the signed distance from a point to an oriented box, positive outside and negative inside,
 * with a unit normal pointing outward.
 */
using UnityEngine;

/// <summary>
/// A box of half sizes Extents along Axis.
/// </summary>
public class OBB : BoundingVolume {
	private Vector2 m_extents;

	public Vector2 Extents {
		get { return m_extents; }
		set { m_extents = value; }
	}

	public override float Distance(Vector2 point, out Vector2 normal) {
		Vector2 d = point - Position;
		float x = Vector2.Dot(d, Axis[0]);
		float y = Vector2.Dot(d, Axis[1]);
		// Overshoot past each half size, kept signed: with extents (1,1) and local point (3,0)
		// this gives (2,0), so the distance is 2 along Axis[0].
		float ox = Mathf.Max(Mathf.Abs(x) - m_extents.x, 0f) * Mathf.Sign(x);
		float oy = Mathf.Max(Mathf.Abs(y) - m_extents.y, 0f) * Mathf.Sign(y);

		if (ox != 0f || oy != 0f) {
			float l = new Vector2(ox, oy).magnitude;
			normal = (Axis[0] * ox + Axis[1] * oy) / l;
			return l;
		}

		// Inside: out through the nearest side.
		float dx = m_extents.x - Mathf.Abs(x);
		float dy = m_extents.y - Mathf.Abs(y);

		if (dx < dy) {
			normal = Axis[0] * Mathf.Sign(x);
			return -dx;
		}

		normal = Axis[1] * Mathf.Sign(y);
		return -dy;
	}
}
