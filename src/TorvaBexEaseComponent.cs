/*
 * Plays a timed ease: it resets to the start, waits Delay, then drives progress from 0 to 1 over
 * Length through the curve into OnEase and each applier. Child components run alongside, and the
 * finish event and callback wait for all of them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class TorvaBexEaseComponent : MonoBehaviour {

    public float Delay = 0.0f;
    public float Length = 1.0f;
    public TorvaBexEasing.EaseType EaseType = TorvaBexEasing.EaseType.Linear;
    public bool PlayOnAwake = false;
	[HideInInspector] public FloatEaseEvent OnEase;

    public UnityEvent OnStart;
	[HideInInspector]public UnityEvent OnFinish;
	public List<EaseApplier> EaseAppliers;
    public List<TorvaBexEaseComponent> SubEaseComponents;

    public AudioClip StartSound;

	private void Awake()
	{
		if (PlayOnAwake)
		{
			Play();
		}
	}

    [Serializable]
    public class FloatEaseEvent : UnityEvent<float> { }

    public enum EasePlayType
    {
        None,
        Intro,
        Outro,
    }

    public void Play()
    {
        StartCoroutine(Co_Ease());
    }

    public void Play(UnityAction onComplete)
    {
        StartCoroutine(Co_Ease(onComplete));
    }

    private IEnumerator Co_Ease(UnityAction onComplete = null)
    {
        JumpToStart();
        if (Delay > 0.0f)
        {
            yield return new WaitForSeconds(Delay);
        }

        OnStart.Invoke();
        AudioClipUtil.PlayClip(StartSound);

        int finishedCount = 0;
        foreach (var ease in SubEaseComponents)
        {
            // Each child's completion bumps this counter, which the final wait compares to the
            // child count.
            ease.Play(() =>
            {
                finishedCount++;
            });
        }

        yield return null;

        float time = Time.deltaTime;
        // A zero Length uses a tiny divisor instead of dividing by zero; the loop then never runs
        // and only the final 1 is applied.
        float inverseLength = 1.0f / (Length == 0.0f ? 0.0001f : Length);
        while (time < Length)
        {
			ApplyEase(inverseLength * time);
            yield return null;
            time += Time.deltaTime;
        }
		// Ends exactly at 1, since frame steps rarely land on Length.
		ApplyEase(1f);

        while (finishedCount < SubEaseComponents.Count)
        {
            yield return null;
        }

		OnFinish.Invoke();

        onComplete.SafeCall();
    }

	protected virtual void ApplyEase(float t)
	{
		var ease = TorvaBexEasing.Ease(0, 1, t, EaseType);
		OnEase.Invoke(ease);
		foreach (var applier in EaseAppliers)
		{
			// Appliers get the already-curved value and run it through their own EaseType again.
			applier.ApplyEase(ease);
		}
	}

    public void JumpToStart()
    {
		ApplyEase(0f);
        foreach (var ease in SubEaseComponents)
        {
            ease.JumpToStart();
        }
    }
}
