/*
 * Plays sound effects through a pool of AudioSource components on this object. One-shot plays take
 * the first source that is not playing and add a new component when all are busy, so the pool
 * grows to the largest number of overlapping sounds. Looping clips are tracked by the clip
 * assigned to a source. PlayLoop starts a clip only if no source is already playing it, and
 * EndLoop stops it.
 */
using UnityEngine;

public class Roommate_Audio : MonoBehaviour
{
    public AudioClip boostSound;
    public AudioClip skateSound;
    public AudioClip jumpSound;
    public AudioClip landingSound;
    public AudioClip scrapingSound;
    public AudioClip waterSplash;
    public AudioClip waterDrown;
    public AudioClip menuAppear;
    public AudioClip windSound;
    public AudioClip hitWall;
    public AudioClip ateIt;
    public AudioClip freezeTime;
    public AudioClip rewindTime;
    public AudioClip unrewindTime;
    public AudioClip diveSound;
    public AudioClip startStart;
    public AudioClip cigSound;
    public AudioClip collectOne;
    public AudioClip collectTwo;
    public AudioClip collectThree;
    public AudioClip shatter;
    public AudioClip strideComplete;
    public AudioClip strideloop;
    private bool cigAnimDone;
    public Transform ateItTransform;
    private float airTime;
    public AudioClip rings;
    public AudioClip stretch;
    public AudioClip sonicLaugh;

    public AudioClip phoneRing;

    public AudioClip sonicSpin;

    public AudioClip phoneVibrate;

    public void TorvaBexStart()
    {
    }
    public void TorvaBexUpdate()
    {

    }

    public void PlayShatter()
    {
        var audioSource = GetNextAudioSource(true);
        audioSource.volume = 1f;
        audioSource.PlayOneShot(shatter);
    }

    /// <summary>
    /// Unlike the other one-shot methods, this one skips playback when strideComplete is not
    /// assigned.
    /// </summary>
    public void PlayStrideComplete()
    {
        if (strideComplete != null)
        {
            var audioSource = GetNextAudioSource(true);
            audioSource.volume = 1f;
            audioSource.PlayOneShot(strideComplete);
        }
    }

    public void PlayStrideStart()
    {
        var audioSource = GetNextAudioSource(true);
        audioSource.volume = 1f;
        audioSource.PlayOneShot(startStart);
    }

    public void PlayBoostSound()
    {
        var audioSource = GetNextAudioSource(true);
        audioSource.volume = 1f;
        audioSource.PlayOneShot(boostSound);
    }

    public void PlayCigSound()
    {
        var audioSource = GetNextAudioSource(true);
        audioSource.volume = 1f;
        audioSource.PlayOneShot(cigSound);
    }

    private int oldCubesCollected;

    private int underWater;

    /// <summary>
    /// Reuses a source whose clip is already this clip, otherwise adds a new one; it returns null
    /// when the clip is already playing, so repeated calls do not stack copies.
    /// </summary>
    AudioSource PlayLoop(AudioClip audio)
    {
        if (!isPlaying(audio))
        {
            AudioSource source = GetAudioSource(audio);
            if (source == null)
                source = gameObject.AddComponent<AudioSource>();

            source.clip = audio;
            source.Play();
            source.loop = true;
            return source;
        }
        return null;
    }

    /// <summary>
    /// Returns null when the clip is not playing; after stopping, the source's volume is put back
    /// to 1.
    /// </summary>
    AudioSource EndLoop(AudioClip audio)
    {
        if (isPlaying(audio))
        {
            AudioSource source = GetAudioSource(audio);
            source.Stop();
            source.volume = 1f;
            return source;
        }
        return null;
    }
    /// <summary>
    /// The first idle source wins, so a source that is playing, looping or not, is never
    /// interrupted.
    /// </summary>
    AudioSource GetNextAudioSource(bool oneShot)
    {
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            if (!source.isPlaying)
            {
                return source;
            }
        }

        return gameObject.AddComponent<AudioSource>();
    }

    bool isPlaying(AudioClip audioClip)
    {
        AudioSource[] audioSources = GetComponents<AudioSource>();
        foreach (AudioSource source in audioSources)
        {
            if (source.clip == audioClip && source.isPlaying)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first source holding this clip, whether or not it is playing, or null if none
    /// holds it.
    /// </summary>
    AudioSource GetAudioSource(AudioClip audioClip)
    {
        AudioSource[] audioSources = GetComponents<AudioSource>();
        foreach (AudioSource source in audioSources)
        {
            if (source.clip == audioClip)
                return source;
        }
        return null;
    }
}
