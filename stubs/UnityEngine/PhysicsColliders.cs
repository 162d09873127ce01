// Stand-in for the Unity engine: colliders with world bounds, and a character controller that slides out of solid bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Vector3 lo, hi;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public Bounds bounds
		{
			get
			{
				Cache();
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		internal void Cache() { World(out lo, out hi); }

		internal virtual void World(out Vector3 min, out Vector3 max) { Box(Vector3.zero, Vector3.zero, out min, out max); }

		// World AABB of a local box (centre, half extents) through the full transform.
		internal void Box(Vector3 c, Vector3 e, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void World(out Vector3 min, out Vector3 max) { Box(center, size * 0.5f, out min, out max); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void World(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = 0f;
			foreach (Vector3 d in new[] { Vector3.right, Vector3.up, Vector3.forward })
			{
				r = Math.Max(r, (transform.TransformPoint(center + d * radius) - c).magnitude);
			}
			min = c - Vector3.one * r;
			max = c + Vector3.one * r;
		}
	}

	public class MeshCollider : Collider
	{
		Mesh mesh;
		bool set;

		// Like Unity, a collider left without a mesh takes the object's MeshFilter mesh.
		public Mesh sharedMesh
		{
			get
			{
				if (!set)
				{
					MeshFilter f = GetComponent<MeshFilter>();
					return f != null ? f.sharedMesh : null;
				}
				return mesh;
			}
			set
			{
				mesh = value;
				set = true;
			}
		}

		internal override void World(out Vector3 min, out Vector3 max)
		{
			Mesh m = sharedMesh;
			Bounds b = m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.zero);
			Box(b.center, b.extents, out min, out max);
		}
	}

	public class CharacterController : Collider
	{
		const float Skin = 0.01f, StepOffset = 0.3f;
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override void World(out Vector3 min, out Vector3 max)
		{
			float h = Math.Max(height * 0.5f, radius);
			Box(center, new Vector3(radius, h, radius), out min, out max);
		}

		// Moves, then pushes the controller back out of every solid collider it newly entered, along the
		// axis it came in by, or up onto it when its top is within the step height; colliders it already
		// stood inside (e.g. a whole room's bounds) are ignored.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			var solids = new List<Collider>();
			Cache();
			Vector3 lo0 = lo, hi0 = hi;
			foreach (Collider c in Physics.Live())
			{
				if (c != this && !c.isTrigger && !Within(c.transform) && Physics.Depth(lo0, hi0, c.lo, c.hi) <= Skin)
				{
					solids.Add(c);
				}
			}
			transform.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			var hits = new List<ControllerColliderHit>();
			foreach (Collider c in solids)
			{
				Cache();
				if (Physics.Depth(lo, hi, c.lo, c.hi) <= 0f)
				{
					continue;
				}
				// A top within the step height of the feet is stood on: the controller steps up onto it.
				int axis = c.hi.y - lo0.y <= StepOffset ? 1 : -1;
				float push = axis == 1 ? c.hi.y - lo.y : 0f;
				for (int i = 0; i < 3 && axis != 1; i++)
				{
					float p = lo0[i] >= c.hi[i] - Skin ? c.hi[i] - lo[i] : hi0[i] <= c.lo[i] + Skin ? c.lo[i] - hi[i] : float.NaN;
					if (!float.IsNaN(p) && (axis < 0 || Math.Abs(p) < Math.Abs(push)))
					{
						axis = i;
						push = p;
					}
				}
				if (axis < 0)
				{
					continue;
				}
				Vector3 n = new Vector3(axis == 0 ? Math.Sign(push) : 0f, axis == 1 ? Math.Sign(push) : 0f, axis == 2 ? Math.Sign(push) : 0f);
				transform.position += n * Math.Abs(push);
				flags |= axis != 1 ? CollisionFlags.Sides : push > 0f ? CollisionFlags.Below : CollisionFlags.Above;
				hits.Add(new ControllerColliderHit(c, n));
			}
			Cache();
			foreach (ControllerColliderHit h in hits)
			{
				gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}

		bool Within(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (t == transform)
				{
					return true;
				}
			}
			return false;
		}
	}
}
