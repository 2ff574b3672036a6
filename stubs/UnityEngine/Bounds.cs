// Stand-in for the Unity engine: Bounds.
namespace UnityEngine {
	public struct Bounds {
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } }

		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", center, extents); }
	}
}
