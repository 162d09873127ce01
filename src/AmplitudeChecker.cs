/*
 * Measures how loud the audio passing through this object's filter is, and each frame lifts a
 * camera holder from its start position by that amount, plus a fixed vertical offset.
 */
using UnityEngine;

public class AmplitudeChecker : MonoBehaviour {

    public float Sensitivity = 1;

    public float RawAmplitude;
    public float AdjustedAmplitude;

    public Transform camHolder;
    Vector3 startPosition;

    public float damping = 1;
    public float offsetY = -1;

    void Start()
    {
        startPosition = camHolder.position;
    }

    public void OnAudioFilterRead(float[] data, int channels)
    {
        float a = 0;

        for (int i = 0; i < data.Length; ++i)
        {
            a += Mathf.Abs(data[i]);
        }

        // Adds up the absolute value of every sample in the interleaved buffer and divides by the
        // channel count, so the result grows with buffer length instead of being a per-sample
        // average.
        RawAmplitude = a / channels;
        AdjustedAmplitude = RawAmplitude * Sensitivity;
    }

    public void Update()
    {
        camHolder.position = startPosition + (Vector3.up * AdjustedAmplitude * damping) + (Vector3.up * offsetY);
    }
}
