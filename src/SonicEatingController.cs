/*
 * Feeds the creature: any FoodProp whose collider hits a food collider is pulled into
 * MouthPosition by EnterEatMode and eaten, and half a second later its Amount is added to
 * CurrentFoodAmount. Each change eases the stomach's SizeRatio toward amount over MaxFoodAmount,
 * and at or above the maximum it raises onEatenEverything. The neck tracks the main camera within
 * MaxLookAngle of its starting pose.
 */
using UnityEngine;
using System.Collections;

public class SonicEatingController : MonoBehaviour
{
	public SonicStomachController StomachController;
    public TagCollider[] FoodColliders;
    public Transform MouthPosition;

    private float _currentFoodAmount;

    public float MaxLookAngle = 45;
    public float RandomLookAmount = 0.1f;
    public float LookSpeed = 25;

    public Transform Neck;

    Quaternion _neutralNeckRotation;

    public float CurrentFoodAmount
    {
        get { return _currentFoodAmount; }
        set { 
			// The value is clamped at 0, so negative amounts never take the stomach below empty.
			_currentFoodAmount = Mathf.Max(0, value);
			UpdateFoodAmount();
		}
    }

    Coroutine _stomachCoroutine;

    public void Awake()
    {
		_neutralNeckRotation = Neck.localRotation;

        CurrentFoodAmount = 0;

        foreach(TagCollider col in FoodColliders)
        {
            col.CollisionAction += OnFoodCollision;
        }
    }

    public void OnFoodCollision(TagCollider tagCollider, Collision collision)
    {
        // The search covers the hit object and its parents, so a child collider of the prop still
        // counts.
        FoodProp prop = collision.gameObject.GetComponentInParent<FoodProp>();
        if (prop == null)
            return;

        // StartCoroutine runs Co_EatFood up to its first yield at once, so EnterEatMode has
        // already disabled the prop's colliders before this returns.
        StartCoroutine(Co_EatFood(prop));
    }

    IEnumerator Co_EatFood(FoodProp food)
	{
		if(this.EatingParticleSystem != null){
			EatingParticleSystem.Play ();
		}

		bool ready = false;

		// The ready flag passes completion back from the callback, which fires when the prop's
		// shrink ease ends.
		food.EnterEatMode(MouthPosition, () => {
			PlayClip (EatSound, 1, 1, false);
			food.OnEaten ();

			ready = true;
		});

        while(!ready)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        CurrentFoodAmount += food.Amount;
    }

    public UnityEngine.Events.UnityEvent onEatenEverything;

    /// <summary>
    /// the amount of food sonic needs to eat before he blows up
    /// </summary>
    public float MaxFoodAmount = 20;

    private void UpdateFoodAmount()
    {
        // For example, 5 eaten out of 20 gives a stomach ratio of 0.25.
        SetFatnessRatio(_currentFoodAmount / MaxFoodAmount);

        // Full once the amount reaches MaxFoodAmount, whatever the food sizes; each later bite
        // raises the event again.
        if (_currentFoodAmount >= MaxFoodAmount)
        {
            onEatenEverything.Invoke();
        }
    }

    public TorvaBexEasing.EaseType StomachAnimationEaseType = TorvaBexEasing.EaseType.EaseInOutBack;

    void SetFatnessRatio(float amount)
    {
		if (StomachController.SizeRatio != amount)
		{
			// Stopping the previous ease leaves a single ease writing SizeRatio, and the new one
			// starts from wherever the old one left off.
			if (_stomachCoroutine != null)
				TorvaBexEasing.StopEase(this, _stomachCoroutine);

			AudioSource audSource = PlayClip(SizeChangeSound);

			_stomachCoroutine = TorvaBexEasing.RunEase(this, StomachController.SizeRatio, amount, 1, StomachAnimationEaseType, scale => {
				StomachController.SizeRatio = scale;
					
				if(audSource != null){
					// Pitch maps scale 0 to 0.06 and scale 1 to 0.16.
					audSource.pitch = (0.6f + scale) * 0.1f;
				}

			},()=>{
				if(audSource != null){
					audSource.Stop ();
				}
			});
		}
    }

    public AudioClip EatSound;
    public AudioClip SizeChangeSound;
	public ParticleSystem EatingParticleSystem;

	AudioSource PlayClip(AudioClip clip, float volume = 1, float pitch = 1, bool loop = false)
	{
		if(clip == null)
			return null;

		AudioSource source = AudioClipUtil.PlayClipAtPoint(clip, transform.position, pitch, loop);
		source.volume = volume;
		return source;
	}

    void Update()
    {
		LookTowards(Camera.main.transform.position);
	}
	
	void LookTowards(Vector3 position)
	{
		Quaternion currentRot = Neck.localRotation;
		
		Vector3 newDir = (Neck.position - position).normalized;
		Quaternion newRot = Quaternion.LookRotation(newDir, Vector3.left);
		Neck.rotation = newRot;
		
		// RotateTowards here...
		Quaternion clampedRot = Quaternion.RotateTowards(_neutralNeckRotation, Neck.localRotation, MaxLookAngle);
		clampedRot = Quaternion.Slerp(clampedRot, Random.rotation, RandomLookAmount);
		
		Neck.localRotation = Quaternion.RotateTowards(currentRot, clampedRot, Time.deltaTime * LookSpeed);
	}
}
