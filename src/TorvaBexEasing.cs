using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Penner easing curves over a 0-to-1 time, and coroutine eases that move a value over real
/// frames. Transform and audio eases run on a TorvaBexEaseHelper added to the target's object,
/// so they stop when that object is destroyed.
/// </summary>
public static class TorvaBexEasing
{
	public enum EaseType
	{
		Linear,
		EaseInCubic,
		EaseOutCubic,
		EaseInExpo,
		EaseOutExpo,
		EaseOutCirc,
		EaseOutBack,
		EaseInOutBack,
		EaseOutBounce,
	}

	private const float BackOvershoot = 1.70158f;

	/// <summary>
	/// The curve's value at t, 0 at t 0 and 1 at t 1. Back curves overshoot in between; t outside
	/// 0 to 1 is not clamped.
	/// </summary>
	public static float Evaluate(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.EaseInCubic:
			return t * t * t;
		case EaseType.EaseOutCubic:
			t -= 1f;
			return t * t * t + 1f;
		case EaseType.EaseInExpo:
			return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.EaseOutExpo:
			return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.EaseOutCirc:
			t -= 1f;
			return Mathf.Sqrt(1f - t * t);
		case EaseType.EaseOutBack:
			t -= 1f;
			return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
		case EaseType.EaseInOutBack:
		{
			float s = BackOvershoot * 1.525f;
			t *= 2f;
			if (t < 1f)
				return 0.5f * (t * t * ((s + 1f) * t - s));
			t -= 2f;
			return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
		}
		case EaseType.EaseOutBounce:
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		default:
			return t;
		}
	}

	public static float Ease(float start, float end, float t, EaseType type)
	{
		return start + (end - start) * Evaluate(type, t);
	}

	public static Vector3 Ease(Vector3 start, Vector3 end, float t, EaseType type = EaseType.Linear)
	{
		return start + (end - start) * Evaluate(type, t);
	}

	public static float EaseOutCubic(float start, float end, float t)
	{
		return Ease(start, end, t, EaseType.EaseOutCubic);
	}

	public static float EaseOutExpo(float start, float end, float t)
	{
		return Ease(start, end, t, EaseType.EaseOutExpo);
	}

	public static float EaseInExpo(float start, float end, float t)
	{
		return Ease(start, end, t, EaseType.EaseInExpo);
	}

	public static float EaseOutBack(float start, float end, float t)
	{
		return Ease(start, end, t, EaseType.EaseOutBack);
	}

	/// <summary>
	/// Feeds onValue the eased value once a frame on host for length seconds, then exactly end,
	/// then calls onComplete. A zero length gives only the end value.
	/// </summary>
	public static Coroutine RunEase(MonoBehaviour host, float start, float end, float length, EaseType type, Action<float> onValue, Action onComplete = null)
	{
		return host.StartCoroutine(Co_Ease(start, end, length, type, onValue, onComplete));
	}

	private static IEnumerator Co_Ease(float start, float end, float length, EaseType type, Action<float> onValue, Action onComplete)
	{
		float time = 0f;
		while (time < length)
		{
			onValue(Ease(start, end, time / length, type));
			yield return null;
			time += Time.deltaTime;
		}
		onValue(end);
		onComplete.SafeCall();
	}

	public static Coroutine EasePositionTo(Transform target, Vector3 end, float length, EaseType type, Action onComplete = null)
	{
		Vector3 start = target.position;
		return RunEase(GetHelper(target), 0f, 1f, length, type, t => target.position = Ease(start, end, t), onComplete);
	}

	public static Coroutine EaseLocalScale(Transform target, Vector3 start, Vector3 end, float length, EaseType type, Action onComplete = null)
	{
		return RunEase(GetHelper(target), 0f, 1f, length, type, t => target.localScale = Ease(start, end, t), onComplete);
	}

	public static Coroutine EaseLocalScaleTo(Transform target, Vector3 end, float length, EaseType type, Action onComplete = null)
	{
		return EaseLocalScale(target, target.localScale, end, length, type, onComplete);
	}

	/// <summary>
	/// Jumps to start and eases back to the scale the target has now.
	/// </summary>
	public static Coroutine EaseLocalScaleFrom(Transform target, Vector3 start, float length, EaseType type, Action onComplete = null)
	{
		Vector3 end = target.localScale;
		target.localScale = start;
		return EaseLocalScale(target, start, end, length, type, onComplete);
	}

	public static Coroutine EaseVolumeTo(AudioSource source, float end, float length, EaseType type, Action onComplete = null)
	{
		return RunEase(GetHelper(source), source.volume, end, length, type, v => source.volume = v, onComplete);
	}

	public static void StopEase(MonoBehaviour host, Coroutine ease)
	{
		host.StopCoroutine(ease);
	}

	/// <summary>
	/// Stops an ease that a Transform method started on the target.
	/// </summary>
	public static void StopEase(Transform target, Coroutine ease)
	{
		GetHelper(target).StopCoroutine(ease);
	}

	public static T AddMissingComponent<T>(GameObject obj) where T : Component
	{
		T component = obj.GetComponent<T>();
		if (component == null)
			component = obj.AddComponent<T>();
		return component;
	}

	private static TorvaBexEaseHelper GetHelper(Component target)
	{
		return AddMissingComponent<TorvaBexEaseHelper>(target.gameObject);
	}
}
