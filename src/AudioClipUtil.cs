using UnityEngine;
using System.Collections;

public static class AudioClipUtil
{
    /// <summary>
    /// Plays a clip at a location.
    /// Creates an audio source that is auto-destroyed when done.
    /// </summary>
    /// <returns>Audio source</returns>
    public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 point, float pitch = 1, bool looping = false, float volume = 1)
    {
        AudioSource source = PlayClip(clip, pitch, looping, volume);
        // PlayClip returns null for a null clip, so there is no source to position.
        if (source != null) {
            source.transform.position = point;
        }
        return source;
    }

    /// <summary>
    /// Plays an audio clip, creating an audio source that is deleted after playing is done.
    /// </summary>
    public static AudioSource PlayClip(AudioClip clip, float pitch = 1, bool looping = false, float volume = 1, float delay = 0)
    {
        if (clip == null) {
            return null;
        }
        AudioSource source = new GameObject("Audio").AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.loop = looping;
        // A delay near zero plays at once instead of scheduling.
        if (!Mathf.Approximately(delay, 0)) {
            source.PlayDelayed(delay);
        } else {
            source.Play();
        }
        source.gameObject.AddComponent<CoroutineHost>().StartCoroutine(Co_DestroyWhenStopped(source));
        return source;
    }

    static IEnumerator Co_DestroyWhenStopped(AudioSource source)
    {
        // Checked once per frame. A looping source keeps playing until stopped elsewhere, so its
        // object stays alive until then.
        while (source.isPlaying) {
            yield return null;
        }
        Object.Destroy(source.gameObject);
    }
}
