/*
 * Lerps a color between StartValue and EndValue and emits it whole and as alpha through two
 * events.
 */
using UnityEngine;
using System;

public class ColorApplier : EaseApplier<Color> {

	public ApplyColorEvent ApplyColor;
	public ApplyAlphaEvent ApplyAlpha;

	private void Reset()
	{
		// White at both ends yields constant white until edited.
		StartValue = Color.white;
		EndValue = Color.white;
	}

	protected override void InternalApplyEase(float t)
	{
		var col = Color.Lerp(StartValue, EndValue, t);
		ApplyColor.Invoke(col);
		ApplyAlpha.Invoke(col.a);
	}

	[Serializable]
	public class ApplyColorEvent : UnityEngine.Events.UnityEvent<Color> { }
	[Serializable]
	public class ApplyAlphaEvent : UnityEngine.Events.UnityEvent<float> { }
}
