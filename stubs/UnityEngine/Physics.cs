// Stand-in for the Unity engine: plain physics (bounds-based queries and contact messages, no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		internal RaycastHit(Collider c, Vector3 p, Vector3 n, float d)
		{
			collider = c;
			point = p;
			normal = n;
			distance = d;
		}

		public Collider collider { get; private set; }
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
		public float distance { get; private set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		/// <summary>
		/// Always -1 in this stub; Unity gives the index of the hit triangle when the collider is a
		/// MeshCollider and -1 only for other colliders.
		/// </summary>
		public int triangleIndex { get { return -1; } }
	}

	public class Collision
	{
		internal Collision(Collider self, Collider other)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
			Rigidbody mine = self.attachedRigidbody;
			relativeVelocity = (rigidbody != null ? rigidbody.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero);
		}

		public Vector3 relativeVelocity { get; private set; }
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public class ControllerColliderHit
	{
		internal ControllerColliderHit(Collider c, Vector3 n)
		{
			collider = c;
			normal = n;
		}

		public Collider collider { get; private set; }
		public Vector3 normal { get; private set; }
	}

	public static class Physics
	{
		const int DefaultLayers = ~4;
		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = defaultGravity;

		class Pair
		{
			public Collider a, b;
			public bool trigger;
		}

		static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultLayers)
		{
			List<RaycastHit> hits = Cast(ray.origin, ray.direction, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask).ToArray();
		}

		// Rays test each collider's world bounds; a ray starting inside a collider does not hit it (as in Unity).
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f)
			{
				return hits;
			}
			Vector3 dir = direction.normalized;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				float t;
				Vector3 n;
				if (Slab(c.lo, c.hi, origin, dir, out t, out n) && t <= maxDistance)
				{
					hits.Add(new RaycastHit(c, origin + dir * t, n, t));
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		static bool Slab(Vector3 lo, Vector3 hi, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			t = 0f;
			n = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Math.Min(exit, t2);
			}
			if (axis < 0 || enter < 0f || enter > exit)
			{
				return false;
			}
			t = enter;
			n = new Vector3(axis == 0 ? -Math.Sign(d.x) : 0f, axis == 1 ? -Math.Sign(d.y) : 0f, axis == 2 ? -Math.Sign(d.z) : 0f);
			return true;
		}

		// Enabled colliders on active objects, with their world bounds cached for this query.
		internal static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c != null && c.enabled && c.gameObject.activeInHierarchy)
				{
					c.Cache();
					list.Add(c);
				}
			}
			return list;
		}

		// Overlap depth of two cached bounds (the smallest axis overlap); > 0 means they overlap.
		internal static float Depth(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi)
		{
			float d = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				d = Math.Min(d, Math.Min(ahi[i], bhi[i]) - Math.Max(alo[i], blo[i]));
			}
			return d;
		}

		internal static void Reset()
		{
			pairs.Clear();
			gravity = defaultGravity;
			Network.Disconnect();
		}

		// One physics frame: network events, joints, bodies, then contact messages for overlapping bounds.
		internal static void Step(float dt)
		{
			Network.Poll();
			if (dt <= 0f)
			{
				return;
			}
			foreach (Joint j in Object.FindObjectsOfType<Joint>())
			{
				if (j != null && j.gameObject.activeInHierarchy)
				{
					j.Step(dt);
				}
			}
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb != null && rb.gameObject.activeInHierarchy)
				{
					rb.Integrate(dt);
				}
			}
			Contacts();
		}

		static bool HasBody(Collider c, Rigidbody rb)
		{
			return rb != null || c is CharacterController;
		}

		static void Contacts()
		{
			List<Collider> all = Live();
			var bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				bodies[i] = all[i].attachedRigidbody;
			}
			var now = new Dictionary<long, Pair>();
			var events = new List<Action>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (!HasBody(a, ra) && !HasBody(b, rb) || ra != null && ra == rb || a.gameObject == b.gameObject)
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					// A rigidbody on either side is enough for collision messages here, and its
					// kinematic setting is not checked; Unity sends OnCollision messages only when
					// at least one side has a non-kinematic rigidbody.
					if (!trigger && ra == null && rb == null || Depth(a.lo, a.hi, b.lo, b.hi) < 0f)
					{
						continue;
					}
					if (a.GetInstanceID() > b.GetInstanceID())
					{
						Collider s = a;
						a = b;
						b = s;
					}
					long key = ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID();
					Pair old;
					bool stay = pairs.TryGetValue(key, out old) && old.trigger == trigger;
					var p = new Pair { a = a, b = b, trigger = trigger };
					now[key] = p;
					events.Add(() => Notify(p, stay ? "Stay" : "Enter"));
				}
			}
			foreach (var kv in pairs)
			{
				Pair p = kv.Value;
				Pair cur;
				if ((!now.TryGetValue(kv.Key, out cur) || cur.trigger != p.trigger) && Usable(p.a) && Usable(p.b))
				{
					events.Add(() => Notify(p, "Exit"));
				}
			}
			pairs = now;
			foreach (Action e in events)
			{
				e();
			}
		}

		static bool Usable(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void Notify(Pair p, string phase)
		{
			if (p.trigger)
			{
				Send(p.a, "OnTrigger" + phase, p.b);
				Send(p.b, "OnTrigger" + phase, p.a);
			}
			else
			{
				Send(p.a, "OnCollision" + phase, Usable(p.a) && Usable(p.b) ? new Collision(p.a, p.b) : null);
				Send(p.b, "OnCollision" + phase, Usable(p.a) && Usable(p.b) ? new Collision(p.b, p.a) : null);
			}
		}

		// Messages go to the collider's object and, when different, to its rigidbody's object.
		static void Send(Collider self, string message, object arg)
		{
			if (!Usable(self) || arg == null)
			{
				return;
			}
			GameObject go = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
			{
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
