// Stand-in for the Unity engine: the frame loop, lifecycle messages, coroutines, Instantiate copies, Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine drives the imitation: Step runs one frame (pending level load, first-frame focus,
	/// Start, one fixed step, Update, Invoke timers, LateUpdate, audio, end-of-frame coroutines,
	/// queued destroys), and lifecycle messages reach components by reflection on method name and
	/// argument count. Build, Activate and Deactivate track the awoken, live and started flags, and
	/// Clone copies a hierarchy and remaps references into the copy.
	/// </summary>
	internal static class Engine
	{
		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		enum Phase { Fixed, Update, EndOfFrame }

		internal static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static string pendingLevel;
		static bool pendingAdditive, building, focused;
		internal static bool quit;
		internal static int levelLoads;

		internal static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (go.transform == null || go.transform.parentRef == null)
					DestroyNow(go);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			pendingLevel = null;
			building = focused = quit = false;
			levelLoads = 0;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Screen.SetResolution(1280, 720, false);
			Screen.lockCursor = false;
			Random.seed = Application.EnvInt("GAME_SEED", 0);
			Physics.Reset();
			Resources.registry.Clear();
			PlayerPrefs.Load();
		}

		internal static void Step()
		{
			LoadPending();
			Input.NextFrame();
			if (!focused)
			{
				focused = true;
				SendAll("OnApplicationFocus", true);
			}
			RunStarts();
			if (Time.timeScale > 0f)
			{
				// FixedUpdate and the physics step run exactly once per frame whenever timeScale
				// is positive; Unity instead runs zero or more fixed steps per frame, depending on
				// elapsed time.
				Each("FixedUpdate");
				RunCoroutines(Phase.Fixed);
				Physics.Step(Time.fixedDeltaTime * Time.timeScale);
			}
			Each("Update");
			RunInvokes();
			RunCoroutines(Phase.Update);
			Each("LateUpdate");
			// OnAudioFilterRead is called here on the game loop, once per frame, with a fresh
			// zero-filled 2048-sample, two-channel buffer; Unity calls it from the audio thread
			// with buffers whose size follows its audio settings.
			Each("OnAudioFilterRead", true);
			RunCoroutines(Phase.EndOfFrame);
			RunDestroys();
			Time.Advance();
		}

		// Levels.

		internal static bool RequestLevel(string name, bool additive)
		{
			if (name == null || !Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\n"
					+ "To add a level to the build settings use the menu File->Build Settings...");
				return false;
			}
			pendingLevel = name;
			pendingAdditive = additive;
			return true;
		}

		internal static void LoadPending()
		{
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				LoadNow(level, pendingAdditive);
			}
		}

		static void LoadNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (var go in objects.ToArray())
					if (go.transform != null && go.transform.parentRef == null && !go.dontDestroy && !go.prefab)
						DestroyNow(go);
				Application.loadedLevel = Scenes.Keys.ToList().IndexOf(name);
				Application.loadedLevelName = name;
				Time.levelStart = Time.time;
			}
			levelLoads++;
			Build(Scenes[name]);
			SendAll("OnLevelWasLoaded", Scenes.Keys.ToList().IndexOf(name));
			// A scene adding another while it loads (in Awake) gets it before any Start runs.
			if (pendingLevel != null && pendingAdditive)
				LoadPending();
		}

		internal static void Build(Action setUp)
		{
			building = true;
			try
			{
				setUp();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				building = false;
			}
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						Activate(c);
		}

		// Messages.

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!messageCache.TryGetValue(type, out byName))
				messageCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != null && !coreTypes.Contains(t); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(o => o.GetParameters().Length == m.GetParameters().Length))
							list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		internal static bool Send(Component c, string name, params object[] args)
		{
			var ms = Methods(c.GetType(), name);
			if (ms.Length == 0)
				return false;
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == args.Length) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
				return false;
			try
			{
				var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				var mb = c as MonoBehaviour;
				if (r is IEnumerator && mb != null)
					StartCoroutine(mb, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static void SendAll(string name, params object[] args)
		{
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c.live && !c.destroyed)
							Send(c, name, args);
		}

		static void Each(string name, bool audioBuffer = false)
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (var c in go.components.ToArray())
					if (c.live && c.started && !c.destroyed && Methods(c.GetType(), name).Length > 0)
					{
						if (audioBuffer)
							Send(c, name, new float[2048], 2);
						else
							Send(c, name);
					}
			}
		}

		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (var go in objects.ToArray())
				{
					if (!go.activeInHierarchy)
						continue;
					foreach (var c in go.components.ToArray())
						if (c.live && !c.started && !c.destroyed)
						{
							c.started = again = true;
							Send(c, "Start");
						}
				}
			}
		}

		// Activation.

		internal static void Activate(Component c)
		{
			if (building || c.destroyed || !c.gameObject.activeInHierarchy)
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			var b = c as Behaviour;
			if (c.live || c.destroyed || !c.gameObject.activeInHierarchy || (b != null && !b.enabled))
				return;
			c.live = true;
			Send(c, "OnEnable");
		}

		static void Deactivate(Component c, bool objectOff)
		{
			if (c.live)
			{
				c.live = false;
				Send(c, "OnDisable");
			}
			if (objectOff && c is MonoBehaviour)
				StopCoroutines((MonoBehaviour)c, null);
		}

		internal static void ActiveChanged(GameObject go, bool on)
		{
			if (building && on)
				return;
			foreach (var c in go.components.ToArray())
				if (on)
					Activate(c);
				else
					Deactivate(c, true);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag)
					ActiveChanged(child.gameObject, on);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || building || b.destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Activate(b);
			else
				Deactivate(b, false);
		}

		// Destroy.

		internal static void QueueDestroy(Object o, float t)
		{
			if (Object.Alive(o))
				doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		static void RunDestroys()
		{
			var due = doomed.Where(d => d.Value <= Time.time + 1e-5f).ToList();
			doomed.RemoveAll(due.Contains);
			foreach (var d in due)
				DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o))
				return;
			var go = o as GameObject;
			var c = o as Component;
			if (go != null)
			{
				var p = go.transform.parentRef;
				DestroyTree(go);
				if (p != null)
					p.children.Remove(go.transform);
			}
			else if (c is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (c != null)
			{
				Deactivate(c, true);
				if (c.awoken)
					Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			}
			else
				o.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				Deactivate(c, true);
			foreach (var child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (var c in go.components.ToArray())
			{
				if (c.awoken && !(c is Transform))
					Send(c, "OnDestroy");
				c.destroyed = true;
				invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// Coroutines and Invoke.

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine continue failure");
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Coroutine which)
		{
			foreach (var co in coroutines.ToArray())
				if (co.owner == (object)owner && (which == null || co == which))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					break;
				}
				var e = co.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					co.done = true;
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waitFor = y;
				co.frame = Time.frameCount;
				var w = y as WaitForSeconds;
				if (w != null)
					co.until = Time.time + w.seconds;
				return;
			}
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			var y = co.waitFor;
			if (y is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if (phase != Phase.Update)
				return false;
			if (y is WaitForSeconds)
				return Time.frameCount > co.frame && Time.time + 1e-5f >= co.until;
			if (y is Coroutine)
				return ((Coroutine)y).done;
			if (y is WWW)
				return Time.frameCount > co.frame && ((WWW)y).Finish();
			// Any other yielded value, WaitForFixedUpdate included, resumes in the next frame's
			// Update pass; Unity resumes a coroutine that yields WaitForFixedUpdate once the next
			// fixed step has run.
			return Time.frameCount > co.frame;
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
				}
				else if (Ready(co, phase))
					Advance(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (var t in invokes.ToArray())
			{
				if (t.due > Time.time + 1e-5f || !invokes.Contains(t))
					continue;
				if (t.repeat > 0f)
					t.due += t.repeat;
				else
					invokes.Remove(t);
				if (!Object.Alive(t.owner))
					invokes.Remove(t);
				else if (!Send(t.owner, t.method))
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
			}
		}

		// Serializer defaults and Instantiate copies.

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static bool PlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		internal static void FillDefaults(object o, int depth = 0)
		{
			if (depth > 7)
				return;
			for (var t = o.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(o) != null)
						continue;
					var ft = f.FieldType;
					object v = null;
					if (ft == typeof(string))
						v = "";
					else if (ft.IsArray)
						v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						v = Activator.CreateInstance(ft);
					else if (PlainSerializable(ft))
					{
						v = Activator.CreateInstance(ft, true);
						FillDefaults(v, depth + 1);
					}
					if (v != null)
						f.SetValue(o, v);
				}
		}

		internal static Object Clone(GameObject source, Object original, Action<Transform> place)
		{
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (var copy in map.Values.ToArray())
				if (copy is Component)
					FixFields(copy, map, 0);
			if (place != null)
				place(root.transform);
			if (root.activeInHierarchy)
				ActiveChanged(root, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var n = new GameObject(g.name, false) { activeSelfFlag = g.activeSelfFlag, layer = g.layer, tagName = g.tagName };
			map[g] = n;
			foreach (var c in g.components)
			{
				var k = (Component)c.ShallowCopy();
				k.gameObject = n;
				k.awoken = k.live = k.started = false;
				n.components.Add(k);
				map[c] = k;
				var t = k as Transform;
				if (t != null)
				{
					n.transform = t;
					t.children = new List<Transform>();
					t.parentRef = parent;
					if (parent != null)
						parent.children.Add(t);
				}
			}
			foreach (var child in g.transform.children)
				CopyTree(child.gameObject, n.transform, map);
			return n;
		}

		static void FixFields(object o, Dictionary<Object, Object> map, int depth)
		{
			for (var t = o.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(o);
					var nv = Remap(v, map, depth);
					if (!ReferenceEquals(v, nv))
						f.SetValue(o, nv);
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
				return v;
			var uo = v as Object;
			if (uo != null)
			{
				Object m;
				return map.TryGetValue(uo, out m) ? m : v;
			}
			// A listener on an object inside the copy (a scene's persistent call) calls the copy's object.
			var d = v as Delegate;
			Object target;
			if (d != null && d.GetInvocationList().Length == 1 && d.Target is Object && map.TryGetValue((Object)d.Target, out target))
				return Delegate.CreateDelegate(d.GetType(), target, d.Method);
			if (depth > 7)
				return v;
			var type = v.GetType();
			var a = v as Array;
			if (a != null)
			{
				var c = (Array)a.Clone();
				var et = type.GetElementType();
				if (a.Rank == 1 && !et.IsPrimitive && !et.IsEnum && et != typeof(string))
					for (int i = 0; i < c.Length; i++)
						c.SetValue(Remap(c.GetValue(i), map, depth + 1), i);
				return c;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v)
					l.Add(Remap(e, map, depth + 1));
				return l;
			}
			if (!type.IsValueType && type.IsSerializable && !(v is Delegate) && type.Assembly != typeof(object).Assembly)
			{
				var c = memberwiseClone.Invoke(v, null);
				FixFields(c, map, depth + 1);
				return c;
			}
			return v;
		}

		internal static T Prefab<T>(T obj) where T : Object
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null && !go.prefab)
			{
				go = go.transform.root.gameObject;
				if (go.activeInHierarchy)
					ActiveChanged(go, false);
				go.prefab = true;
			}
			return obj;
		}
	}
}
