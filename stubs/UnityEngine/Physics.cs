// Stand-in for the engine's physics (not the real engine): boxes for raycasts, gravity, bodies stopped by solid colliders, contact messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class PhysicMaterial : Object
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial m_material;
		// an instance of the default material until one is set
		public PhysicMaterial material { get { if (m_material == null) m_material = new PhysicMaterial { name = "Default (Instance)" }; return m_material; } set { m_material = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		// the collider as a box in its own frame
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		// the world bounds of the local box
		public virtual Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					b.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(corner, local.size)));
				}
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
		// a ball's bounds do not change as it turns
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float scale = System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f * scale);
			}
		}
	}

	public class MeshCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		// the velocity at the start of the physics step, before anything stopped the body
		internal Vector3 m_stepVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		/// <summary>
		/// Drag is never applied by Step in this stub, unlike Unity, where it slows the body.
		/// </summary>
		public float drag;
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MoveRotation(Quaternion rot) { rotation = rot; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Acceleration and VelocityChange act like Force here, divided by mass and scaled by
			// the fixed step, unlike Unity, where both ignore mass and VelocityChange also ignores
			// the step; the velocity changes at once rather than at the next physics step.
			velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		public void Sleep() { velocity = Vector3.zero; }
	}

	public struct JointLimits
	{
		public float min;
		public float max;
	}

	public class HingeJoint : Component
	{
		public JointLimits limits;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance, layerMask); }

		// the ray against every enabled collider, a box in its own frame; the nearest hit wins
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = distance;
			bool found = false;
			foreach (GameObject go in Host.Objects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					Vector3 scale = c.transform.lossyScale;
					if (!c.enabled || scale.x == 0f || scale.y == 0f || scale.z == 0f) continue;
					// the ray in the box's frame keeps its parameter: a point at t is t away in the world
					Bounds box = c.LocalBox;
					Vector3 localOrigin = c.transform.InverseTransformPoint(origin) - box.center;
					Vector3 localDir = c.transform.InverseTransformPoint(origin + dir) - box.center - localOrigin;
					Bounds inside = new Bounds(Vector3.zero, box.size + Vector3.one * 2f * Skin);
					if (inside.Contains(localOrigin)) continue;
					float enter;
					Vector3 normal;
					if (Slab(new Bounds(Vector3.zero, box.size), localOrigin, localDir, out enter, out normal) && enter <= best)
					{
						best = enter;
						found = true;
						hit = new RaycastHit { collider = c, distance = enter, point = origin + dir * enter, normal = c.transform.rotation * normal };
					}
				}
			}
			return found;
		}

		static bool Slab(Bounds b, Vector3 origin, Vector3 dir, out float enter, out Vector3 normal)
		{
			enter = 0f;
			float exit = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				if (System.Math.Abs(dir[axis]) < 1e-8f)
				{
					if (origin[axis] < b.min[axis] || origin[axis] > b.max[axis]) return false;
					continue;
				}
				float t1 = (b.min[axis] - origin[axis]) / dir[axis], t2 = (b.max[axis] - origin[axis]) / dir[axis];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > enter)
				{
					enter = t1;
					normal = Vector3.zero;
					normal[axis] = dir[axis] > 0f ? -1f : 1f;
				}
				if (t2 < exit) exit = t2;
				if (enter > exit) return false;
			}
			return true;
		}

		// touching within this distance is a contact; overlapping by more blocks a move
		const float Skin = 1e-4f;
		// the pairs in contact after the last step, and whether each is a trigger pair
		static Dictionary<KeyValuePair<Collider, Collider>, bool> s_contacts = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_contacts.Clear();
		}

		// one fixed step: gravity, moves stopped by solid colliders, then the contact messages
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.Objects())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || !go.activeInHierarchy) continue;
				if (!body.isKinematic && body.useGravity) body.velocity += gravity * dt;
				body.m_stepVelocity = body.velocity;
				if (!body.isKinematic) bodies.Add(body);
			}
			// Each body moves one axis at a time and loses its velocity on any axis that is
			// blocked, with no bounce, friction or rotation, unlike Unity's solver.
			foreach (Rigidbody body in bodies)
				for (int axis = 0; axis < 3; axis++)
				{
					float delta = body.velocity[axis] * dt;
					if (delta != 0f && Move(body, axis, delta, 0) < System.Math.Abs(delta) - Skin)
					{
						Vector3 v = body.velocity;
						v[axis] = 0f;
						body.velocity = v;
					}
				}
			Contacts();
		}

		static bool Usable(Collider c) { return c.enabled && !c.m_destroyed && c.gameObject.activeInHierarchy; }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.Objects())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) list.Add(c);
			return list;
		}

		// moves the body along one axis as far as the first solid collider in its way, pushing a body that is not
		// kinematic along; returns the distance moved
		static float Move(Rigidbody body, int axis, float delta, int depth)
		{
			float sign = delta > 0f ? 1f : -1f, allowed = System.Math.Abs(delta);
			List<KeyValuePair<float, Collider>> ahead = new List<KeyValuePair<float, Collider>>();
			foreach (Collider mine in body.GetComponents<Collider>())
			{
				if (!mine.enabled || mine.isTrigger) continue;
				Bounds b = mine.bounds;
				foreach (Collider other in Colliders())
				{
					if (other.isTrigger || Within(other.transform, body.transform)) continue;
					Bounds o = other.bounds;
					bool across = true;
					for (int i = 0; i < 3; i++) if (i != axis && Depth(b, o, i) <= Skin) across = false;
					float gap = sign > 0f ? o.min[axis] - b.max[axis] : b.min[axis] - o.max[axis];
					// a box already in it stops at once going deeper along the axis it overlaps least
					bool least = true;
					for (int i = 0; i < 3; i++) if (Depth(b, o, i) < Depth(b, o, axis)) least = false;
					if (gap < -Skin && least && sign * (o.center[axis] - b.center[axis]) > 0f) gap = 0f;
					if (across && gap >= -Skin && gap < allowed) ahead.Add(new KeyValuePair<float, Collider>(System.Math.Max(gap, 0f), other));
				}
			}
			ahead.Sort((p, q) => p.Key.CompareTo(q.Key));
			foreach (KeyValuePair<float, Collider> blocker in ahead)
			{
				if (blocker.Key >= allowed) break;
				Rigidbody pushed = blocker.Value.attachedRigidbody;
				if (pushed != null && !pushed.isKinematic && pushed != body && depth < 4)
					allowed = blocker.Key + Move(pushed, axis, sign * (allowed - blocker.Key), depth + 1);
				else
					allowed = blocker.Key;
			}
			Vector3 step = Vector3.zero;
			step[axis] = sign * allowed;
			body.transform.position += step;
			return allowed;
		}

		static float Depth(Bounds a, Bounds b, int axis) { return System.Math.Min(a.max[axis], b.max[axis]) - System.Math.Max(a.min[axis], b.min[axis]); }

		static bool Within(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		// colliders whose bounds touch, one of them with a rigidbody: trigger messages when either is a trigger,
		// collision messages when a body that is not kinematic takes part; Enter, Stay, then Exit once apart
		static void Contacts()
		{
			Dictionary<KeyValuePair<Collider, Collider>, bool> now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
			List<Collider> all = Colliders();
			List<Bounds> bounds = new List<Bounds>();
			foreach (Collider c in all) bounds.Add(c.bounds);
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || a.gameObject == b.gameObject) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					bool touch = true;
					// Touch is judged from world bounds, so turned boxes and spheres report
					// contacts in the corners of their bounding boxes, unlike Unity.
					for (int axis = 0; axis < 3; axis++) if (Depth(bounds[i], bounds[j], axis) < -Skin) touch = false;
					if (touch) now[new KeyValuePair<Collider, Collider>(a, b)] = trigger;
				}
			Dictionary<KeyValuePair<Collider, Collider>, bool> before = s_contacts;
			s_contacts = now;
			foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> pair in now)
				Send(pair.Key.Key, pair.Key.Value, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> pair in before)
				if (!now.ContainsKey(pair.Key) && Usable(pair.Key.Key) && Usable(pair.Key.Value))
					Send(pair.Key.Key, pair.Key.Value, pair.Value, "Exit");
		}

		static void Send(Collider a, Collider b, bool trigger, string stage)
		{
			if (trigger)
			{
				a.gameObject.SendMessage("OnTrigger" + stage, b, SendMessageOptions.DontRequireReceiver);
				if (Usable(a) && Usable(b)) b.gameObject.SendMessage("OnTrigger" + stage, a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Bounds ba = a.bounds, bb = b.bounds;
			Vector3 point = Vector3.zero;
			for (int axis = 0; axis < 3; axis++) point[axis] = (System.Math.Max(ba.min[axis], bb.min[axis]) + System.Math.Min(ba.max[axis], bb.max[axis])) * 0.5f;
			Vector3 va = Velocity(a), vb = Velocity(b);
			a.gameObject.SendMessage("OnCollision" + stage, Hit(b, vb - va, point), SendMessageOptions.DontRequireReceiver);
			if (Usable(a) && Usable(b)) b.gameObject.SendMessage("OnCollision" + stage, Hit(a, va - vb, point), SendMessageOptions.DontRequireReceiver);
		}

		static Vector3 Velocity(Collider c) { Rigidbody r = c.attachedRigidbody; return r == null ? Vector3.zero : r.m_stepVelocity; }

		static Collision Hit(Collider other, Vector3 relativeVelocity, Vector3 point)
		{
			// The contact normal stays zero in this stub, unlike Unity, which gives the surface
			// normal.
			return new Collision { collider = other, relativeVelocity = relativeVelocity, contacts = new[] { new ContactPoint { point = point } } };
		}
	}
}
