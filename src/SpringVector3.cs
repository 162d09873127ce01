/*
 * Vector3 counterpart that its owner must update each frame, advancing CurrentPos and
 * CurrentVelocity by deltaTime through Spring.CalcDampedSimpleHarmonicMotion.
 */
using UnityEngine;

[System.Serializable]
public class SpringVector3
{
    public Vector3 TargetValue;
    public Vector3 CurrentPos;
    public Vector3 CurrentVelocity;
    public float AngularFrequency = 10.0f;
    public float DampingRatio = 1.0f;

    public void Update()
    {
        Spring.CalcDampedSimpleHarmonicMotion(CurrentPos, CurrentVelocity, TargetValue, Time.deltaTime, AngularFrequency, DampingRatio, out CurrentPos, out CurrentVelocity);
    }
}
