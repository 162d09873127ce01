/*
 * Optionally disables the target behaviours on Awake. It enables them again once both a minimum
 * frame count and a minimum time have passed, then switches itself off.
 */
using UnityEngine;

public class WaitAndEnable : MonoBehaviour
{
    public bool DisableOnAwake = true;
    public float WaitTime = 0.25f;
    public int MinWaitFrames = 1;
    public MonoBehaviour[] Targets;

    void Awake()
    {
        if (DisableOnAwake)
        {
            SetAllEnabled(false);
        }
    }

    public void SetAllEnabled(bool isEnabled)
    {
        foreach (var target in Targets)
        {
            target.enabled = isEnabled;
        }
    }

    int _waitedFrames = 0;
    float _waitedTime = 0f;

    // Update is called once per frame
    void Update()
    {
        // Both counters are checked before they are incremented. With MinWaitFrames 1, the targets
        // are enabled on the second Update at the earliest.
        if(_waitedFrames >= MinWaitFrames && _waitedTime >= WaitTime)
        {
            SetAllEnabled(true);
            // Disabling this component stops Update, so the targets are enabled only once.
            enabled = false;
        }
        _waitedFrames++;
        _waitedTime += Time.deltaTime;

    }
}
