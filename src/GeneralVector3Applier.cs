/*
 * Sends each eased Vector3 between StartValue and EndValue to an event instead of a transform.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class GeneralVector3Applier : Vector3Applier
{
	public EaseVector3Event EaseEvent;

	protected override void ApplyVector3(Vector3 vec3)
	{
		EaseEvent.Invoke(vec3);
	}

	[Serializable]
	public class EaseVector3Event : UnityEvent<Vector3> { }
}
