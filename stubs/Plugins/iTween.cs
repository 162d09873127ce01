// Stand-in for iTween (third-party tweening script): a component per tween that eases position, scale or colour over time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Grouped in threes (In, Out, InOut) per curve family; linear stands alone at the end.
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInElastic, easeOutElastic, easeInOutElastic,
		linear
	}

	public enum LoopType { none, pingPong }

	enum Kind { Move, Scale, Color, Shake }
	enum Mode { To, Add, From }

	Kind kind;
	Mode mode;
	Hashtable args;
	bool isLocal, started;
	float duration = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop;
	Vector3 from, to, applied;
	Color colorFrom, colorTo;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.To); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.Add); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.To); }
	public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.Add); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.From); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, Mode.Add); }

	public static void ColorTo(GameObject target, Color color, float time)
	{
		ColorTo(target, Hash("color", color, "time", time));
	}

	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, Mode.To); }

	static void Launch(GameObject target, Hashtable args, Kind kind, Mode mode)
	{
		// A new absolute tween replaces older absolute tweens of the same property; additive ones stack.
		if (mode != Mode.Add)
		{
			foreach (var old in target.GetComponents<iTween>())
			{
				if (old.kind == kind && old.mode != Mode.Add)
				{
					old.Kill();
				}
			}
		}
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.mode = mode;
		tween.args = args;
		tween.duration = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		if (args.Contains("easetype"))
		{
			tween.ease = (EaseType)args["easetype"];
		}
		if (args.Contains("looptype"))
		{
			tween.loop = (LoopType)args["looptype"];
		}
		if (mode == Mode.From)
		{
			tween.Begin();
		}
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Vector(string key, Vector3 basis)
	{
		if (args.Contains(key))
		{
			return (Vector3)args[key];
		}
		basis.x = Number(args, "x", basis.x);
		basis.y = Number(args, "y", basis.y);
		basis.z = Number(args, "z", basis.z);
		return basis;
	}

	void Kill()
	{
		enabled = false;
		Destroy(this);
	}

	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Color:
				colorFrom = CurrentColor();
				colorTo = args.Contains("color") ? (Color)args["color"] : colorFrom;
				break;
			case Kind.Shake:
				from = Vector("amount", Vector3.zero);
				break;
			default:
				Vector3 current = kind == Kind.Scale ? transform.localScale : Position();
				string key = kind == Kind.Scale ? "scale" : "position";
				if (mode == Mode.Add)
				{
					to = Vector("amount", Vector3.zero);
				}
				else if (mode == Mode.To)
				{
					from = current;
					to = Vector(key, current);
				}
				else
				{
					from = Vector(key, current);
					to = current;
					Set(from);
				}
				break;
		}
	}

	void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
			{
				return;
			}
		}
		if (!started)
		{
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = 1f;
		bool finished = true;
		if (duration > 0f && loop == LoopType.none)
		{
			p = Mathf.Clamp01(elapsed / duration);
			finished = elapsed >= duration;
		}
		else if (duration > 0f)
		{
			float cycles = elapsed / duration;
			int n = (int)cycles;
			p = cycles - n;
			if (loop == LoopType.pingPong && (n & 1) == 1)
			{
				p = 1f - p;
			}
			finished = false;
		}
		Apply(p, finished);
		if (finished)
		{
			Kill();
		}
	}

	void Apply(float p, bool finished)
	{
		if (kind == Kind.Shake)
		{
			// Random offsets inside the amount, shrinking to nothing; offsets are applied as deltas
			// so other movers of the object are kept.
			float k = finished ? 0f : 1f - p;
			var offset = new Vector3(UnityEngine.Random.Range(-1f, 1f) * from.x * k, UnityEngine.Random.Range(-1f, 1f) * from.y * k, UnityEngine.Random.Range(-1f, 1f) * from.z * k);
			Shift(offset - applied);
			applied = offset;
			return;
		}
		float e = Ease(ease, p);
		if (kind == Kind.Color)
		{
			SetColor(new Color(colorFrom.r + (colorTo.r - colorFrom.r) * e, colorFrom.g + (colorTo.g - colorFrom.g) * e,
				colorFrom.b + (colorTo.b - colorFrom.b) * e, colorFrom.a + (colorTo.a - colorFrom.a) * e));
		}
		else if (mode == Mode.Add)
		{
			Vector3 v = to * e;
			Shift(v - applied);
			applied = v;
		}
		else
		{
			Set(from + (to - from) * e);
		}
	}

	Vector3 Position()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v)
	{
		if (kind == Kind.Scale)
		{
			transform.localScale = v;
		}
		else if (isLocal)
		{
			transform.localPosition = v;
		}
		else
		{
			transform.position = v;
		}
	}

	void Shift(Vector3 delta)
	{
		Set((kind == Kind.Scale ? transform.localScale : Position()) + delta);
	}

	Color CurrentColor()
	{
		var r = GetComponentInChildren<Renderer>();
		if (r != null)
		{
			return r.material.color;
		}
		var l = GetComponent<Light>();
		return l != null ? l.color : Color.white;
	}

	void SetColor(Color c)
	{
		foreach (var r in GetComponentsInChildren<Renderer>())
		{
			r.material.color = c;
		}
		var l = GetComponent<Light>();
		if (l != null)
		{
			l.color = c;
		}
	}

	static float Ease(EaseType type, float t)
	{
		if (type == EaseType.linear)
		{
			return t;
		}
		int family = (int)type / 3;
		switch ((int)type % 3)
		{
			case 0: return EaseIn(family, t);
			case 1: return 1f - EaseIn(family, 1f - t);
			default: return t < 0.5f ? EaseIn(family, 2f * t) * 0.5f : 1f - EaseIn(family, 2f - 2f * t) * 0.5f;
		}
	}

	static float EaseIn(int family, float t)
	{
		switch (family)
		{
			case 0: return t * t;
			case 1: return t * t * t;
			case 2: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case 3: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case 4: return 1f - BounceOut(1f - t);
			default:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				// Period 0.3, quarter-period phase shift.
				return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
		}
	}

	static float BounceOut(float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d)
		{
			return k * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}
}
