// Stand-in for the Unity engine: GameObject with components, activation, tags, layers and the finds by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// GameObject keeps its own component list, active flag, tag and layer, and leaves lifecycle
	/// messages to Engine; an object marked as a prefab counts as inactive in the hierarchy.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, dontDestroy, prefab;
		internal string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform)
				AddComponent(typeof(Transform));
		}

		public Transform transform { get; internal set; }

		public GameObject gameObject { get { return this; } }

		int layerIndex;

		public int layer
		{
			get { return layerIndex; }
			set
			{
				if (value < 0 || value > 31)
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				else
					layerIndex = value;
			}
		}

		/// <summary>
		/// Any string is accepted as a tag, null becomes Untagged, and CompareTag only compares
		/// strings; Unity logs an error for a tag that is not defined.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfFlag || prefab)
					return false;
				var p = transform == null ? null : transform.parentRef;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			if (before != activeInHierarchy)
				Engine.ActiveChanged(this, !before);
		}

		public Component AddComponent(Type componentType)
		{
			// As in the engine, the MonoBehaviour base itself is no component that can be added.
			if (componentType == typeof(MonoBehaviour))
				return null;
			if (typeof(Transform).IsAssignableFrom(componentType) && transform != null)
			{
				if (componentType.IsInstanceOfType(transform))
					return null;
				var t = (Transform)Activator.CreateInstance(componentType, true);
				t.gameObject = this;
				t.TakeOver(transform);
				components[0] = t;
				transform = t;
				if (activeInHierarchy)
					Engine.Activate(t);
				return t;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null)
						AddComponent(req);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			Engine.FillDefaults(c);
			components.Add(c);
			if (c is Transform)
				transform = (Transform)c;
			if (activeInHierarchy)
				Engine.Activate(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(transform, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			list.AddRange(t.gameObject.GetComponents(type));
			foreach (var child in t.children.ToArray())
				Collect(child, type, includeInactive, list);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t.parentRef)
			{
				var c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.ToArray())
				received |= Engine.Send(c, methodName, new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			if (name.Contains("/"))
			{
				var parts = name.Split('/');
				bool rooted = name.StartsWith("/");
				foreach (var go in Engine.objects.ToArray())
				{
					if (!go.activeInHierarchy || (rooted && go.transform.parentRef != null))
						continue;
					if (go.name != parts[rooted ? 1 : 0])
						continue;
					var t = go.transform.Find(string.Join("/", parts.Skip(rooted ? 2 : 1)));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			// Every primitive gets the same three components, and only those whose types exist
			// here, with no mesh assigned; Unity gives each primitive its own mesh and a matching
			// collider, such as a SphereCollider for a sphere.
			foreach (var n in new[] { "MeshFilter", "MeshRenderer", "MeshCollider" })
			{
				var t = typeof(GameObject).Assembly.GetType("UnityEngine." + n);
				if (t != null)
					go.AddComponent(t);
			}
			return go;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}
