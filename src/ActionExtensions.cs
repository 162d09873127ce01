using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;

/// <summary>
/// Delegate calls that do nothing when the delegate is null, and a delayed callback on a
/// MonoBehaviour.
/// </summary>
public static class ActionExtensions
{
	public static void SafeCall(this Action action)
	{
		if (action != null)
			action();
	}

	public static void SafeCall<T>(this Action<T> action, T value)
	{
		if (action != null)
			action(value);
	}

	public static void SafeCall(this UnityAction action)
	{
		if (action != null)
			action();
	}

	/// <summary>
	/// Calls back after the given seconds of scaled time. The wait runs on the behaviour, so it
	/// ends without calling back if the behaviour is destroyed or deactivated first.
	/// </summary>
	public static Coroutine WaitAndCallback(this MonoBehaviour behaviour, float seconds, Action callback)
	{
		return behaviour.StartCoroutine(Co_WaitAndCallback(seconds, callback));
	}

	private static IEnumerator Co_WaitAndCallback(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback.SafeCall();
	}
}
