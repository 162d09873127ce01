using UnityEngine;

/// <summary>
/// An empty component that runs coroutines for code that has no component of its own to run them.
/// </summary>
public class CoroutineHost : MonoBehaviour
{
}
