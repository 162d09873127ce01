// Stand-in for the Unity engine: Transform with a real hierarchy and Unity's local/world maths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform parentRef;
		internal List<Transform> children = new List<Transform>();

		internal void TakeOver(Transform old)
		{
			lp = old.lp; lr = old.lr; ls = old.ls;
			parentRef = old.parentRef;
			children = old.children;
			foreach (var c in children)
				c.parentRef = this;
			if (parentRef != null)
				parentRef.children[parentRef.children.IndexOf(old)] = this;
			old.destroyed = true;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }

		public Quaternion localRotation { get { return lr; } set { lr = value; } }

		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentRef == null ? lp : parentRef.TransformPoint(lp); }
			set { lp = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? lr : parentRef.rotation * lr; }
			set { lr = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return parentRef == null ? ls : Vector3.Scale(parentRef.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Transform parent { get { return parentRef; } set { SetParent(value, true); } }

		public Transform root { get { var t = this; while (t.parentRef != null) t = t.parentRef; return t; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == parentRef)
				return;
			if (p != null && p.IsChildOf(this))
			{
				Debug.LogError("Can't set the parent of '" + name + "' to one of its children.");
				return;
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentRef != null)
				parentRef.children.Remove(this);
			parentRef = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				ls = p == null ? scale : Div(scale, p.lossyScale);
			}
			if (wasActive != gameObject.activeInHierarchy)
				Engine.ActiveChanged(gameObject, !wasActive);
		}

		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.parentRef)
				if (t == p)
					return true;
			return false;
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = lr * Vector3.Scale(ls, p) + lp;
			return parentRef == null ? p : parentRef.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentRef != null)
				p = parentRef.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (p - lp), ls);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public Vector3 InverseTransformVector(Vector3 v)
		{
			if (parentRef != null)
				v = parentRef.InverseTransformVector(v);
			return Div(Quaternion.Inverse(lr) * v, ls);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) { Apply(Quaternion.Euler(eulerAngles), relativeTo); }

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Apply(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) { Apply(Quaternion.AngleAxis(angle, axis), relativeTo); }

		void Apply(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				lr = lr * q;
			else
				rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var dir = worldPosition - position;
			if (dir != Vector3.zero)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
