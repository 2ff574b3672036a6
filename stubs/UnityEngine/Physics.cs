// Stand-in for the Unity engine: Rigidbody, colliders, Collision, RaycastHit, Physics and LayerMask.
// Plain and deterministic: bodies integrated each fixed step, colliders as oriented boxes, no contacts resolved.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		const float maxAngularVelocity = 7f;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		Vector3 inertia;
		bool inertiaSet;
		[Host.NotCopied] Vector3 force, torque;

		public Rigidbody() { Physics.bodies.Add(this); }

		// Unless set, the tensor of a solid box around the body's own colliders, as the engine derives it from them.
		public Vector3 inertiaTensor
		{
			get { return inertiaSet ? inertia : Physics.BoxInertia(this); }
			set { inertia = value; inertiaSet = true; }
		}

		public void AddForce(Vector3 force, ForceMode mode) { this.force += Effective(force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			force = Effective(force, mode);
			this.force += force;
			torque += Vector3.Cross(position - worldCenterOfMass, force);
		}
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }

		// Each mode becomes the force that gives the same change over the next step.
		Vector3 Effective(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Acceleration) return f * mass;
			if (mode == ForceMode.Impulse) return f / Time.fixedDeltaTime;
			if (mode == ForceMode.VelocityChange) return f * mass / Time.fixedDeltaTime;
			return f;
		}

		// Semi-implicit Euler: the new velocities first, then the pose turns about and moves with the centre of mass.
		internal void Step(float dt)
		{
			Vector3 f = force, t = torque;
			force = torque = Vector3.zero;
			if (isKinematic || !gameObject.activeInHierarchy) return;
			var v = velocity + (f / Mathf.Max(mass, 1e-7f) + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			v *= 1f / (1f + drag * dt);
			var q = transform.rotation;
			var back = Quaternion.Inverse(q);
			Vector3 i = inertiaTensor, wl = back * angularVelocity, tl = back * t;
			wl += new Vector3(Div(tl.x, i.x), Div(tl.y, i.y), Div(tl.z, i.z)) * dt;
			var w = q * wl * (1f / (1f + angularDrag * dt));
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			int c = (int)constraints | (freezeRotation ? (int)RigidbodyConstraints.FreezeRotation : 0);
			velocity = v = Free(v, c >> 1);
			angularVelocity = w = Free(w, c >> 4);
			var com = worldCenterOfMass;
			var turn = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w);
			var r = turn * q;
			float n = Mathf.Sqrt(Quaternion.Dot(r, r));
			transform.rotation = new Quaternion(r.x / n, r.y / n, r.z / n, r.w / n);
			transform.position = com + v * dt + turn * (transform.position - com);
		}

		static float Div(float a, float b) { return b > 0f ? a / b : 0f; }
		static Vector3 Free(Vector3 v, int frozen)
		{
			return new Vector3((frozen & 1) != 0 ? 0f : v.x, (frozen & 2) != 0 ? 0f : v.y, (frozen & 4) != 0 ? 0f : v.z);
		}
	}

	public class Collider : Component
	{
		/// <summary>
		/// Always true and read-only here; Unity's Collider.enabled can be set, and a disabled
		/// collider drops out of raycasts and contacts.
		/// </summary>
		public bool enabled { get { return true; } }
		public bool isTrigger;
		public Collider() { Physics.colliders.Add(this); }
		public Bounds bounds { get { return Box().Bounds; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The collider's box in its own object's space.
		internal virtual void Local(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; }

		internal Box Box()
		{
			Vector3 c, s;
			Local(out c, out s);
			var t = transform; var q = t.rotation; var ls = t.lossyScale;
			return new Box
			{
				center = t.TransformPoint(c), x = q * Vector3.right, y = q * Vector3.up, z = q * Vector3.forward,
				half = new Vector3(Mathf.Abs(s.x * ls.x), Mathf.Abs(s.y * ls.y), Mathf.Abs(s.z * ls.z)) * 0.5f
			};
		}

		// The box around the vertices of the object's mesh, if it has one.
		internal bool MeshBox(out Vector3 center, out Vector3 size)
		{
			var filter = GetComponent<MeshFilter>();
			center = size = Vector3.zero;
			if (filter == null || filter.sharedMesh == null || filter.sharedMesh.vertices.Length == 0) return false;
			Vector3 min = filter.sharedMesh.vertices[0], max = min;
			foreach (var v in filter.sharedMesh.vertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			center = (min + max) * 0.5f;
			size = max - min;
			return true;
		}
	}

	// A new box takes the bounds of its object's mesh, as the engine sizes it when it is added.
	public class BoxCollider : Collider
	{
		Vector3 centerField, sizeField = Vector3.one;
		bool fitted;

		void Fit()
		{
			if (fitted) return;
			fitted = true;
			Vector3 c, s;
			if (MeshBox(out c, out s)) { centerField = c; sizeField = s; }
		}
		public Vector3 center { get { Fit(); return centerField; } set { Fit(); centerField = value; } }
		public Vector3 size { get { Fit(); return sizeField; } set { Fit(); sizeField = value; } }
		internal override void Local(out Vector3 center, out Vector3 size) { center = this.center; size = this.size; }
	}

	// A mesh collider is the box around its object's mesh.
	public class MeshCollider : Collider
	{
		/// <summary>
		/// Unity's mesh collider follows the mesh's triangles. Here rays and overlaps see only that
		/// box, and an object without a mesh, or with an empty one, gives a box of zero size.
		/// </summary>
		internal override void Local(out Vector3 center, out Vector3 size) { MeshBox(out center, out size); }
	}

	// An oriented box in world space: unit axes x, y, z and half sizes along them.
	internal struct Box
	{
		internal Vector3 center, x, y, z, half;

		internal Vector3 Axis(int i) { return i == 0 ? x : i == 1 ? y : z; }
		internal float Half(int i) { return i == 0 ? half.x : i == 1 ? half.y : half.z; }
		internal float Radius(Vector3 l) { return Mathf.Abs(Vector3.Dot(x, l)) * half.x + Mathf.Abs(Vector3.Dot(y, l)) * half.y + Mathf.Abs(Vector3.Dot(z, l)) * half.z; }
		internal Bounds Bounds { get { return new Bounds(center, 2f * new Vector3(Radius(Vector3.right), Radius(Vector3.up), Radius(Vector3.forward))); } }
		internal Vector3 Corner(int i)
		{
			return center + x * ((i & 1) == 0 ? -half.x : half.x) + y * ((i & 2) == 0 ? -half.y : half.y) + z * ((i & 4) == 0 ? -half.z : half.z);
		}

		// Separating axes of two boxes: their faces and the crosses of their edges.
		internal static bool Overlap(Box a, Box b)
		{
			var d = b.center - a.center;
			for (int i = 0; i < 3; i++)
			{
				if (Separates(a, b, d, a.Axis(i)) || Separates(a, b, d, b.Axis(i))) return false;
				for (int j = 0; j < 3; j++) if (Separates(a, b, d, Vector3.Cross(a.Axis(i), b.Axis(j)))) return false;
			}
			return true;
		}
		static bool Separates(Box a, Box b, Vector3 d, Vector3 l)
		{
			return l.sqrMagnitude > 1e-8f && Mathf.Abs(Vector3.Dot(d, l)) > a.Radius(l) + b.Radius(l);
		}

		// The entry of a ray along the unit direction d; a ray that starts inside hits nothing, as in the engine.
		internal bool Ray(Vector3 o, Vector3 d, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			bool inside = true;
			t = 0f;
			var p = o - center;
			for (int i = 0; i < 3; i++)
			{
				var u = Axis(i);
				float h = Half(i), po = Vector3.Dot(p, u), dd = Vector3.Dot(d, u);
				if (Mathf.Abs(po) > h) inside = false;
				if (Mathf.Abs(dd) < 1e-9f) { if (Mathf.Abs(po) > h) return false; continue; }
				float t1 = (-h - po) / dd, t2 = (h - po) / dd;
				if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
				if (t1 > near) near = t1;
				far = Mathf.Min(far, t2);
			}
			t = near;
			return !inside && near >= 0f && near <= far;
		}
	}

	// A new circle collider sizes its radius from the object's renderer bounds, as the engine does.
	public class CircleCollider2D : Component
	{
		/// <summary>
		/// Read-only and derived again from the renderer's bounds on every read; in Unity the
		/// radius is a stored value that can be assigned.
		/// </summary>
		public float radius
		{
			get
			{
				var r = GetComponent<Renderer>();
				if (r == null) return 0.5f;
				var e = r.bounds.extents; var s = transform.lossyScale;
				return Mathf.Max(e.x / Mathf.Max(Mathf.Abs(s.x), 1e-6f), e.y / Mathf.Max(Mathf.Abs(s.y), 1e-6f));
			}
		}
	}

	/// <summary>
	/// Carries only the other collider; Unity's Collision also gives the contact points, the
	/// relative velocity and the other body and object.
	/// </summary>
	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform
		{
			get
			{
				if (collider == null) return null;
				var body = collider.attachedRigidbody;
				return body != null ? body.transform : collider.transform;
			}
		}
	}

	// Each fixed step after FixedUpdate: the bodies move, then the overlapping colliders get their trigger and collision messages.
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		/// <summary>
		/// Fixed here; Unity's Physics.gravity is public and can be assigned.
		/// </summary>
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			var d = direction.normalized;
			bool hit = false;
			foreach (var c in Live())
			{
				float t;
				// Triggers are always skipped here, whereas Unity's raycasts hit triggers by
				// default, since Physics.queriesHitTriggers starts true.
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!c.Box().Ray(origin, d, out t) || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
				hit = true;
				hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
			}
			return hit;
		}

		static List<Collider> Live()
		{
			colliders.RemoveAll(c => c.destroyed || c.gameObject.destroyed);
			return colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
		}

		internal static Vector3 BoxInertia(Rigidbody body)
		{
			var t = body.transform;
			var back = Quaternion.Inverse(t.rotation);
			Vector3 min = Vector3.zero, max = Vector3.zero;
			bool any = false;
			foreach (var c in body.GetComponentsInChildren<Collider>())
			{
				if (c.isTrigger || !c.enabled || c.attachedRigidbody != body) continue;
				var box = c.Box();
				for (int i = 0; i < 8; i++)
				{
					var p = back * (box.Corner(i) - t.position);
					if (!any) { min = max = p; any = true; }
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
			}
			if (!any) return Vector3.one;
			var s = max - min;
			return new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (body.mass / 12f);
		}

		internal static void Simulate(float dt)
		{
			bodies.RemoveAll(b => b.destroyed || b.gameObject.destroyed);
			foreach (var b in bodies.ToArray()) b.Step(dt);
			Touch();
		}

		// Pairs of colliders of different bodies whose boxes overlap: a trigger with a body on either side,
		// or two solids with a moving body on one side.
		static void Touch()
		{
			var live = Live();
			var bodyOf = live.ConvertAll(c => c.attachedRigidbody);
			var boxes = live.ConvertAll(c => c.Box());
			var bounds = boxes.ConvertAll(b => b.Bounds);
			var now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Rigidbody a = bodyOf[i], b = bodyOf[j];
					if (a != null && a == b) continue;
					bool trigger = live[i].isTrigger || live[j].isTrigger;
					if (trigger ? a == null && b == null : !Moving(a) && !Moving(b)) continue;
					if (!Apart(bounds[i], bounds[j]) && Box.Overlap(boxes[i], boxes[j])) now[Key(live[i], live[j])] = new[] { live[i], live[j] };
				}
			foreach (var p in now)
			{
				bool was = touching.ContainsKey(p.Key);
				// Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay on
				// each step they touch and OnCollisionExit when they part.
				if (!p.Value[0].isTrigger && !p.Value[1].isTrigger)
				{
					if (!was) Send(p.Value, "OnCollisionEnter", true);
					continue;
				}
				if (!was) Send(p.Value, "OnTriggerEnter", false);
				Send(p.Value, "OnTriggerStay", false);
			}
			foreach (var p in touching)
				if (!now.ContainsKey(p.Key) && (p.Value[0].isTrigger || p.Value[1].isTrigger) && live.Contains(p.Value[0]) && live.Contains(p.Value[1]))
					Send(p.Value, "OnTriggerExit", false);
			touching = now;
		}

		static bool Moving(Rigidbody b) { return b != null && !b.isKinematic; }
		static bool Apart(Bounds a, Bounds b)
		{
			var d = a.center - b.center; var e = a.extents + b.extents;
			return Mathf.Abs(d.x) > e.x || Mathf.Abs(d.y) > e.y || Mathf.Abs(d.z) > e.z;
		}
		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

		// Each side's scripts, on the collider's object and on its body's object, hear of the other collider.
		static void Send(Collider[] pair, string message, bool collision)
		{
			for (int k = 0; k < 2; k++)
			{
				Collider self = pair[k], other = pair[1 - k];
				object arg = collision ? new Collision { collider = other } : (object)other;
				var body = self.attachedRigidbody;
				Deliver(self.gameObject, message, arg);
				if (body != null && body.gameObject != self.gameObject) Deliver(body.gameObject, message, arg);
			}
		}
		static void Deliver(GameObject go, string message, object arg)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Host.Loop.Call(mb, message, arg);
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Aircraft", "Runway", "Clouds" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}
}
