using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Drives a scripted camera-and-character sequence once the player has looked at the zoom target.
/// Update advances a timeline clock, overallTime, and fires each stage once through the flags one
/// to five. The stages start coroutines that fade characters, ground, audio, ocean and colours, and
/// that move the camera between key frames.
/// </summary>
public class Roommate_Void : MonoBehaviour
{
	public Renderer normalManMats;
	public Renderer sonicManMats;
	public Renderer[] walkingMats;
	
	public Animator sonicMan;
    public Animator normMan;

	private float overallTime;

	private bool m_doneFade;
	public Roommate_LookObject zoom;

	private float[] startPreSonic;

	private float speed;

	/// <summary>
	/// m_flickerTimer starts at 1, so after activation normalManMats flickers for one second before
	/// the zoom target is shown.
	/// </summary>
	private float m_time,m_flickerTimer = 1;
	public gamescript game;
	public Transform m_camTrans;

	public GameObject[] thingstoturnoff;
	
	public Transform phoneOne;
	
	private GameObject oceanWave;

    /// <summary>
    /// The ocean world is switched on first because GameObject.Find only returns active objects.
    /// Once "Ocean Grid" and its shared material are cached, everything is switched off again,
    /// including this object, so Update does nothing until this object is reactivated.
    /// </summary>
    public void Start()
    {
		oceanWorld.gameObject.SetActive(true);
		ocean.TorvabexStart ();
		oceanWave = GameObject.Find("Ocean Grid").gameObject;
		oceanMat = oceanWave.renderer.sharedMaterial;
		oceanWave.layer = LayerMask.NameToLayer ("CamcorderUI");
		oceanWave.SetActive(false);
		oceanWorld.gameObject.SetActive(false);
		gameObject.SetActive (false);
    }

	public AudioSource ringPickUp;
	public void RingSound()
	{
		ringPickUp.Play ();
	}

	public AudioLowPassFilter lowpass;
	public AudioSource sonicMusic;

	public Roommates_Sound sounds;

	private bool neveragain;
	public bool begun = false;

	/// <summary>
	/// Runs at most once because neveragain is set at the end. It hides the second character and
	/// the ground, freezes normMan on the first frame of "fetal", and attaches cameraFaker, still
	/// hidden, just in front of the given camera.
	/// </summary>
	public void TorvaBexStart(Transform cameraTran)
	{
		if (neveragain)
		{
			return;
		}

		sonicManMats.enabled = false;
        for (int i = 0; i < sonicManMats.materials.Length; i++)
            sonicManMats.materials[i].SetFloat("_Pre", 0);

		cameraFaker.renderer.enabled = false;
		cameraFaker.parent = cameraTran;
		cameraFaker.localPosition = Vector3.forward * 0.05f;
		cameraFaker.localRotation = Quaternion.identity;

		m_camTrans = cameraTran;

		normMan.Play ("fetal");
		normMan.speed = 0;

        for (int i = 0; i < walkingMats.Length; i++)
            walkingMats[i].enabled = false;
        zoom.gameObject.SetActive(false);
        // keyFrameOne is the first target the camera moves toward; the timeline clock starts
        // counting only near it.
        keyTarget = keyFrameOne.transform;
		neveragain = true;
	}

	private bool spinMode;
	public Transform spinPoint;

	public Transform keyTarget;

	public Transform sonicLeftFoot;
	public Transform sonicRightFoot;
	public Transform nudeLeftFoot;
	public Transform nudeRightFoot;

	private float m_spinModeSpeed = 490;

	private bool slf, srf, nlf,nrf;

	public Transform midFour;
	private bool hitMidFour;

	private bool stopMoving;

	private float m_flickTime;

	public Roommates_Finger finger;

	private bool m_fadeStarted;

	private bool one, two, three, four, five;

	public float m_realSpeed;

	public Transform cameraFaker;

	public Camera keyFrameOne;
	public Camera keyFrameTwo;
	public Camera keyFrameThree;

	public Transform lookPoint;

	private int position;

	private float m_veryOverallTimer;

	private int lowPassCutoff = 22000;
	
    void Update()
    {
		// The visible speed eases toward speed at about three times per second. m_time integrates
		// it to scroll the ground texture, so speed changes ramp smoothly instead of jumping.
		m_realSpeed = Mathf.Lerp (m_realSpeed, speed, Time.deltaTime * 3);
		m_time += Time.deltaTime * m_realSpeed;

		for (int i = 0; i < walkingMats.Length; i++)
			walkingMats[i].material.SetTextureOffset ("_node_8550", new Vector2 (m_time, 0));

		if (m_flickerTimer >= 0)
		{
			m_flickerTimer -= Time.deltaTime;
			
			m_flickTime += Time.deltaTime;
			if (m_flickTime > 0.1f)
			{
				m_flickTime = 0;
				normalManMats.enabled = !normalManMats.enabled;
			}
			// Whatever state the toggling left the renderer in, it is forced back on when the
			// flicker ends, just as zoom becomes lookable.
			if (m_flickerTimer < 0)
			{
				normalManMats.enabled = true;
				zoom.gameObject.SetActive(true);
			}
		}


        if (zoom.IsLooking() && m_flickerTimer < 0)
        {

			game.cam.SetFov(20, 23, 0.03f, 2.5f, false);

            // After 0.7 s of looking, the sequence starts. cameraFaker moves under the rendering
            // camera (its first child on the Oculus path), mouse look is disabled, and the listed
            // objects are hidden.
            if (zoom.GetLookTime() > 0.7f)
            {				
				begun = true;
				if (game.cam.IsOcculus) cameraFaker.parent = game.cam.transform.GetChild(0);
				else cameraFaker.parent = game.cam.transform ;
                cameraFaker.localPosition = Vector3.forward * 0.05f;
                cameraFaker.localEulerAngles = new Vector3(-90, 0, 0);
                cameraFaker.renderer.enabled = true;
                zoom.collider.enabled = false;
			
				for (int i = 0; i < thingstoturnoff.Length; i++)
				{
					thingstoturnoff[i].SetActive (false);
				}

				if (m_camTrans.GetComponent <SmoothMouseLook>() != null)
				m_camTrans.GetComponent <SmoothMouseLook>().enabled = false;

				if (game.cam.IsOcculus)
				{
					game.cam.ovrCamController.coolboys = true;
					m_camTrans = m_camTrans.parent;
				}
               
            }
						
        }

		if (begun)
		{
			// The cutoff drops 1000 Hz per frame rather than per second. From 22000 it reaches
			// 2000 after 20 frames and then stays there.
			if (lowPassCutoff > 2000)
			{
				lowPassCutoff -= 1000;
			}
			
			voidSound.GetComponent<AudioLowPassFilter>().enabled = true;
			voidSound.GetComponent<AudioLowPassFilter>().cutoffFrequency = lowPassCutoff;

			// This uses the timer value from before this frame's increment. Over 5 s the first two
			// arguments ramp from 20 and 23 to 100 and 111, for example 60 and 67 at 2.5 s.
			game.cam.SetFov(20 + (80 * (m_veryOverallTimer / 5)), 23 + (88*(m_veryOverallTimer / 5)) , 0.03f, 1f, false);
			m_veryOverallTimer =  Mathf.Clamp(m_veryOverallTimer += Time.deltaTime, 0, 5);

			float endFootHeight = 1.942333f;

			if (!m_doneFade)
			{
				// Footsteps are edge-triggered: the flag is re-armed while the foot is above the
				// threshold, and a sound plays only on the frame the foot drops below it. The
				// right foot uses a threshold 0.38 lower. Sonic's feet are tracked until Fade sets
				// m_doneFade; after that the other rig's feet are tracked.
				if (sonicLeftFoot.position.y < endFootHeight)
				{
					if (slf)
						sounds.PlayFootSteps(stepPitch,stepVolume);
					
					slf = false;
				} else
				{
					slf = true;
				}

				if (sonicRightFoot.position.y < endFootHeight - 0.38f)
				{
					if (srf)
						sounds.PlayFootSteps (stepPitch, stepVolume);
					
					srf = false;
				} else
				{
					srf = true;
				}
			} else
			{
				if (nudeLeftFoot.position.y < endFootHeight)
				{
					if (nlf)
					{
						// isGrassNow becomes true halfway through MorphToGreen and switches the
						// step sound to grass.
						if (!isGrassNow)
							sounds.PlayFootSteps(stepPitch, stepVolume);
						else
							sounds.PlayGrass(stepPitch, stepVolume);
					}
					nlf = false;
				} else {
					nlf = true;
				}
				
				if (nudeRightFoot.position.y < endFootHeight - 0.38f)
				{
					if (nrf)
					{
						if (!isGrassNow)
							sounds.PlayFootSteps (stepPitch, stepVolume);
						else
							sounds.PlayGrass (stepPitch, stepVolume);
					}
					nrf = false;
				} else
				{
					nrf = true;
				}
			}
            if (position == 0 && !stopMoving)
            {
				// For every target except keyFrameFour, the camera keeps facing lookPoint and
				// drifts toward the target at 0.4 × deltaTime per frame.
				if (keyTarget != keyFrameFour)
				{
					m_camTrans.LookAt(lookPoint.position);
					m_camTrans.position = Vector3.Lerp(m_camTrans.position, keyTarget.position, Time.deltaTime * 0.4f);
				} else
				{

						// The final approach has two legs. The camera heads to midFour until its
						// height falls below 2.84, then heads to keyFrameFour, while rotation and
						// FOV converge to keyFrameFour's own camera.
						if (!hitMidFour)
						{
							m_camTrans.position = Vector3.Lerp (m_camTrans.position, midFour.position, Time.deltaTime * 1.4f);
							if (m_camTrans.position.y < 2.84f)
							{
								hitMidFour = true;
							}
						} else
						{
						m_camTrans.position = Vector3.Lerp (m_camTrans.position, keyTarget.position, Time.deltaTime * 1.4f);
						}

					m_camTrans.rotation = Quaternion.Slerp(m_camTrans.rotation, keyFrameFour.rotation, Time.deltaTime);
					
					game.cam.SetFov(keyFrameFour.camera.fieldOfView, keyFrameFour.camera.fieldOfView + 7, 0, 0, false);
				
					// A negative dot product means the camera lies on the side of the screen's
					// plane that secondTvScreen.up points toward. Once that holds, cameraFaker is
					// hidden and endTvRoom is shown, every frame.
					if (Vector3.Dot(secondTvScreen.up, secondTvScreen.position - m_camTrans.position) < 0)
					{
						cameraFaker.gameObject.SetActive (false);
						endTvRoom.SetActive(true);
						
					}
					
					// Arrival within 0.02 units ends all camera movement through stopMoving and
					// calls finger.Goal.
					if (Vector3.Distance(m_camTrans.position, keyFrameFour.position) < 0.02f)
					{
						finger.Goal ();
						stopMoving = true;
					}
				}
            }

			// The timeline clock advances only while the camera is within 0.3 units of keyTarget.
			// Whenever the target changes, the later stages wait until the camera has caught up.
			if (Vector3.Distance(m_camTrans.position, keyTarget.position) < 0.3f)
			{
				overallTime += Time.deltaTime;
				// groundFadePending makes the ground fade and the animation start happen only once.
				if (overallTime > 1 && groundFadePending)
				{
					groundFadePending = false;
					normMan.speed = 1;
					sonicMan.speed = 1;
					StartCoroutine(FadeInGround());
				}
			}

			// The stages trigger cumulatively on overallTime: running at 7, the character fade at
			// 9, sprint at 10, the world effects at 12, the dive at 14 and the final target at 18.
			// Each flag keeps its stage from repeating.
			if (overallTime > 7 && !one)
			{
				one = true;
				normMan.CrossFade("running", 0.2f);
				sonicMan.CrossFade("running", 0.2f);
				speed = 5.5f;
			}

			if (overallTime > 9 && !m_fadeStarted)
			{
				m_fadeStarted = true;
				StartCoroutine(Fade());
			}
			if (overallTime > 10 && !two)
			{
				two = true;
				normMan.CrossFade("sprint", 0.2f);
				sonicMan.CrossFade("sprint", 0.2f);

				StartCoroutine(SetCam());
				speed = 10.5f;
			}
			if (overallTime > 12 && !three)
			{
				three = true;

				StartCoroutine(StartMusic());
                StartCoroutine(StartOceanWorld());
				StartCoroutine (SpawnTrees ());
				StartCoroutine(RingSpawner());
				StartCoroutine(MorphToGreen());
			}
			if (overallTime > 14 && !four)
			{
				four = true;

				normMan.CrossFade("dive", 0.1f);
				sonicMan.CrossFade("dive", 0.1f);

				speed = 15.5f;

				// iTween moves sonicMan over 0.4 s, which matches the delay in Spin, so spinning
				// begins as the move ends.
				iTween.MoveTo(sonicMan.gameObject, new Vector3(-1.808f, 2.2f, -5.3686f), 0.4f);

				keyTarget = keyFrameThree.transform;

				StartCoroutine(Spin());
				StartCoroutine(TransPhone());
			}
			if (overallTime > 18 && !five)
			{
				five = true;

				keyTarget = keyFrameFour;


				StartCoroutine (FadeRngs ());
			}
			// Spin speed starts at 490 degrees per second and grows by 40 each second, rotating
			// about the local x axis.
			if (spinMode)
			{				
				m_spinModeSpeed += Time.deltaTime * 40f;
				sonicMan.transform.Rotate(m_spinModeSpeed * Time.deltaTime, 0, 0);
			}
		}
    }

	/// <summary>
	/// Each 0.02 s step lowers time by 0.02 until it reaches 0.1, about 45 steps. Music, ring and
	/// footstep volume end near 0.1 and pitch near 0.73. time2 falls more slowly, leaving the
	/// lowpass cutoff near 22000 × 0.46 ≈ 10100 Hz.
	/// </summary>
	private IEnumerator FadeRngs()
	{
		float time = 1;
		float time2 = 1;
		while (time > 0.1f)
		{
			time -= 0.020f;
			time2 -= 0.012f;

			sonicMusic.volume = time;
			ringPickUp.volume = time;
			sonicMusic.pitch = Mathf.Lerp (0.7f, 1, time);
			ringPickUp.pitch = Mathf.Lerp (0.7f, 1, time);
			stepVolume = time;
			stepPitch = Mathf.Lerp (0.7f, 1, time);
			lowpass.cutoffFrequency = 22000 * time2;
			yield return new WaitForSeconds (0.02f);
		}
		
	}

	private void StartWalking()
	{
		normMan.CrossFade("walking", 0.2f);
		sonicMan.CrossFade("walking", 0.2f);
		speed = 2.5f;
	}

	private bool oceanMode;
	public GameObject oceanWorld;
	public OceanSurfaceEffects.Ocean ocean;
	public Material oceanMat;

	/// <summary>
	/// The ocean colour fades from transparent black to the colour it had at start over about 50
	/// steps. Clamp01 keeps float drift past 1 from overshooting. The change is written to the
	/// shared material.
	/// </summary>
	private IEnumerator StartOceanWorld()
	{
		yield return new WaitForSeconds(1f);
		oceanWorld.gameObject.SetActive(true);
		oceanWave.SetActive(true);
		
		Color startColor = oceanMat.GetColor("_SeaColor");
		
		oceanMat.SetColor("_SeaColor", Color.black);

		float timer = 0;

		Color superBlack = new Color(0,0,0,0);

		while (timer < 1)
		{
			timer += 0.02f;
			oceanMat.SetColor("_SeaColor", Color.Lerp(superBlack, startColor, Mathf.Clamp01(timer)));
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	private IEnumerator StartMusic()
	{
		float vol = 0;
		
		sonicMusic.Play ();
		
		while (vol < 1)
		{
			sonicMusic.volume = vol;
			vol += 0.02f;
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	public GameObject palm;
	public Transform palmSpawner;


	/// <summary>
	/// This loop and RingSpawner never end on their own; they stop only when the coroutine host is
	/// disabled or destroyed.
	/// </summary>
	private IEnumerator SpawnTrees()
	{
		while (true)
		{
			GameObject tree = Instantiate(palm, palmSpawner.position, Quaternion.identity) as GameObject;

			tree.GetComponent<PalmTrees_Roommate>().enabled = true;

			yield return new WaitForSeconds(3f);
		}
	}

	private IEnumerator RingSpawner()
	{
		while(true)
		{
			// The spawn-point object itself is the template. Each clone has its Roommate_VoidRing
			// enabled, and clones appear at random 0.5–1.3 s intervals.
			GameObject ring = Instantiate(ringSpawnPoint, ringSpawnPoint.transform.position, ringSpawnPoint.transform.rotation) as GameObject;
			
			ring.GetComponent<Roommate_VoidRing>().enabled = true;

			yield return new WaitForSeconds(UnityEngine.Random.RandomRange(0.5f, 1.3f));
		}
	}

	public Material mask;

	public Renderer topWalk, sideWalkOne,sideWalkTwo;

	bool isGrassNow;

	public GameObject endTvRoom;

	public GameObject ringSpawnPoint;

	float stepVolume = 1, stepPitch = 1;

	public Transform keyFrameFour;

	public Transform secondTvScreen;

	public AudioSource voidSound;

	private bool groundFadePending = true;

	/// <summary>
	/// Over about 50 steps the void sound fades out while the walkway colours and the cameraFaker
	/// gradient blend toward their targets. Base colours are read from the shared material but
	/// written to per-renderer instances.
	/// </summary>
	private IEnumerator MorphToGreen()
	{
		yield return new WaitForSeconds (1f);

		float m_timer = 0;
		
		Color baseTop = cameraFaker.renderer.sharedMaterial.GetColor ("_TopGrad");
		Color baseBottom = cameraFaker.renderer.sharedMaterial.GetColor ("_BottomGrad");
		
		Color tarTop = new Color (72/255f, 72/255f, 154/255f, 1);
		Color tarBottom = new Color (0, 1, 234/255f, 1);
		
		while (m_timer < 1)
		{
			m_timer += 0.02f;
			voidSound.volume = 1 - m_timer;

			if (m_timer > 0.5f)
			{
				isGrassNow = true;
			}
			
			topWalk.material.SetColor ("_Colorr", Color.Lerp (Color.white, Color.green, m_timer));
			sideWalkOne.material.SetColor ("_Colorr", Color.Lerp (Color.white, Color.yellow, m_timer));
			
			cameraFaker.renderer.material.SetColor ("_TopGrad", Color.Lerp (baseTop, tarTop, m_timer));
			cameraFaker.renderer.material.SetColor ("_BottomGrad", Color.Lerp (baseBottom, tarBottom, m_timer));
			yield return new WaitForSeconds (0.02f);
		}

		voidSound.Stop ();
	}
	
	/// <summary>
	/// Fires 2.4 s after the sprint stage. The dive stage also sets this target, whichever comes
	/// first.
	/// </summary>
	private IEnumerator SetCam()
	{
		yield return new WaitForSeconds(2.4f);
		keyTarget = keyFrameThree.transform;
	}
	
	private IEnumerator Spin()
	{
		yield return new WaitForSeconds(0.4f);
		spinMode = true;
	}
	
	/// <summary>
	/// The phone starts 12 units below its placed position and eases up to it, with
	/// TorvaBexEasing.EaseOutExpo shaping the factor. It rings only after the motion loop finishes.
	/// </summary>
	private IEnumerator TransPhone()
	{
		yield return new WaitForSeconds(3.02f);
		
		Vector3 endPosOne = phoneOne.position;
		phoneOne.position -= Vector3.up * 12;

		Vector3 startPosOne = phoneOne.position;
		
		phoneOne.gameObject.SetActive(true);
		
		float time = 0;
		while (time < 1)
		{
			phoneOne.position = TorvaBexEasing.Ease(startPosOne, endPosOne, TorvaBexEasing.EaseOutExpo(0, 1, time));
			time += 0.02f;
			yield return new WaitForSeconds(0.02f);
		}
		phoneOne.audio.Play();
	}
	
	/// <summary>
	/// t falls 0.09 per step from 1, giving 12 toggles over about 1.08 s. The renderers are then
	/// forced on so that an odd toggle count cannot leave them hidden.
	/// </summary>
	private IEnumerator FadeInGround()
	{
		yield return new WaitForSeconds(1.2f);
		float t = 1;
		
		while (t > 0)
		{
			for (int i = 0; i < walkingMats.Length; i++)
				walkingMats[i].enabled = !walkingMats[i].enabled;
			t -= 0.09f;
			yield return new WaitForSeconds(0.09f);
		}
		
		for (int i = 0; i < walkingMats.Length; i++)
			walkingMats[i].enabled = true;
		
		StartWalking();
	}
	
	/// <summary>
	/// The first character's _Pre falls from 100 to 2. After a 0.42 s pause it is hidden and
	/// m_doneFade switches footstep tracking. The second character then appears and its _Pre rises
	/// from 2 to 100.
	/// </summary>
	private IEnumerator Fade()
	{
		float t = 0;
		while (t < 1)
		{
			t += 0.02f;
			
			for (int i = 0; i < normalManMats.materials.Length; i++)
			{
				normalManMats.materials[i].SetFloat("_Pre", Mathf.Lerp(100, 2, TorvaBexEasing.EaseOutExpo(0, 1, t)));
			}
			
			yield return new WaitForSeconds(0.02f);
		}

		yield return new WaitForSeconds(0.42f);

		for (int i = 0; i < normalManMats.materials.Length; i++)
		{
			normalManMats.materials[i].SetFloat("_Pre", 0);
		}

		normalManMats.enabled = false;

		m_doneFade = true;

		sonicManMats.enabled = true;

		for (int i = 0; i < sonicManMats.materials.Length; i++)
        {
            sonicManMats.materials[i].SetFloat("_Pre", 2);
        }

		t = 0;

		while (t < 1)
        {
            t += 0.02f;
            
            for (int i = 0; i < sonicManMats.materials.Length; i++)
            {
                sonicManMats.materials[i].SetFloat("_Pre", Mathf.Lerp(2, 100, TorvaBexEasing.EaseInExpo(0, 1, t)));
            }
            
            yield return new WaitForSeconds(0.02f);
        } 
            
    }
    
}
