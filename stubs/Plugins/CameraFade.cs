// Stand-in for CameraFade (third-party screen-fade script): nothing is drawn; the callback runs when the fade is over.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	static CameraFade instance;

	float startTime, duration;
	Action onFinish;

	// keepAcrossLevels keeps the fader through a level load.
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
		instance.startTime = Time.time + delay;
		instance.duration = time;
		instance.onFinish = onFinish;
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
