// Stand-in for the Unity engine: Input state set by the player (keys, mouse, axes); Down/Up edges last one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim, DoubleQuote, Hash, Dollar, Ampersand = 38, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon, Semicolon, Less, Equals, Greater, Question, At,
		LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand, LeftCommand, LeftWindows, RightWindows, AltGr, Help = 315, Print, SysReq, Break, Menu,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector2 mouseDelta, pendingDelta;
		static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
		{
			{ "Fire1", new[] { KeyCode.Mouse0, KeyCode.LeftControl } }, { "Fire2", new[] { KeyCode.Mouse1, KeyCode.LeftAlt } },
			{ "Fire3", new[] { KeyCode.Mouse2, KeyCode.LeftShift } }, { "Jump", new[] { KeyCode.Space } },
			{ "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter } }, { "Cancel", new[] { KeyCode.Escape } },
		};

		static Vector3 cursor;

		// A locked cursor stays in the middle of the screen (Unity 4's Screen.lockCursor).
		public static Vector3 mousePosition { get { return Screen.lockCursor ? new Vector3(Screen.width / 2, Screen.height / 2, 0f) : cursor; } }

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); pending.Clear(); axes.Clear();
			mouseDelta = pendingDelta = Vector2.zero;
			cursor = Vector3.zero;
		}

		internal static void SetKey(KeyCode key, bool pressed) { pending.Add(new KeyValuePair<KeyCode, bool>(key, pressed)); }

		internal static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void MoveMouse(Vector3 position)
		{
			pendingDelta += new Vector2(position.x - cursor.x, position.y - cursor.y);
			cursor = position;
		}

		internal static void NextFrame()
		{
			down.Clear();
			up.Clear();
			foreach (var e in pending)
				if (e.Value ? held.Add(e.Key) : held.Remove(e.Key))
					(e.Value ? down : up).Add(e.Key);
			pending.Clear();
			mouseDelta = pendingDelta * 0.1f;
			pendingDelta = Vector2.zero;
		}

		internal static KeyCode ParseKey(string name)
		{
			var n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0]))
				return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1]))
				return KeyCode.Keypad0 + (n[1] - '0');
			if (n == "up" || n == "down" || n == "left" || n == "right")
				n += "arrow";
			if (n == "enter")
				n = "keypadenter";
			n = n.Replace(" ", "").Replace("ctrl", "control");
			KeyCode k;
			if (!n.All(char.IsDigit) && Enum.TryParse(n, true, out k))
				return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static bool anyKeyDown { get { return down.Count > 0; } }

		/// <summary>
		/// An axis that was never set gives 0 in this stub, while Unity throws ArgumentException
		/// for an axis that is not set up. Keys never drive any axis here, and no smoothing is
		/// applied.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			axes.TryGetValue(axisName, out v);
			return v + (axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0f);
		}

		/// <summary>
		/// This stub returns exactly what GetAxis returns, while Unity's raw value skips the
		/// smoothing it applies to key-driven axes.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		/// <summary>
		/// A button name that is not in the table gives false in this stub, while Unity throws
		/// ArgumentException for a button that is not set up.
		/// </summary>
		static bool Button(string name, HashSet<KeyCode> set)
		{
			KeyCode[] keys;
			return buttons.TryGetValue(name, out keys) && keys.Any(set.Contains);
		}

		public static bool GetButtonDown(string buttonName) { return Button(buttonName, down); }

		public static bool GetButtonUp(string buttonName) { return Button(buttonName, up); }
	}
}
