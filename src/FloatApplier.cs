/*
 * Forwards the eased progress value straight to an event; StartValue and EndValue are not used.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class FloatApplier : EaseApplier<float> {

    public ApplyFloatEvent ApplyFloat;

	protected override void InternalApplyEase(float t)
	{
		ApplyFloat.Invoke(t);
	}

	[Serializable]
	public class ApplyFloatEvent : UnityEvent<float> { }
}
