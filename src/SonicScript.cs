/*
 * Drives a seated character's reactions from how long the player looks at parts of it and from
 * accumulated tickling. Update moves tickleAmount, which Tickle raises and which decays each
 * frame. Above 1 the character switches to a spin mode that hides the body and eyes, and in foot
 * mode it spawns rings. Below 0 it returns to sitting. Outside spin, Update plays the thumbs-up,
 * random idle fidgets and a slap. LateUpdate then overrides the animated head and eye pose from
 * gaze and runs laughing and quivering. The shared disableSecondaryStuff flag pauses fidgets and
 * the head turn while a one-shot reaction plays.
 */
using UnityEngine;
using System.Collections;

public class SonicScript : MonoBehaviour
{
	#region public
	public Transform neckJoint;
	public Transform rightEye;
	public Transform leftEye;
	public Transform browBone;
	public float browHeight = 1f;

	public PlayerScript player;

	public bool footMode;
	public GameObject ring;

	public Roommate_LookObject rightEyeLookObject;
	public Roommate_LookObject leftEyeLookObject;
	public Roommate_LookObject rightEarLookObject;
	public Roommate_LookObject headLookObject;

	public GameObject nakedFoot;
	public GameObject shoe;
	public Roomate_SonicFoot feeeeet;

	public AudioSource clap;

	public void Clap ()
	{
		clap.Play();
	}

	public void Tickle ()
	{
		
		// Adds 2 per second of calls. Sitting decay is 0.5 per second, so continuous tickling from
		// zero crosses the spin threshold of 1 in about 0.67 s.
		tickleAmount += Time.deltaTime*2f;
	}
	#endregion

	#region private
	private Vector3 m_startingHeadRotation;
	private Vector3 m_rightEyeStartingRotation;
	private Vector3 m_leftEyeStartingRotation;

	private float m_timeStaring = 0f;

	private bool firstLateUpdate = true;
	public bool ignore = false;
	public bool gaveThumbsup = false;

	private bool m_resetThumbsUpAnim = true;

	public Renderer ours;

	public Transform ankle;
	private Quaternion m_baseAnkleRotation = Quaternion.identity;


	void Start ()
	{
		laugh.volume = 0f;

		// The one-shot reactions sit on layer 2 and the idle fidgets on layer 1, so higher-layer
		// clips take blend weight over the fidgets and the base sit clip.
		animation["thumbsup"].wrapMode = WrapMode.Once;
		animation["thumbsup"].layer = 2;

		animation["SonicSlap"].wrapMode = WrapMode.Once;
		animation["SonicSlap"].layer = 2;

		animation["SonicLaugh"].wrapMode = WrapMode.Once;
		animation["SonicLaugh"].layer = 2;

		animation["foottap"].wrapMode = WrapMode.Once;
		animation["foottap"].layer = 1;

		animation["fingerrap"].wrapMode = WrapMode.Once;
		animation["fingerrap"].layer = 1;

		// These rest angles are the centre of the random jitter used when the eyes quiver.
		rightEyeRest = rightEye.localEulerAngles;
		leftEyeRest = leftEye.localEulerAngles;
	}

	public bool firstUp = true;

	private bool neverReset = false;

	private float m_footTapTimer = 1f;
	private float m_fingerrapTimer = 1f;

	public GameObject spin;

	private float tickleAmount = 0f;
	public bool tickleMode = false;

	public bool spinMode =false;

	private float m_laughTimer = 10f;

	public AudioSource laugh;
	public AudioSource rings;
	public AudioSource slap;

	bool disableSecondaryStuff = false;

	public Transform rightHip;
	public Roommate_Tosser tosser;

	public Renderer eyelid;

	Coroutine laughingCo = null;
	public Roommates_MatchBonesLord fakefucker;
	public bool canStare = false;
	public Roommates_FingerTap fingerTap;

	private float timelookatear = 0f;
	public float earScore = 0f;
	private float amount = 0f;
	private float waitTimer = 0f;

	void Update ()
	{
		if (firstUp)
		{
			animation.Play("SonicSit");
			firstUp = false;
		}
		if (spinMode)
		{
			// Identity marks "not yet captured", so the ankle's world rotation is stored on the
			// first spin frame only.
			if (m_baseAnkleRotation == Quaternion.identity)
			{
				m_baseAnkleRotation = ankle.rotation;
			}

			spin.SetActive(true);
			ours.enabled = false;

			rightEye.GetChild(0).GetChild(0).renderer.enabled = false;
			rightEye.GetChild(0).GetChild(1).renderer.enabled = false;
			leftEye.GetChild(0).GetChild(0).renderer.enabled = false;
			leftEye.GetChild(0).GetChild(1).renderer.enabled = false;

			// Drains faster than in sitting. If no tickling continues, a spin entered just above 1
			// ends after about 0.67 s.
			tickleAmount -= Time.deltaTime*1.5f;

			if (tickleAmount < 0f)
			{
				spinMode = false;
				animation.Play("SonicSit");
			}
			nakedFoot.renderer.enabled = false;

			if (!footMode)
			{
				shoe.renderer.enabled = false;
			}
			eyelid.enabled = false;

			if (laughingCo != null)
			{
				StopCoroutine(laughingCo);
				laughingCo = null;
				laughing = false;
				laugh.Stop ();
				// Jumping to 0.05 s before the end lets the WrapMode.Once laugh clip finish almost
				// at once instead of continuing under the spin.
				animation["SonicLaugh"].time = animation["SonicLaugh"].length - 0.05f;

			}
		}
		else
		{
			feeeeet.t = tickleAmount*2;
			if (footMode)
			{
				feeeeet.m_toeCurl = true;
			}
			if (footMode)
			{
				rightHip.localScale = new Vector3(1f, 0f, 0f);
			}

			spin.SetActive(false);

			if (footMode)
			{
				nakedFoot.renderer.enabled = true;
			}
			else
			{
				nakedFoot.renderer.enabled = false;
			}

			shoe.renderer.enabled = true;
			ours.enabled = true;
			eyelid.enabled = true;

			rightEye.GetChild(0).GetChild(0).renderer.enabled = true;
			rightEye.GetChild(0).GetChild(1).renderer.enabled = true;
			leftEye.GetChild(0).GetChild(0).renderer.enabled = true;
			leftEye.GetChild(0).GetChild(1).renderer.enabled = true;

			tickleAmount -= Time.deltaTime*0.5f;

			// The spin starts on the same frame the threshold is crossed. In foot mode it also
			// enables the tosser and spawns 20 rings 0.25 units above the spin object, all added
			// to the tosser's list.
			if (tickleAmount > 1f)
			{
				spinMode = true;

				spin.SetActive(true);
				spin.GetComponent<Roommate_SpinFast>().PlaySpinSound();

				if (!footMode)
				{
					spin.GetComponent<Roommate_SpinFast>().ohno.Play ();
				}

				if (footMode)
				{
					fakefucker.cheatRot = 0f;
					rightHip.localScale = new Vector3(1f,0f,0f);

					tosser.enabled = true;
	                spin.GetComponent<Roommate_SpinFast>().PlayRingSound();

	                for (int l = 0 ; l < 20 ; l ++)
	                {
	                    GameObject newRingSpin = (Instantiate(ring) as GameObject);
	                    newRingSpin.transform.position = spin.transform.position + Vector3.up*0.25f;
	                    tosser.rings.Add(newRingSpin.transform);
	                }
	            }
		    }
        
		    // The thumbs-up fires once. neverReset stays true afterwards, so the rearm check below
		    // can no longer set m_resetThumbsUpAnim back. IgnoreAfter sets gaveThumbsup and ignore
		    // when the clip's length has passed.
		    if (headLookObject.GetLookTime() > 0.97f && m_resetThumbsUpAnim && !dontThumbs && canStare)
		    {
				animation.Blend("thumbsup",1f,0.3f);
		        m_resetThumbsUpAnim = false;

				StartCoroutine(IgnoreAfter(animation["thumbsup"].length));
	            disableSecondaryStuff = true;
	            
	            neverReset = true;
		    }

		    if (headLookObject.GetLookTime() < 0.02f && !neverReset)
		    {
		        m_resetThumbsUpAnim = true;
		    }

		    //finger rap
		    m_fingerrapTimer -= Time.deltaTime;
		    if (m_fingerrapTimer < 0f && !disableSecondaryStuff)
		    {
		    	// The next rap is due after the clip length plus 0 to 3 s plus 0.1 s. Because the
		    	// speed is between 1 and 2, the clip finishes early. For example, a 1 s clip with
		    	// a random value of 0.5 schedules the next rap in 2.6 s and plays for about 0.67
		    	// s.
		    	m_fingerrapTimer = Random.value*3f + animation["fingerrap"].length+0.1f;

		    	animation["fingerrap"].speed = 1f + Random.value;

		    	animation.Blend("fingerrap",1f,0.3f);
		    }

		    m_footTapTimer -= Time.deltaTime;
		    if (m_footTapTimer < 0f && !disableSecondaryStuff)
		    {	
		    	m_footTapTimer = Random.value*3f + animation["foottap"].length;

		    	animation["foottap"].speed = 1f + Random.value;

		    	animation.Blend("foottap",1f,0.3f);
		    }
	    }
	    // This clamp runs in both modes, so the spin mode's drop below zero is seen first and only
	    // then clamped back to 0.
	    tickleAmount = Mathf.Clamp(tickleAmount, 0f, 100f);

	    // The slap triggers only when the character is sitting, not laughing, not already slapping
	    // and not in foot mode. The slap coroutine zeroes tickleAmount, so it cannot retrigger
	    // straight away.
	    if (tickleAmount > 0.2f && !laughing && !overrideSlapHand && !spinMode && !footMode)
	    {
	    	Vector3 handTargetBefore = sonicHandTarget.position;
	    	Vector3 towardsPlayer = Vector3.Normalize((player.ikTarget.position - shoulder.position)); 
	    	towardsPlayer.y = 0f;


	    	// Places the hand target one unit from the player's IK target, along the normalized
	    	// sum of world forward and the flat direction from the shoulder to the player.
	    	sonicHandTarget.position = player.ikTarget.position + (towardsPlayer+Vector3.forward).normalized;

	    	// The player receives four times the jump of the hand target as the slap vector.
	    	player.Slap((handTargetBefore - sonicHandTarget.position)*4f);

	    	animation.Blend("SonicSlap",1f,0.3f);
	    	disableSecondaryStuff = true;

	    	StartCoroutine(Slap());
	    }
	}

	public Transform shoulder;
	public IKLimb sonicIK;

	public Transform sonicHandTarget;

	bool overrideSlapHand = false;

	public HingeJoint angl;
	float brek;
	float brekTorque;

	private bool laughing = false;

	/// <summary>
	/// For two seconds the hinge's break limits are raised to 1e19, so the slap cannot break the
	/// joint, and then the saved limits are restored. overrideSlapHand blocks a second slap until
	/// then, and secondary animations resume afterwards.
	/// </summary>
	IEnumerator Slap ()
	{
		brek = angl.breakForce;
		brekTorque = angl.breakTorque;
		angl.breakForce = 1e19f;
		angl.breakTorque = 1e19f;

		tickleAmount = 0f;

		overrideSlapHand = true;

		slap.Play();
		yield return new WaitForSeconds(2f);
		sonicIK.enabled = false;
		sonicIK.IsEnabled = false;
		overrideSlapHand = false;

		disableSecondaryStuff = false;

		angl.breakForce = brek;
		angl.breakTorque = brekTorque;
	}
	IEnumerator IgnoreAfter (float time)
	{
		yield return new WaitForSeconds(time);
		gaveThumbsup = true;
		ignore = true;
	}

	public bool dontThumbs = false;
    private Vector3 rightEyeRest;
    private Vector3 leftEyeRest;
    private bool quiver = false;
    private float quiverTimer = 0f;

	/// <summary>
	/// The laughing flag blocks new laughs until the clip length has passed. laughingCo is cleared
	/// at the end so spin mode only stops a laugh that is still running.
	/// </summary>
	IEnumerator Laugh (float time)
	{
		laughing = true;
		laugh.Play ();
		laugh.volume = 1f;

		yield return new WaitForSeconds(time);

		laughing = false;
		laugh.Stop();

		laughingCo = null;
	}

	private void LateUpdate ()
	{
		// About half a second after the thumbs-up finishes, fingerTap switches to its second mode
		// from the fingers' current positions, and secondary animations are allowed again.
		if (!fingerTap.mode2)
        {
            if (gaveThumbsup)
            {
                waitTimer+=Time.deltaTime;
                if (waitTimer > 0.5f)
                {
                    fingerTap.mode2 = true;
                    fingerTap.pointerStart2 = fingerTap.pointer.position;
                    fingerTap.middleStart2 = fingerTap.middle.position;

                    disableSecondaryStuff = false;
                }
            }
        }
		// This runs in the first LateUpdate, after animation has posed the bones, so the head and
		// eye offsets are measured from the animated sitting pose.
		if (firstLateUpdate) {
			firstLateUpdate = false;
			m_startingHeadRotation = neckJoint.rotation.eulerAngles;
			m_rightEyeStartingRotation = rightEye.localEulerAngles;
			m_leftEyeStartingRotation = leftEye.localEulerAngles;
		}

		// Rises 2 per second while the right eye is looked at and ignore is off, and falls 3 per
		// second otherwise, clamped to 0–5.
		m_timeStaring = Mathf.Clamp(rightEyeLookObject.GetLookTime () > 0.9f && !ignore ? m_timeStaring + Time.deltaTime*2f : m_timeStaring - Time.deltaTime*3f, 0f, 5f);
		
		if (!gaveThumbsup)
		{
			amount = headLookObject.GetLookTimeDecay();
		}
		else
		{
			// After the thumbs-up, the head turn fades out at 1.5 per second instead of following
			// gaze, so from 1 it reaches 0 in about 0.67 s.
			amount = Mathf.Clamp01(amount - Time.deltaTime*1.5f);
		}
		

		if (!disableSecondaryStuff)
		{
			// The head turn is set in world euler angles every frame, overriding the animation. At
			// amount 1 it adds 6° of pitch and 30° of yaw.
			neckJoint.eulerAngles = m_startingHeadRotation + new Vector3(6f*amount,30f*amount,0f);
		}

		if (!quiver)
		{
			rightEye.localEulerAngles = m_rightEyeStartingRotation + new Vector3(-10f*amount,10f*amount,0f);
		}

		if (quiver)
		{
			quiverTimer += Time.deltaTime;
			rightEye.localEulerAngles = (rightEyeRest + Random.insideUnitSphere * 1f);
			leftEye.localEulerAngles = (leftEyeRest + Random.insideUnitSphere * 1f);

			// The brow's x scale shrinks by 10% of browHeight per second of quivering, down to a
			// floor of 60%. For example, after 2 s it is 0.8 × browHeight.
			browBone.localScale = new Vector3(browHeight*Mathf.Clamp01(1f-Mathf.Clamp(quiverTimer*0.1f,0f ,0.4f)),browBone.localScale.y,browBone.localScale.z);
		}

		timelookatear = Mathf.Clamp(rightEarLookObject.GetLookTime () > 0.9f  ? timelookatear + Time.deltaTime*2f : timelookatear - Time.deltaTime*3f, 0f, 5f);
        // timelookatear gains 2 per second while the ear is looked at, so earScore starts rising
        // after 0.5 s of looking and reaches 1 after 1 s.
        earScore = Mathf.Clamp01(timelookatear-1f);

        // The timer starts at 10 and counts down only in tickle mode. Each laugh schedules the
        // next one 7 to 9 s after it starts.
        if (!laughing && tickleMode && (m_laughTimer < 0f) && !spinMode)
        {
        	animation.Blend("SonicLaugh",1f,0.3f);
        	laughingCo = StartCoroutine(Laugh(animation["SonicLaugh"].length));
        	m_laughTimer = Random.Range(7f,9f);
        }
        if (tickleMode)
        {
	       	m_laughTimer-=Time.deltaTime;
        }

	}
	#endregion

	#region ironsonicbsode
	public void getONknees ()
	{
		animation.Stop("sit");
		animation.CrossFade("sonicsitup");
		animation["sonicsitup"].speed = 0.5f;

		disableSecondaryStuff = true;
	}
	#endregion

	public void MakeEyesQuiver ()
	{
		quiver = true;
	}
}
