// Stand-in for Unity's physics, kept plain: colliders are axis-aligned boxes around their
// transform, rigidbodies integrate forces, gravity, velocity and spin each fixed step, and the
// queries (Raycast, Linecast, OverlapSphere, CheckSphere) test those boxes. Contacts are not
// detected: the host sends OnCollisionEnter/Stay and OnTriggerEnter/Stay as Unity's physics would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();

		internal static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Engine.scene.Where(go => go.Live && (layerMask & 1 << go.layer) != 0)
				.SelectMany(go => go.components.OfType<Collider>()).Where(c => !c.destroyed).ToList();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		/// <summary>
		/// The nearest box the ray enters within distance; a box that holds the origin is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (Collider c in Colliders(layerMask)) {
				float t;
				Vector3 normal;
				if (c.Enter(origin, d, out t, out normal) && t <= distance && (!hit || t < hitInfo.distance)) {
					hit = true;
					hitInfo = new RaycastHit { distance = t, point = origin + d * t, normal = normal, collider = c };
				}
			}
			return hit;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), DefaultRaycastLayers);
		}

		static Collider[] Overlap(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).Where(c => Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return Overlap(position, radius, ~0); }

		public static bool CheckSphere(Vector3 position, float radius) { return Overlap(position, radius, DefaultRaycastLayers).Length > 0; }

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add(Tuple.Create(collider1, collider2));
			ignored.Add(Tuple.Create(collider2, collider1));
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2) { return ignored.Contains(Tuple.Create(collider1, collider2)); }
	}

	public class Collider : Component
	{
		public Vector3 center;

		public Vector3 size = Vector3.one;

		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		/// <summary>
		/// Where a ray from outside the box enters it (the slab test), with the face's normal.
		/// </summary>
		internal bool Enter(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			normal = Vector3.zero;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++) {
				float o = Axis(origin, i), d = Axis(direction, i);
				if (Math.Abs(d) < 1e-8f) {
					if (o < Axis(lo, i) || o > Axis(hi, i)) { distance = 0; return false; }
					continue;
				}
				float t1 = (Axis(lo, i) - o) / d, t2 = (Axis(hi, i) - o) / d;
				if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
				if (t1 > near) {
					near = t1;
					float side = d > 0 ? -1 : 1;
					normal = new Vector3(i == 0 ? side : 0, i == 1 ? side : 0, i == 2 ? side : 0);
				}
				far = Math.Min(far, t2);
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}

	public class CharacterController : Collider
	{
		const float skin = 0.05f;

		/// <summary>
		/// True while a solid collider's top lies just below the controller's bottom.
		/// </summary>
		public bool isGrounded { get { return Support(transform.position, 0) != null; } }

		Collider Support(Vector3 at, float drop)
		{
			float bottom = at.y + center.y - size.y * 0.5f;
			Vector3 lo = at + center - size * 0.5f, hi = at + center + size * 0.5f;
			foreach (Collider c in Physics.Colliders(~0)) {
				if (c == this || c.isTrigger || c.gameObject == gameObject) continue;
				Vector3 clo = c.min, chi = c.max;
				if (clo.x > hi.x || chi.x < lo.x || clo.z > hi.z || chi.z < lo.z) continue;
				if (chi.y <= bottom + skin && chi.y >= bottom - drop - skin) return c;
			}
			return null;
		}

		/// <summary>
		/// Translates by motion, landing on a collider that the fall would pass through.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position;
			Vector3 to = from + motion;
			Collider ground = motion.y < 0 ? Support(new Vector3(to.x, from.y, to.z), -motion.y) : null;
			if (ground != null) to.y = Math.Max(to.y, ground.max.y - center.y + size.y * 0.5f);
			transform.position = to;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 angularVelocity;

		public float mass = 1;

		public bool useGravity = true;

		Vector3 force;

		public void AddForce(Vector3 force) { this.force += force; }

		/// <summary>
		/// Pushes away from the explosion, weaker with distance and none beyond the radius; the
		/// push starts upwardsModifier below the centre.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 away = transform.position - from;
			float falloff = explosionRadius > 0 ? 1 - Vector3.Distance(transform.position, explosionPosition) / explosionRadius : 1;
			if (falloff > 0) AddForce(away.normalized * explosionForce * falloff);
		}

		internal void Step(float dt)
		{
			velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			force = Vector3.zero;
		}
	}

	/// <summary>
	/// What the host hands to OnCollisionEnter/Stay: the other object's collider.
	/// </summary>
	public class Collision
	{
		public Collision(Collider other) { collider = other; }

		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;

		public Vector3 axis = Vector3.right;
	}

	public class HingeJoint : Joint { }

	public class FixedJoint : Joint { }

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis = Vector3.up;
	}
}
