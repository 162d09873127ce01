/*
 * Hands the scene listener's output buffers to subscribed callbacks, which OnAudioFilterRead
 * invokes with each buffer and channel count.
 */
using System;
using UnityEngine;

public class AudioListenerSpy : MonoBehaviour
{
    public Action<float[], int> AudioFilterReadAction;

    public void OnAudioFilterRead(float[] data, int channels)
    {
        if (this.AudioFilterReadAction != null)
        {
            AudioFilterReadAction(data, channels);
        }
    }

    public static void AddListenerAction(Action<float[], int> action)
    {
        var audioListener = FindObjectOfType<AudioListener>();
        var spy = audioListener.gameObject.GetComponent<AudioListenerSpy>();
        // Reuses an existing spy, so repeated calls share one component and one multicast
        // delegate.
        if (spy == null)
        {
            spy = audioListener.gameObject.AddComponent<AudioListenerSpy>();
        }
        spy.AudioFilterReadAction += action;
    }
}
