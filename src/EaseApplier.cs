/*
 * Base for eased appliers: ApplyEase passes progress through the chosen curve, then subclasses
 * apply the eased value.
 */
using UnityEngine;

public abstract class EaseApplier : MonoBehaviour
{
	public TorvaBexEasing.EaseType EaseType = TorvaBexEasing.EaseType.Linear;

	public void ApplyEase(float t)
	{
		InternalApplyEase(TorvaBexEasing.Ease(0, 1, t, EaseType));
	}

	protected abstract void InternalApplyEase(float t);
}

public abstract class EaseApplier<T> : EaseApplier
{
	public T StartValue;
	public T EndValue;
}
