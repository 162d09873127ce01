// Scene-building helpers for the set-ups: plain objects, UI pieces and buttons wired as a scene's persistent calls.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PlayerHost
{
	static class Make
	{
		/// <summary>
		/// SetParent with false keeps the new object's zero local transform, so a child starts at
		/// its parent's origin, and callers that then set position place it in world space. The
		/// active flag is applied last, after parenting.
		/// </summary>
		public static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Go(name, parent).AddComponent<T>();
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			var t = Add<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>
		/// An Image is added on every call. A null onClick leaves the button with no listener, as
		/// the menu's level buttons are made.
		/// </summary>
		public static Button Button(string name, Transform parent, UnityAction onClick)
		{
			var b = Add<Button>(name, parent);
			b.gameObject.AddComponent<Image>();
			if (onClick != null)
				b.onClick.AddListener(onClick);
			return b;
		}

		/// <summary>
		/// Returns whatever Resources.Load gives for the name; no caller in these set-ups checks
		/// the result.
		/// </summary>
		public static AudioClip Clip(string name)
		{
			return Resources.Load<AudioClip>(name);
		}

		public static AudioSource Audio(string name, Transform parent, string clip, bool loop = false)
		{
			var a = Add<AudioSource>(name, parent);
			a.clip = Clip(clip);
			a.loop = loop;
			// With playOnAwake off, these sources stay silent until code plays them.
			a.playOnAwake = false;
			return a;
		}

		/// <summary>
		/// Each call tags its camera MainCamera and adds its own AudioListener.
		/// </summary>
		public static Camera Camera(string name = "Main Camera", Transform parent = null)
		{
			var cam = Add<Camera>(name, parent);
			cam.tag = "MainCamera";
			cam.gameObject.AddComponent<AudioListener>();
			return cam;
		}

		// An ease that grows the target from nothing to its full size.
		public static TorvaBexEaseComponent GrowIn(TorvaBexEaseComponent ease, GameObject target, float length)
		{
			// The scale applier goes from zero to one over the given length. It is added to the
			// ease passed in, and that same ease is returned.
			ease.Length = length;
			ease.EaseType = TorvaBexEasing.EaseType.EaseOutBack;
			var scale = target.AddComponent<ScaleApplier>();
			scale.StartValue = Vector3.zero;
			scale.EndValue = Vector3.one;
			ease.EaseAppliers.Add(scale);
			return ease;
		}

		/// <summary>
		/// The builder runs once here, so the object is live in the scene as well as being
		/// registered under the path and returned.
		/// </summary>
		public static T Prefab<T>(string path, Func<T> build) where T : UnityEngine.Object
		{
			var obj = build();
			Resources.Register(path, obj);
			return obj;
		}
	}
}
