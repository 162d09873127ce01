// Stand-in for CameraFade (third-party screen-fade script): a full-screen colour whose alpha fades over time, then a callback.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	static CameraFade instance;

	Color color;
	float fromAlpha, toAlpha, startTime, duration;
	Action onFinish;

	// Fade in: the colour starts fully opaque and clears; fade out: clear until the delay is over,
	// then fully opaque. keepAcrossLevels keeps the fader (and its colour) through a level load.
	public static void StartAlphaFade(Color color, bool isFadeIn, float time, float delay = 0f, Action onFinish = null, bool keepAcrossLevels = false)
	{
		if (instance == null)
		{
			instance = new GameObject("CameraFade").AddComponent<CameraFade>();
		}
		if (keepAcrossLevels)
		{
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.color = color;
		instance.fromAlpha = isFadeIn ? 1f : 0f;
		instance.toAlpha = isFadeIn ? 0f : 1f;
		instance.startTime = Time.time + delay;
		instance.duration = time;
		instance.onFinish = onFinish;
	}

	float Alpha
	{
		get
		{
			float p = duration > 0f ? Mathf.Clamp01((Time.time - startTime) / duration) : (Time.time >= startTime ? 1f : 0f);
			return (fromAlpha + (toAlpha - fromAlpha) * p) * color.a;
		}
	}

	void Update()
	{
		if (onFinish != null && Time.time >= startTime + duration)
		{
			Action done = onFinish;
			onFinish = null;
			done();
		}
	}
}
