/*
 * Holds a float spring's state; it is not a MonoBehaviour, so its owner must call Update each
 * frame to advance value and velocity by deltaTime.
 */
using UnityEngine;

[System.Serializable]
public class SpringFloat
{
    public float TargetValue;
    public float CurrentValue;
    public float CurrentVelocity;
    public float AngularFrequency = 10.0f;
    public float DampingRatio = 1.0f;

    public void Update()
    {
        Spring.CalcDampedSimpleHarmonicMotion(CurrentValue, CurrentVelocity, TargetValue, Time.deltaTime, AngularFrequency, DampingRatio, out CurrentValue, out CurrentVelocity);
    }
}
