/*
 * Reports a found camera to the game controller, plays its sound, then raises OnFound.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraUnlock : MonoBehaviour
{
    public AudioClip FoundClip;
    private bool _found = false;

    public UnityEvent OnFound;

    public void CameraFound() 
    {
        // Repeat calls exit here, so everything below runs once.
        if (_found) { return; }
        _found = true;
        FindObjectOfType<MovieMakerGameController>().OnCameraFound(this);

        AudioClipUtil.PlayClipAtPoint(FoundClip, transform.position);

        OnFound.Invoke();
    }
}
