/*
 * Moves the transform to the eased Vector3, in local or world space depending on IsLocal.
 */
using UnityEngine;

public class PositionApplier : Vector3Applier
{
	public bool IsLocal = true;

	protected override void ApplyVector3(Vector3 vec3)
	{
		if (IsLocal)
		{
			transform.localPosition = vec3;
		}
		else
		{
			transform.position = vec3;
		}
	}
}
