// Stand-in for the Unity engine: Rigidbody, colliders, Collision, RaycastHit, Physics and LayerMask.
// The bodies keep their state; the fixed-step integration, Raycast hits and trigger messages are not run yet.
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
		public Vector3 inertiaTensor = Vector3.one;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }
	}

	public class Collider : Component
	{
		bool enabledField = true;
		public bool enabled { get { return enabledField; } set { enabledField = value; } }
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var ext = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				var c = transform.TransformPoint(center);
				var min = c; var max = c;
				for (int i = 0; i < 8; i++)
				{
					var corner = c + transform.rotation * new Vector3((i & 1) == 0 ? -ext.x : ext.x, (i & 2) == 0 ? -ext.y : ext.y, (i & 4) == 0 ? -ext.z : ext.z);
					min = new Vector3(Mathf.Min(min.x, corner.x), Mathf.Min(min.y, corner.y), Mathf.Min(min.z, corner.z));
					max = new Vector3(Mathf.Max(max.x, corner.x), Mathf.Max(max.y, corner.y), Mathf.Max(max.z, corner.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshCollider : Collider { }

	// A new circle collider sizes its radius from the object's renderer bounds, as the engine does.
	public class CircleCollider2D : Component
	{
		float radiusField = -1f;
		public float radius
		{
			get
			{
				if (radiusField >= 0f) return radiusField;
				var r = GetComponent<Renderer>();
				if (r == null) return 0.5f;
				var e = r.bounds.extents; var s = transform.lossyScale;
				return Mathf.Max(e.x / Mathf.Max(Mathf.Abs(s.x), 1e-6f), e.y / Mathf.Max(Mathf.Abs(s.y), 1e-6f));
			}
			set { radiusField = value; }
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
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
