/*
 * Turns a draggable object into a pull cord. It arms when raised to ResetPosition's height, and it
 * fires Activated and ActivatedEvent when it is armed, held and off cooldown and gets dragged down
 * to ActivatePosition's height. After firing it either disarms or forces the player to let go,
 * with a sound for each step.
 */
using UnityEngine;

public class PullString : MonoBehaviour
{
    public bool RequireReset = true;
    public bool RequirePlayerHolding = true;

    public bool ForceLetGo = true;

    public Transform ActivatePosition;
    public Transform ResetPosition;

    public bool IsPulledDown
    {
        // Holding is required only when RequirePlayerHolding is set; otherwise IsBeingPulled is
        // true and height alone decides.
        get { return transform.position.y <= ActivatePosition.position.y && IsBeingPulled; }
    }

    public bool IsBeingPulled
    {
        get 
        {
            if (!RequirePlayerHolding)
                return true;

			return BetterDragRigidbodies.IsGettingDragged(gameObject);
        }
    }

    public bool IsInResetZone
    {
        get
        {
            return transform.position.y >= ResetPosition.position.y;
        }
    }

    public float PulledDownAmount
    {
        get
        {
            // The value is 0 at the reset height and 1 at the activate height: with reset y 2,
            // activate y 1 and current y 1.5, the result is -0.5 / -1 = 0.5, and above the reset
            // height it goes negative.
            float total = ActivatePosition.position.y - ResetPosition.position.y;
            float ty = transform.position.y - ResetPosition.position.y;
            return ty / total;
        }
    }

    public float CooldownTime = .5f;

    bool _isArmed;
    public bool IsArmed
    {
        get { return _isArmed; }
        private set
        {
            // if we are becoming armed, play the arm sound
            if (value && !_isArmed)
	            PlayClip(ResetSound);
            _isArmed = value;
        }
    }

    public System.Action<PullString> Activated;

    public UnityEngine.Events.UnityEvent ActivatedEvent;

    float _timer;
    public bool IsTimerReady { get { return _timer <= 0; } }

    public bool IsArmedAndPulledDown { get { return IsArmed && IsPulledDown; } }

    public bool IsBeingActivated { get {return IsTimerReady && IsArmedAndPulledDown; }  }

	private void Update()
	{
		if (!IsArmed && IsInResetZone)
			IsArmed = true;

        // Counting stops once the timer passes -1, so it stays near zero while idle; IsTimerReady
        // only needs it at or below 0.
        if (_timer > -1)
            _timer -= Time.deltaTime;

        if (IsBeingActivated)
        {
            _timer = CooldownTime;
            if (Activated != null)
                Activated(this);

            ActivatedEvent.Invoke();

            // With RequireReset the cord must rise back into the reset zone before it can fire
            // again; without it, the cord can refire every CooldownTime seconds while held down.
            if (RequireReset)
            {
                Disarm();
            }
            else if (ForceLetGo)
            {
                ForcePlayerLetGo();
            }

            PlayClip(ActivateSound);
        }

        UpdateStretchSound();
	}

    public void Disarm()
    {
        IsArmed = false;

        if (ForceLetGo)
            ForcePlayerLetGo();
    }

	void ForcePlayerLetGo()
	{
		if (BetterDragRigidbodies.StopDragging(gameObject))
            PlayClip(LetGoSound);
	}

    void UpdateStretchSound()
    {
        float ratio = PulledDownAmount;
        
        if (IsArmed && IsBeingPulled)
        {
            // Pitch rises from 0.75 at the reset height to 0.85 at the activate height, and
            // negative ratios count as 0.
            Audio.pitch = .75f + Mathf.Max(0, ratio) * .1f;

            if (!Audio.isPlaying)
            {
                Audio.clip = StretchSound;
                Audio.loop = true;
                Audio.Play();
            }
        }
        else
        {
            if (Audio.isPlaying)
                Audio.Stop();
        }
    }

    AudioSource _audio;
    AudioSource Audio
    {
        get
        {
            if (_audio == null)
                _audio = GetComponent<AudioSource>();

            if (_audio == null)
                _audio = gameObject.AddComponent<AudioSource>();

            return _audio;
        }
    }

    public AudioClip ResetSound;
    public AudioClip ActivateSound;
    public AudioClip StretchSound;
    AudioSource PlayClip(AudioClip clip)
    {
        if (clip == null)
            return null;

		return AudioClipUtil.PlayClipAtPoint (clip, transform.position);
    }

    public AudioClip LetGoSound;
}
