/*
 * A generic ease component adding two empty virtual hooks that the inherited ease loop never
 * calls.
 */
using UnityEngine;

public abstract class TorvaBexTypedEaseComponent<U> : TorvaBexEaseComponent
{
    protected virtual void GetUValue(float t)
    {
    }

    protected virtual void ApplyTime(float t)
    {
    }
}
