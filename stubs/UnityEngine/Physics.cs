// Stand-in for UnityEngine's physics (engine host, not rebuilt): collider bounds, trigger messages, raycasts; no dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base collider: world bounds come from the transform (rotation ignored).</summary>
	public class Collider : Component
	{
		internal bool enabledRaw = true;
		internal override bool IsEnabled => enabledRaw;
		public bool enabled { get => enabledRaw; set => enabledRaw = value; }
		public bool isTrigger { get; set; }
		internal virtual Bounds WorldBounds() => Box(Vector3.zero, Vector3.one);
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
		internal float MaxScale { get { Vector3 s = transform.lossyScale; return Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	/// <summary>Box collider.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds WorldBounds() => Box(center, size);
	}

	/// <summary>Sphere collider (its bounds are the enclosing box).</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds WorldBounds()
		{
			float d = 2f * radius * MaxScale;
			return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
		}
	}

	/// <summary>Capsule collider (upright), treated as its enclosing box.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Bounds WorldBounds()
		{
			float d = 2f * radius;
			return Box(center, new Vector3(d, Math.Max(height, d), d));
		}
	}

	/// <summary>Mesh collider: a unit box scaled by the transform.</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	/// <summary>Rigidbody: a body that is not kinematic falls when it uses gravity; a force changes its velocity. No collisions.</summary>
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		/// <summary>A force over one physics step (a frame here).</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
		internal void Move(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0f, -9.81f, 0f) * dt;
			transform.position += velocity * dt;
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
	}

	/// <summary>Result of a raycast.</summary>
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	/// <summary>Raycasts and overlap tests against collider bounds; trigger messages each frame.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static Dictionary<long, (Collider a, Collider b)> contacts = new Dictionary<long, (Collider, Collider)>();

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.scene)
				if (go.activeInHierarchy && !go.dying)
					foreach (Component c in go.components) if (c is Collider col && col.enabledRaw && !col.destroyed) list.Add(col);
			return list;
		}

		/// <summary>Moves the bodies, then finds overlapping pairs with a trigger and sends OnTriggerEnter/Stay/Exit to both objects.</summary>
		internal static void Step()
		{
			foreach (GameObject go in Engine.scene)
				if (go.activeInHierarchy && !go.dying && go.GetComponent<Rigidbody>() is Rigidbody body) body.Move(Time.deltaTime);
			List<Collider> cols = Colliders();
			var bounds = cols.ConvertAll(c => c.WorldBounds());
			var now = new Dictionary<long, (Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if ((a.isTrigger || b.isTrigger) && a.go != b.go && bounds[i].Intersects(bounds[j]))
						now[Key(a, b)] = (a, b);
				}
			var events = new List<(Collider, Collider, int)>();
			foreach (var kv in contacts) if (!now.ContainsKey(kv.Key)) events.Add((kv.Value.a, kv.Value.b, Engine.TriggerExit));
			foreach (var kv in now) events.Add((kv.Value.Item1, kv.Value.Item2, contacts.ContainsKey(kv.Key) ? Engine.TriggerStay : Engine.TriggerEnter));
			contacts = now;
			foreach (var (a, b, msg) in events) { Deliver(a, b, msg); Deliver(b, a, msg); }
		}
		static long Key(Collider a, Collider b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		static void Deliver(Collider self, Collider other, int msg)
		{
			if (self.destroyed || !Engine.Live(self.go)) return;
			foreach (Component c in self.go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Send(mb, msg, other);
		}
		internal static void Reset() => contacts.Clear();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.go.layer)) == 0 || !Slab(c.WorldBounds(), ray, out float t) || t > distance) continue;
				distance = t;
				found = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
			}
			return found;
		}

		/// <summary>Ray/box entry distance (rays starting inside a box don't hit it, as in Unity).</summary>
		static bool Slab(Bounds b, Ray r, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? r.origin.x : i == 1 ? r.origin.y : r.origin.z;
				float d = i == 0 ? r.direction.x : i == 1 ? r.direction.y : r.direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) { t = 0; return false; } continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
			}
			t = near;
			return near >= 0f && near <= far;
		}
	}
}
