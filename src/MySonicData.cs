/*
 * Plain data holder for per-joint scale values of the base, head and feet.
 */
using UnityEngine;

public class MySonicData
{
	public float[] baseJointScale;

	public float headJointScale;

	public float[] feetJointScale;

}
