// Plain stand-in for Unity's physics (rigidbodies moved each fixed step under Physics.gravity, box contacts, landing with ground friction, overlap and ray queries on collider boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool useGravity = true, isKinematic, freezeRotation;
		public float drag, mass = 1;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? force / mass * dt : mode == ForceMode.Impulse ? force / mass : mode == ForceMode.Acceleration ? force * dt : force;
		}

		public void AddTorque(float x, float y, float z) => angularVelocity += new Vector3(x, y, z) / mass * Time.fixedDeltaTime;

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
		{
			var pos = transform.position;
			float k = explosionRadius > 0 ? 1 - Vector3.Distance(pos, explosionPosition) / explosionRadius : 1;
			if (k > 0) AddForce((pos - explosionPosition + new Vector3(0, upwardsModifier, 0)).normalized * explosionForce * k);
		}
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public float radius = 0.5f; }

	public class Collision
	{
		public readonly GameObject gameObject;
		public readonly Collider collider;
		public Transform transform => gameObject.transform;

		internal Collision(GameObject gameObject, Collider collider) { this.gameObject = gameObject; this.collider = collider; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		internal float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static HashSet<(int, int)> touching = new HashSet<(int, int)>();
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<T> Live<T>() => Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>());
		static List<Collider> Colliders() => Live<Collider>().Where(c => c.enabled).ToList();

		/// <summary>
		/// Every collider is tested as an axis-aligned box that ignores rotation, and a sphere as a
		/// cube around its scaled radius; Unity uses the true, rotated shapes.
		/// </summary>
		static (Vector3 c, Vector3 h) Box(Collider col)
		{
			var t = col.transform;
			var s = Abs(t.lossyScale);
			if (col is BoxCollider b) return (t.position + Vector3.Scale(b.center, s), Vector3.Scale(Abs(b.size), s) * 0.5f);
			if (col is SphereCollider sp)
			{
				float r = sp.radius * Math.Max(s.x, Math.Max(s.y, s.z));
				return (t.position, new Vector3(r, r, r));
			}
			return (t.position, s * 0.5f);
		}

		static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		internal static void Step(float dt)
		{
			foreach (var r in Live<Rigidbody>().Where(r => !r.isKinematic).ToList())
			{
				if (r.useGravity) r.velocity += gravity * dt;
				r.velocity *= 1 / (1 + r.drag * dt);
				var c = r.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) r.velocity.x = 0;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) r.velocity.y = 0;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) r.velocity.z = 0;
				r.transform.position += r.velocity * dt;
				// Only spin about z is integrated; Unity rotates bodies about all three axes.
				if (r.angularVelocity.z != 0 && !r.freezeRotation && (c & RigidbodyConstraints.FreezeRotationZ) == 0)
					r.transform.rotation = Quaternion.AngleAxis(r.angularVelocity.z * dt * Mathf.Rad2Deg, Vector3.forward) * r.transform.rotation;
			}

			var cols = Colliders();
			var bodies = cols.Select(col => col.rigidbody).Select(r => r != null && !r.isKinematic ? r : null).ToList();
			var now = new HashSet<(int, int)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
					var ba = Box(a);
					var bb = Box(b);
					bool hit = true;
					for (int k = 0; k < 3; k++) hit &= Math.Abs(At(ba.c, k) - At(bb.c, k)) <= At(ba.h, k) + At(bb.h, k) + 1e-3f;
					if (!hit) continue;
					if (bodies[j] == null) Land(bodies[i], ba, bb, dt);
					else if (bodies[i] == null) Land(bodies[j], bb, ba, dt);
					var key = (a.id, b.id);
					now.Add(key);
					if (!touching.Contains(key)) Contact(a.gameObject, a, b.gameObject, b);
				}
			touching = now;
		}

		/// <summary>
		/// Landing on a collider without a moving body snaps the body onto its top, zeroes its y
		/// speed and takes a fixed friction off x only; Unity resolves contacts from physics
		/// materials instead.
		/// </summary>
		static void Land(Rigidbody r, (Vector3 c, Vector3 h) body, (Vector3 c, Vector3 h) ground, float dt)
		{
			float lift = ground.c.y + ground.h.y - (body.c.y - body.h.y);
			if (r.velocity.y >= 0 || lift <= 0) return;
			r.transform.position += new Vector3(0, lift, 0);
			r.velocity.y = 0;
			float friction = 0.6f * gravity.magnitude * dt;
			r.velocity.x = Math.Abs(r.velocity.x) <= friction ? 0 : r.velocity.x - Math.Sign(r.velocity.x) * friction;
		}

		/// <summary>
		/// Only OnCollisionEnter is sent, with no contact points; Unity also sends Stay and Exit
		/// messages.
		/// </summary>
		internal static void Contact(GameObject a, Collider ca, GameObject b, Collider cb)
		{
			a.SendMessage("OnCollisionEnter", new Collision(b, cb));
			b.SendMessage("OnCollisionEnter", new Collision(a, ca));
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(col =>
			{
				var (c, h) = Box(col);
				var d = position - c;
				var q = new Vector3(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y), Mathf.Clamp(d.z, -h.z, h.z));
				return (d - q).magnitude <= radius;
			}).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var col in Colliders())
			{
				var (c, h) = Box(col);
				double t0 = double.NegativeInfinity, t1 = double.PositiveInfinity;
				for (int k = 0; k < 3; k++)
				{
					double o = At(origin, k), d = At(dir, k), lo = At(c, k) - At(h, k), hi = At(c, k) + At(h, k);
					if (Math.Abs(d) < 1e-9) { if (o < lo || o > hi) t0 = double.PositiveInfinity; continue; }
					double a = (lo - o) / d, b = (hi - o) / d;
					t0 = Math.Max(t0, Math.Min(a, b));
					t1 = Math.Min(t1, Math.Max(a, b));
				}
				if (t0 <= t1 && t0 >= 0 && t0 <= distance)
					hits.Add(new RaycastHit { collider = col, point = origin + dir * (float)t0, distance = (float)t0 });
			}
			// Hits are sorted nearest first, whereas Unity's RaycastAll returns them in no set
			// order.
			return hits.OrderBy(x => x.distance).ToArray();
		}
	}
}
