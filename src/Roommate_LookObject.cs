/*
 * Turns per-frame ray hits into look timers: Hit sets a flag for the current frame, and LateUpdate
 * adds to the timers while it is set, then clears it. The plain look time resets to 0 after more
 * than 0.3 s without a hit. The decaying value rises and falls at one per second, clamped to 0..1,
 * and starts falling after 0.04 s away.
 */
using UnityEngine;

public class Roommate_LookObject : MonoBehaviour
{
    public  Transform m_collisionObject;
    private int m_triangle;
    private float m_timeLookedAt;
    private float m_lookAtWithDecay;
    private float m_timeNotLookedAt;
    private bool m_lookedAtThisFrame;

    public bool enble = true;

    private void Start()
    {
        if(m_collisionObject == null)
        m_collisionObject = this.transform;
    }

    private void LateUpdate()
    {
        if (!enble)
        {
            m_timeLookedAt = 0f;
            m_lookAtWithDecay = 0f;
            m_lookedAtThisFrame = false;
            return;
        }

        if (m_lookedAtThisFrame == true)
        {
            m_timeLookedAt += Time.deltaTime;
            m_lookAtWithDecay = Mathf.Clamp01(m_lookAtWithDecay + Time.deltaTime);
            m_timeNotLookedAt = 0f;
        }
        else
        {
            m_timeNotLookedAt += Time.deltaTime;
        }

        if (m_timeNotLookedAt > 0.04f)
        {
            m_lookAtWithDecay = Mathf.Clamp01(m_lookAtWithDecay - Time.deltaTime);
        }


        if (m_timeNotLookedAt > 0.3f)
        {
            m_timeLookedAt = 0f;
        }

        m_lookedAtThisFrame = false;

    }

    public void Hit(RaycastHit hit)
    {
        m_triangle = hit.triangleIndex;
        m_lookedAtThisFrame = true;
    }

    /// <summary>
    /// True only between a Hit and this object's LateUpdate in the same frame, so the answer
    /// depends on when the caller runs.
    /// </summary>
    public bool IsLooking()
    {
        return this.gameObject.activeInHierarchy && m_lookedAtThisFrame;
    }

    public float GetLookTime()
    {
        return m_timeLookedAt;
    }

    public float GetLookTimeDecay()
    {
        return m_lookAtWithDecay;
    }

    public void SetLookTime(float input)
    {
        m_timeLookedAt = input;
    }
}
