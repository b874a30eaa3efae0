using UnityEngine;

/// <summary>
/// A shape the fluid collides with, at Position and turned by Axis (its own x and y axes in the
/// world). An Opaque volume keeps the particles out.
/// </summary>
public abstract class BoundingVolume {
	public GameObject gameObject;

	private Vector2 m_position;
	private Vector2[] m_axis = new Vector2[]{new Vector2(1f, 0f), new Vector2(0f, 1f)};
	private float m_margin;
	private bool m_opaque = true;
	private bool m_receiveCollision = true;
	private Vector2[] m_startAxis;		// Axis as given, and the inverse of its object's rotation then.
	private Quaternion m_startRotation;

	public Vector2 Position {
		get { return m_position; }
		set { m_position = value; }
	}

	public Vector2[] Axis {
		get { return m_axis; }
		set { m_axis = value; }
	}

	public float Margin {
		get { return m_margin; }
		set { m_margin = value; }
	}

	public bool Opaque {
		get { return m_opaque; }
		set { m_opaque = value; }
	}

	public bool ReceiveCollision {
		get { return m_receiveCollision; }
		set { m_receiveCollision = value; }
	}

	// Moves with its object and turns Axis as far as the object turned since the first call.
	public void Follow(Vector2 position, Quaternion rotation) {
		if (m_startAxis == null) {
			m_startAxis = (Vector2[]) m_axis.Clone();
			m_startRotation = Quaternion.Inverse(rotation);
		}

		Quaternion turn = rotation * m_startRotation;
		m_position = position;
		m_axis[0] = turn * m_startAxis[0];
		m_axis[1] = turn * m_startAxis[1];
	}

	// Distance from the surface to the point (below zero inside), and the outward normal there.
	public abstract float Distance(Vector2 point, out Vector2 normal);

	// Whether the other volume's circle (its Position and Margin) touches this one.
	public bool Intersects(BoundingVolume other) {
		Vector2 normal;
		return Distance(other.Position, out normal) < other.Margin;
	}
}
