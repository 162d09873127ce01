// Stand-in for the Unity engine: renderers, mesh filters, lights and text meshes that hold values (nothing is drawn).
using System;

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared;

		// A renderer with no material set gets a blank placeholder, like missing art elsewhere.
		Material[] Shared { get { return shared ?? (shared = new[] { new Material { name = "Default-Material" } }); } }

		public Material[] sharedMaterials { get { return (Material[])Shared.Clone(); } set { shared = (Material[])value.Clone(); } }

		public Material sharedMaterial
		{
			get { return Shared.Length > 0 ? shared[0] : null; }
			set
			{
				Material[] m = Shared.Length == 0 ? new Material[1] : sharedMaterials;
				m[0] = value;
				shared = m;
			}
		}

		// Reading material(s) makes per-renderer copies the first time, like Unity (a copied renderer copies again).
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < Shared.Length; i++)
					Instance(i);
				return sharedMaterials;
			}
		}

		public Material material
		{
			get { return Shared.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}

		Material Instance(int i)
		{
			Material m = shared[i];
			if (m != null && m.owner != this)
			{
				shared = sharedMaterials;
				shared[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
			}
			return m;
		}

		internal virtual Mesh LocalMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }

		// World-space box of the mesh (or of a unit cube when there is none) through the transform.
		public virtual Bounds bounds
		{
			get
			{
				Mesh m = LocalMesh;
				Bounds local = m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.one);
				Vector3 c = local.center, e = local.extents;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		float[] weights = new float[0];

		internal override Mesh LocalMesh { get { return sharedMesh; } }

		// Weights are held, not applied (a new array on each change, so copies made by Instantiate stay apart).
		public void SetBlendShapeWeight(int index, float value)
		{
			float[] w = (float[])weights.Clone();
			if (w.Length <= index)
				Array.Resize(ref w, index + 1);
			w[index] = value;
			weights = w;
		}

		// No skinning is simulated: the baked mesh is the bind-pose mesh.
		public void BakeMesh(Mesh mesh)
		{
			mesh.Clear();
			if (sharedMesh == null)
				return;
			mesh.vertices = sharedMesh.vertices;
			mesh.normals = sharedMesh.normals;
			mesh.uv = sharedMesh.uv;
			mesh.colors = sharedMesh.colors;
			mesh.triangles = sharedMesh.triangles;
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] store = new Vector3[2];
		LineRenderer storeOwner;
		public bool useWorldSpace = true;

		// A copy made by Instantiate gets its own points on first use.
		Vector3[] points
		{
			get
			{
				if (storeOwner != this)
				{
					store = (Vector3[])store.Clone();
					storeOwner = this;
				}
				return store;
			}
		}

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public void SetColors(Color start, Color end) { }

		public override Bounds bounds
		{
			get
			{
				Func<Vector3, Vector3> world = p => useWorldSpace ? p : transform.TransformPoint(p);
				Bounds b = new Bounds(points.Length > 0 ? world(points[0]) : transform.position, Vector3.zero);
				foreach (Vector3 p in points)
					b.Encapsulate(world(p));
				return b;
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// Like Unity, reading mesh gives this filter its own copy the first time.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh { owner = this };
				else if (sharedMesh.owner != this)
					sharedMesh = sharedMesh.Copy(sharedMesh.name + " Instance");
				sharedMesh.owner = this;
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				if (value != null)
					value.owner = this;
			}
		}
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
