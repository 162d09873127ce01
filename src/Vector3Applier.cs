/*
 * Base for Vector3 appliers: it interpolates StartValue to EndValue by the eased t and hands the
 * result to subclasses.
 */
using UnityEngine;

public abstract class Vector3Applier : EaseApplier<Vector3>
{
	protected abstract void ApplyVector3(Vector3 vec3);

	protected Vector3 GetEasedVector3(float t)
	{
		return TorvaBexEasing.Ease(StartValue, EndValue, t);
	}

	protected override void InternalApplyEase(float t)
	{
		ApplyVector3(GetEasedVector3(t));
	}
}
