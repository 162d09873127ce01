/*
 * Sets local scale to the eased Vector3; both ends default to one.
 */
using UnityEngine;

public class ScaleApplier : Vector3Applier {

	private void Reset()
	{
		StartValue = Vector3.one;
		EndValue = Vector3.one;
	}

	protected override void ApplyVector3(Vector3 vec3)
	{
		transform.localScale = vec3;
	}
}
