// The player's command interpreter: one command a line drives input and frames and prints what happens.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PlayerHost
{
	/// <summary>
	/// Static interpreter state shared by Start, Execute and the frame loop. Start has to run
	/// before any Execute, because it fills Engine.Scenes and resets the engine.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Counts the level loads already printed. Report compares it with Engine.levelLoads, so
		/// each load is printed once.
		/// </summary>
		static int levelLoads;

		/// <summary>
		/// Set by the quit command or by Report when the engine quits. Once it is true, Execute
		/// drops every line, Frames stops stepping and Program's read loop ends.
		/// </summary>
		public static bool Quit { get; private set; }

		public static void Start(string scene, string dataDir = null)
		{
			// Makes culture-sensitive calls that pass no culture, such as int.Parse for "frames",
			// read numbers the same way on every machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			if (dataDir != null)
				Application.DataDir = dataDir;
			// The scenes must be in Engine.Scenes before Load asks for one by name.
			Scenes.Register();
			Engine.Reset();
			// Clearing Quit and the load counter lets a second Start begin from scratch.
			Quit = false;
			levelLoads = 0;
			Load(scene);
		}

		public static void Execute(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are comments in a command script.
			if (line.Length == 0 || line.StartsWith("#") || Quit)
				return;
			Console.WriteLine("> " + line);
			int sp = line.IndexOf(' ');
			// Splits at the first space, so "hold left shift 0.5" gives cmd "hold" and rest "left
			// shift 0.5".
			string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			// Any exception, such as a missing argument or a number that won't parse, becomes a "!
			// message" line, and the next line still runs.
			try
			{
				// Only the command word is lowercased; object and key names keep their case.
				Run(cmd.ToLowerInvariant(), rest);
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.Message);
			}
		}

		static void Run(string cmd, string rest)
		{
			string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (cmd)
			{
				case "wait":
					// Seconds become frames at 60 per second: "wait 0.5" steps 30 frames, while
					// "wait 0.005" rounds 0.3 down to 0 frames.
					Frames((int)Math.Round(Num(words[0]) * 60));
					break;
				case "frames":
					Frames(int.Parse(words[0]));
					break;
				case "key":
					Press(Input.ParseKey(rest), 1);
					break;
				case "hold":
					// The last word is the duration and the words before it name the key: "hold
					// left shift 0.5" holds "left shift" for 30 frames.
					Press(Input.ParseKey(string.Join(" ", words.Take(words.Length - 1))), (int)Math.Round(Num(words.Last()) * 60));
					break;
				case "mouse":
					Press(MouseKey(rest), 1);
					break;
				case "mousedown":
				case "mouseup":
					// Unlike "mouse", these leave the button in the state set. The single frame
					// lets scripts see the change.
					Input.SetKey(MouseKey(rest), cmd == "mousedown");
					Frames(1);
					break;
				case "mousemove":
					// Moves the pointer without stepping a frame.
					Input.MoveMouse(new Vector3(Num(words[0]), Num(words[1]), 0f));
					break;
				case "mouseat":
				{
					// Passing false searches active objects only. If nothing matches, Find has
					// already printed the error, so only a missing camera is reported here.
					var go = Find(rest, false);
					var cam = Camera.main;
					if (go == null || cam == null)
					{
						if (go != null)
							Console.WriteLine("no main camera");
						break;
					}
					// Projects the object's world position to screen pixels. The depth is printed
					// but not given to the mouse.
					var p = cam.WorldToScreenPoint(go.transform.position);
					Input.MoveMouse(new Vector3(p.x, p.y, 0f));
					Console.WriteLine("mouse at " + V(p));
					break;
				}
				case "axis":
					// The axis name can contain spaces, as in "axis Mouse X 0.2".
					Input.SetAxis(string.Join(" ", words.Take(words.Length - 1)), Num(words.Last()));
					break;
				case "click":
					Click(Find(rest, true));
					break;
				case "type":
					TypeInto(rest);
					break;
				case "look":
				{
					float seconds;
					// A trailing number with at least one word before it is taken as seconds, so
					// "look Door 1" turns the camera through input over 60 frames. Without a
					// number the camera snaps with LookAt and no frame runs.
					if (words.Length > 1 && float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Gaze(Find(string.Join(" ", words.Take(words.Length - 1)), true), (int)Math.Round(seconds * 60));
						break;
					}
					var go = Find(rest, true);
					var cam = Camera.main;
					if (go != null && cam != null)
					{
						cam.transform.LookAt(go.transform);
						Console.WriteLine(cam.name + " looks at " + go.name + ", forward " + V(cam.transform.forward));
					}
					else if (go != null)
						Console.WriteLine("no main camera");
					break;
				}
				case "show":
					Show(Find(rest, true));
					break;
				case "prefs":
					// Keys are sorted ordinally so the listing comes out in the same order every
					// time.
					foreach (var kv in PlayerPrefs.All.OrderBy(kv => kv.Key, StringComparer.Ordinal))
						Console.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
					break;
				case "load":
					Load(rest);
					break;
				case "quit":
					Quit = true;
					Console.WriteLine("quit");
					break;
				default:
					Console.WriteLine("! unknown command: " + cmd);
					break;
			}
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static KeyCode MouseKey(string s)
		{
			s = s.Trim().ToLowerInvariant();
			// Named buttons map to 0, 1 and 2; any other text must be an integer offset from
			// Mouse0, so "3" gives Mouse3.
			int b = s == "left" ? 0 : s == "right" ? 1 : s == "middle" ? 2 : int.Parse(s);
			return KeyCode.Mouse0 + b;
		}

		static void Load(string scene)
		{
			// The load runs and is reported only if the engine accepts the request; a refused
			// request prints nothing here.
			if (Engine.RequestLevel(scene, false))
			{
				Engine.LoadPending();
				Report();
			}
		}

		public static void Frames(int n)
		{
			// Checking Quit inside the loop stops stepping as soon as Report sees the engine quit.
			for (int i = 0; i < n && !Quit; i++)
			{
				Engine.Step();
				Report();
			}
		}

		static void Report()
		{
			// Comparing counters instead of checking a flag means a load in any step is printed
			// once, right after that step.
			if (Engine.levelLoads != levelLoads)
			{
				levelLoads = Engine.levelLoads;
				Console.WriteLine("level " + Application.loadedLevelName + " (" + Application.loadedLevel + ") loaded");
			}
			// The !Quit check prints the message once and stays silent after the quit command.
			if (Engine.quit && !Quit)
			{
				Quit = true;
				Console.WriteLine("Application.Quit");
			}
		}

		static void Press(KeyCode key, int frames)
		{
			Input.SetKey(key, true);
			// A key is always down for at least one frame and is released afterwards.
			Frames(Math.Max(1, frames));
			Input.SetKey(key, false);
		}

		/// <summary>
		/// Builds the slash path from the root down, for example "Canvas/UI/Start".
		/// </summary>
		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		static GameObject Find(string name, bool inactiveToo)
		{
			// Quotes are stripped so a name with spaces can be quoted. The leading slash on tail
			// makes a suffix match whole segments: "UI/Start" matches "/Canvas/UI/Start" but not
			// "/Canvas/MyUI/Start".
			name = name.Trim().Trim('"');
			var tail = "/" + name.TrimStart('/');
			var go = GameObject.Find(name);
			if (go == null && inactiveToo)
				go = Engine.objects.FirstOrDefault(o => !o.transform.root.gameObject.prefab && (o.name == name || ("/" + PathOf(o.transform)).EndsWith(tail)));
			if (go == null)
				Console.WriteLine("! no object named '" + name + "'" + (inactiveToo ? "" : " (active)"));
			return go;
		}

		// Turns a mouse-look camera the way a hand on the mouse would: each frame the Mouse X/Y axes get a share
		// of the angle still to go toward the object, for the given frames; the axes are let go afterwards.
		static void Gaze(GameObject go, int frames)
		{
			if (go == null)
				return;
			for (int i = 0; i < frames && !Quit && Camera.main != null; i++)
			{
				// Works in camera space: yaw is atan2(x, z) and pitch is the angle above the
				// horizontal. Each frame gets 5% of the rest, so a target 40 degrees right gives
				// Mouse X 2.
				Vector3 d = Camera.main.transform.InverseTransformDirection(go.transform.position - Camera.main.transform.position);
				Input.SetAxis("Mouse X", Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg * 0.05f);
				Input.SetAxis("Mouse Y", Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg * 0.05f);
				Frames(1);
			}
			// Clearing the axes keeps the camera from turning in later frames.
			Input.SetAxis("Mouse X", 0f);
			Input.SetAxis("Mouse Y", 0f);
			var cam = Camera.main;
			if (cam != null)
				Console.WriteLine(cam.name + " looks at " + go.name + ", " + Vector3.Angle(cam.transform.forward, go.transform.position - cam.transform.position).ToString("0.#", CultureInfo.InvariantCulture) + " degrees off");
		}

		static void Click(GameObject go)
		{
			if (go == null)
				return;
			var data = new PointerEventData(EventSystem.current);
			var button = go.GetComponent<Button>();
			var down = go.GetComponents<Component>().OfType<IPointerDownHandler>().FirstOrDefault();
			// Only one route runs: a Button click first, then the first IPointerDownHandler, and
			// otherwise an OnMouseDown message.
			if (button != null)
			{
				Console.WriteLine("click button " + go.name);
				button.OnPointerClick(data);
			}
			else if (down != null)
			{
				Console.WriteLine("pointer down on " + go.name);
				down.OnPointerDown(data);
			}
			else
			{
				Console.WriteLine("OnMouseDown on " + go.name);
				go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void TypeInto(string rest)
		{
			string target, text;
			// A quoted target may hold spaces: `type "Name Field" hi` types "hi" into "Name
			// Field". A missing closing quote makes Substring throw, which Execute prints.
			if (rest.StartsWith("\""))
			{
				int end = rest.IndexOf('"', 1);
				target = rest.Substring(1, end - 1);
				text = rest.Substring(end + 1).Trim();
			}
			else
			{
				int sp = rest.IndexOf(' ');
				target = sp < 0 ? rest : rest.Substring(0, sp);
				text = sp < 0 ? "" : rest.Substring(sp + 1);
			}
			var go = Find(target, true);
			if (go == null)
				return;
			var field = go.GetComponent<InputField>();
			if (field == null)
				Console.WriteLine("! " + go.name + " has no InputField");
			else if (!field.Type(text))
				Console.WriteLine("! " + go.name + " is not interactable");
			else
				Console.WriteLine(go.name + " text = \"" + field.text + "\"");
		}

		/// <summary>
		/// Rounds to three decimals and drops trailing zeros, for example (1, 0.5, 2.125).
		/// </summary>
		static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z); }

		static string Value(object v)
		{
			// Tested before the null check so the Object's own truth test decides: an Object that
			// tests false prints as "null".
			if (v is Object)
				return (Object)v ? ((Object)v).name + " (" + v.GetType().Name + ")" : "null";
			if (v == null)
				return "null";
			if (v is string)
				return "\"" + v + "\"";
			if (v is Vector3)
				return V((Vector3)v);
			if (v is float)
				return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
			// Comes after the string case because strings are enumerable too. Ten items print the
			// first eight and then ", ... (10)".
			if (v is IEnumerable)
			{
				var items = ((IEnumerable)v).Cast<object>().ToList();
				return "[" + string.Join(", ", items.Take(8).Select(Value)) + (items.Count > 8 ? ", ... (" + items.Count + ")" : "") + "]";
			}
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		static void Show(GameObject go)
		{
			if (go == null)
				return;
			var t = go.transform;
			Console.WriteLine(PathOf(t) + ": activeSelf " + go.activeSelf + ", activeInHierarchy " + go.activeInHierarchy + ", tag " + go.tag + ", layer " + go.layer);
			Console.WriteLine("  position " + V(t.position) + ", rotation " + V(t.eulerAngles) + ", scale " + V(t.localScale));
			foreach (var c in go.GetComponents<Component>())
			{
				var b = c as Behaviour;
				Console.WriteLine("  " + c.GetType().Name + (b != null ? (b.enabled ? " (enabled)" : " (disabled)") : ""));
				// The Transform's values are already on the position line.
				if (c is Transform)
					continue;
				// Lists public instance fields through reflection, read from the live component.
				foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					Console.WriteLine("    " + f.Name + " = " + Value(f.GetValue(c)));
				// What the engine's UI and audio components keep in properties (a field's text, a playing clip).
				foreach (var p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
					if (p.GetGetMethod() != null && p.DeclaringType.Assembly == typeof(Component).Assembly && (p.DeclaringType.Namespace == "UnityEngine.UI" || p.DeclaringType.Name.StartsWith("Audio")))
						Console.WriteLine("    " + p.Name + " = " + Value(p.GetValue(c, null)));
			}
		}
	}
}
