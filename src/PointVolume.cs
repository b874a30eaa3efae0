using UnityEngine;

/// <summary>
/// A circle of radius Margin around Position.
/// </summary>
public class PointVolume : BoundingVolume {
	public override float Distance(Vector2 point, out Vector2 normal) {
		Vector2 d = point - Position;
		float l = d.magnitude;
		normal = l > 0f ? d / l : new Vector2(0f, 1f);
		return l - Margin;
	}
}
