/*
 * Mixes a looping clip into the audio passing through this object's filter: Awake caches the
 * clip's interleaved samples, and OnAudioFilterRead adds one downmixed, volume-scaled clip frame
 * to each output frame.
 */
using UnityEngine;

public class AudioInjector : MonoBehaviour
{
    public AudioClip AudioClip;
    private int _clipFrameIndex;
    private float[] _data;
    private int _channels;

    private float Volume = 0.25f;

    private void Awake()
    {
        this.RefreshData();
    }

    private void RefreshData()
    {
        _channels = this.AudioClip.channels;
        _data = new float[this.AudioClip.samples * _channels];
        this.AudioClip.GetData(_data, 0);
    }

    public void OnAudioFilterRead(float[] data, int channels)
    {
        int frameCount = data.Length / channels;

        float sample = 0f;
        for (int i = 0; i < frameCount; i ++)
        {
            sample = 0f;
            for (int j = 0; j < _channels; j ++)
            {
                // Clip channels are summed, not averaged, so stereo samples 0.2 and 0.3 give 0.5,
                // then 0.125 after Volume.
                sample += _data[(_clipFrameIndex*_channels)+j];
            }
            sample *= this.Volume;
            for (int j = 0; j < channels; j++)
            {
                data[i*channels+j] += sample;
            }
            _clipFrameIndex ++;
            // Wraps to the first frame at the clip's end, so playback loops.
            if ((_clipFrameIndex*_channels) >= _data.Length)
            {
                _clipFrameIndex = 0;
            }
        }
    }
}
