/*
 * Runs the menu audio. A looping jazz track fades in after a random quiet spell and drops silent
 * again when any key is pressed or the window gains focus. Loud mode, once toggled on and started,
 * plays distorted loud music and turns on camera bobbing. A static mute flag is shared with other
 * scripts and decides which of the mute and unmute buttons is shown.
 */
using UnityEngine;
using System.Collections;
using Kender.uGUI;

public class AudioController : MonoBehaviour {

    public float minTimeBeforeJazz = 1;
    public float maxTimeBeforeJazz = 3;

    public float minJazzRampSpeed = 0.1f;
    public float maxJazzRampSpeed = 0.1f;

    public GameObject muteButton;
    public GameObject unmuteButton;
    public AudioSource loudMusic;
    public AudioSource selectSound;
    public AudioSource deselectSound;

    private bool loudMode = false;

    public AudioDistortionFilter distortion;
    public AudioSource jazz;
    public AmplitudeChecker ampChecker;
    public ComboBox combo;
    public GameObject loudServerCheckbox;

    /// <summary>
    /// Static so other components can read it without a reference; SetMute keeps the two buttons in
    /// step with it.
    /// </summary>
    public static bool mute = false;
    private bool panic = false;

    public bool GetLoudMode() { return loudMode; }

    void Start()
    {
        SetMute(false);
        loudMusic.loop = true;
        loudMusic.Stop();

        distortion.distortionLevel = 0.0f;

        jazz.loop = true;
        jazz.volume = 0;
        jazz.Play();

        ampChecker.enabled = false;

        StartCoroutine(this.JazzRoutine());
    }

    void Update()
    {
        if (mute)
        {
            // While muted, the loud track keeps playing at a very low volume rather than stopping.
            loudMusic.volume = 0.001f;
        }
        else
        {
            loudMusic.volume = 1;
        }
        
        if (Input.anyKeyDown)
        {
            // A key press cuts short the current jazz wait or fade-in in JazzRoutine.
            panic = true;
        }
        
        loudServerCheckbox.SetActive(combo.SelectedIndex == 5);
    }

    public void SetRandomMuteButtonPosition()
    {
        // Subtraction binds before the bitwise OR, so a random 0 gives (0-1)|1 = -1 and a 1 gives
        // (1-1)|1 = 1. Each of x and y is mirrored or left as is at random.
        transform.localScale = new Vector3((int)(Random.value * 2) - 1|1, (int)(Random.value * 2) - 1|1, 1);
    }

    private IEnumerator JazzRoutine()
    {
        float timeTillNextJazz = 0;
        float jazzRampSpeed = 1;
        while (true)
        {
            //wait for timer to expire
            timeTillNextJazz = Random.Range(minTimeBeforeJazz, maxTimeBeforeJazz);
            Debug.Log("Time till next jazz: " + timeTillNextJazz);

            jazz.volume = 0;

            while (timeTillNextJazz > 0 && panic == false)
            {
                timeTillNextJazz -= 1f * Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            if (panic == false)
            {
                jazzRampSpeed = Random.Range(minJazzRampSpeed, maxJazzRampSpeed);
                SetMute(false);
                SetRandomMuteButtonPosition();

                // Volume rises by the ramp speed every second, so the default of 0.1 takes about
                // ten seconds to reach full volume.
                while (panic == false && loudMode == false)
                {
                    jazz.volume = jazz.volume + jazzRampSpeed * Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                panic = false;
                Debug.Log("resetting jazz");
            }

            panic = false;
            yield return new WaitForEndOfFrame();
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Regaining focus counts as a panic, and losing focus clears the flag.
        panic = focusStatus;
    }

    public void SetMute(bool m)
    {
        mute = m;
        muteButton.SetActive(mute == false);
        unmuteButton.SetActive(mute == true);
    }

    public void PlaySelectSound(bool select)
    {
        if (select == true)
        {
            selectSound.Play();
        }
        else
        {
            deselectSound.Play();
        }
    }

    public void ToggleLoudMode()
    {
        loudMode = !loudMode;
    }

    public void TryStartLoudMode()
    {
        // Acts only if ToggleLoudMode has switched loud mode on beforehand.
        if(loudMode == true)
        {
            loudMusic.Play();
            distortion.distortionLevel = 0.85f;
            ampChecker.enabled = true;
        }
    }
}
