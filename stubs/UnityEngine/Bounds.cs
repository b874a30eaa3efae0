// Stand-in for the engine's Bounds value type, not the real engine.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void Encapsulate(Vector3 point)
		{
			Vector3 a = min, b = max;
			Vector3 lo = new Vector3(System.Math.Min(a.x, point.x), System.Math.Min(a.y, point.y), System.Math.Min(a.z, point.z));
			Vector3 hi = new Vector3(System.Math.Max(b.x, point.x), System.Math.Max(b.y, point.y), System.Math.Max(b.z, point.z));
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}
	}
}
