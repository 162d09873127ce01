/*
 * Drives a creature that feeds on worms carried by the object named Heron and then lifts the
 * stage. While Heron holds a worm inside the trigger, feedTimer fills, the head stretches toward
 * Heron and the mouth opens. At feedTime the worm passes to the mouth, the timer drains, and at
 * zero the worm is eaten through OnFed. Each eaten worm grows the body, except the one whose count
 * starts Ascend, which raises holder. EatSonic reuses the same timer to swallow Heron itself, and
 * that drain leads to PlayAscensionEnding, its dialogs and the scene change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WormEater : MonoBehaviour {
	public Transform body;
	public Transform eggmanHead;
	public Transform origHeadPos;
	public Transform eggmanMouth;
	public Vector3 mouthClosedPos;
	Vector3 mouthOpenPos;
	public ParticleSystem mouthParticles;

	
	Vector3 headRotOffset= new Vector3(-180,0,90);
	Vector3 headStartScale;
	public float scaleAmt = 1.5f;

	int wormsEaten;
	public int wormsEatToAscend = 8;

	public GameObject ring;
	public Transform ringShooter;
	public float ringShootForce;
	public AnimationCurve headMoveCurve;

	public GameObject worm;
	public Transform wormMouthEnd;
	public Transform wormMouthHoldPos;
	public Vector3 wormMouthRot;
	public Vector3 wormMouthPos;
	public Transform wormSonicEnd;
	public GameObject wormSonic;
	
	public float feedTime = 2f;

	public AudioSource stretchSound;
	public AudioSource scaleSound;
	public AudioSource popSound;

	Transform beak;
	Transform sonicWormEnd;

	public AudioSource music;

	void Start () {
		body.animation["EggmanIdle"].speed = 0.25f;
		headStartScale = eggmanHead.localScale;
		sonic = GameObject.Find("Heron").transform;

		wormSonic.SetActive(false);

		// The open pose is the local position the mouth has in the scene at start; mouthClosedPos
		// comes from the inspector.
		mouthOpenPos = eggmanMouth.localPosition;
		beak = GameObject.Find("Beak").transform;

		sonicWormEnd = GameObject.Find("sonicWormJoint").transform;
		worm.SetActive(false);

		CameraFade.StartAlphaFade (Color.white, true, 10f, 0f); 	
		// During Ascend, holder rises 19.2 units straight up from this position.
		startPos = holder.position;
		endPos = holder.position + Vector3.up * 19.2f;

		ascensionDialog.SetActive(false);
		AscensionUploadWindow.gameObject.SetActive(false);
	}

	bool hasWorm;
	bool popPlayed;
	
	float feedTimer;
	bool sonicInTrigger;
	Transform sonic;

	public ParticleSystem sandDropParticles;
	public ParticleSystem dustParticles;

	public Transform holder;
	Vector3 startPos;
	Vector3 endPos;
	public AudioClip avalancheSound;
	public Transform sonicLandingPos;

	bool isEatingSonic;

	void Update () {
		// Editor-only shortcuts: T starts Ascend, F counts a worm and Z plays the ending.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.T)) {
			StartCoroutine(Ascend());
		}

		Vector3 sonicPos = sonicWormEnd.position;
		sonicPos = sonic.position;


		Vector3 headPos = origHeadPos.position;

		// Filling runs at 1 per second and draining at 0.75 per second, so with feedTime 2 a full
		// timer takes about 2.7 seconds to empty.
		if (sonicInTrigger) {
			feedTimer += 1f * Time.deltaTime;
		} else {
			feedTimer -= .75f *  Time.deltaTime;
			if (mouthParticles.isPlaying) {
				mouthParticles.Stop();
			}
			// Outside the trigger, a held worm becomes visible in the mouth; during EatSonic,
			// wormSonic is shown and pinned to the hold point instead.
			if (!isEatingSonic){
				if (hasWorm){
					worm.SetActive(true);
				}

			} else {
				if (hasWorm){
					wormSonic.SetActive(true);
					wormSonic.transform.position = wormMouthHoldPos.position;
				}
			}

		}


		feedTimer = Mathf.Clamp(feedTimer, 0f, feedTime);

		if (feedTimer <= 0f) {
			// The visibility check means a drained timer with nothing in the mouth does not count
			// as a feeding.
			if (worm.activeSelf || wormSonic.activeSelf) {
				
				wormSonic.SetActive(false);
				worm.SetActive(false);
				hasWorm = false;
				if (isEatingSonic) {
					Debug.Log("ATE SOMNOIC");
					StartCoroutine(PlayAscensionEnding());
				} else {
					OnFed();
				}
			}
		}

		Quaternion rotation = eggmanHead.rotation;
		
		// The head looks from its rest position toward Heron and then slides along that line by
		// the curve of the fill ratio: 0 keeps it at rest, and 1 puts it at Heron.
		rotation.SetLookRotation(sonicPos - origHeadPos.position, Vector3.up);
		rotation *= Quaternion.Euler(headRotOffset);
		eggmanHead.rotation = rotation;
		
		eggmanHead.position = Vector3.Lerp(headPos, sonicPos, headMoveCurve.Evaluate(feedTimer/feedTime));
		
		// While a worm is held, the mouth stays shut whatever the timer is.
		if (hasWorm) {
			eggmanMouth.localPosition = mouthClosedPos;
		} else {
			eggmanMouth.localPosition = Vector3.Lerp(mouthClosedPos, mouthOpenPos, headMoveCurve.Evaluate(feedTimer/feedTime));
		}
	
		// At ratio 0.5 this gives volume 1.5 and pitch 1.25; pitch falls from 2 when empty to 0.5
		// when full.
		stretchSound.volume = (feedTimer / feedTime) * 3;
		stretchSound.pitch = Mathf.Lerp(2,.5f,feedTimer/feedTime);

		// The held worm's mouth end is pinned every frame. Its other end stays on the beak until
		// the timer drops to a quarter of feedTime (0.5 with feedTime 2). At that point it is
		// handed to physics and the pop plays once.
		if (hasWorm && worm.activeSelf) {
			wormMouthEnd.rigidbody.isKinematic = true;
			wormMouthEnd.rotation = Quaternion.Euler(eggmanMouth.rotation.eulerAngles + wormMouthRot);
			wormMouthEnd.position = wormMouthHoldPos.position;

			if (feedTimer <= feedTime * .25f) {
				if (!popPlayed) popSound.Play();
				wormSonicEnd.rigidbody.isKinematic = false;
				popPlayed = true;
			} else {
				wormSonicEnd.rigidbody.isKinematic = true;
				wormSonicEnd.position = beak.position;
				popPlayed = false;
			}
		}



		if (Application.isEditor && Input.GetKeyDown(KeyCode.F)) {
			OnFed();
		}

		if (Application.isEditor && Input.GetKeyDown(KeyCode.Z)) {
			StartCoroutine(PlayAscensionEnding());
		}
	}

	public void OnFed() {
		wormsEaten++;
		// Only the eighth worm (default) raises the ground; later worms grow the body instead of
		// restarting the rise.
		if (wormsEaten == wormsEatToAscend) {
			//ascend
			StartCoroutine(Ascend());
		} else {
			ScaleBody();
			scaleSound.Play();
		}
	}

	void ScaleBody() {

		// Adds scaleAmt on every axis, so each worm grows the body by the same absolute amount
		// rather than by a factor.
		iTween.ScaleAdd(body.gameObject, 
		                iTween.Hash(
			"time",1f,
			"amount",new Vector3(scaleAmt,scaleAmt,scaleAmt),
			"easetype",iTween.EaseType.easeOutElastic));
	}

	public void ShootRing() {
		// The shooter's yaw is randomised before the impulse, so each ring flies off in a new
		// horizontal direction and the shooter keeps that yaw.
		GameObject r = (GameObject) GameObject.Instantiate(ring, ringShooter.position, UnityEngine.Random.rotation);
		r.rigidbody.isKinematic = false;
		Vector3 rot = ringShooter.rotation.eulerAngles;
		rot.y = Random.Range(0f,360f);
		ringShooter.rotation =Quaternion.Euler(rot);
		r.rigidbody.AddForce(ringShooter.forward * ringShootForce, ForceMode.Impulse);
	}

	void OnTriggerStay (Collider other)
	{
		if (other.name.Equals("Heron")){
			SecretSonic s = other.GetComponent<SecretSonic>();
			// Only a Heron carrying a worm starts filling. Once full, the worm is handed over and
			// sonicInTrigger is cleared so that Update starts draining.
			if (s.hasWorm) {
				sonicInTrigger = true;

				if (!mouthParticles.isPlaying) {
					mouthParticles.Play();
				}

				if (feedTimer >= feedTime) {
					FindObjectOfType<EggmanArrow>().SetVisible(false);
					s.hasWorm = false;
					sonicInTrigger = false;
					hasWorm = true;

				}
			}
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.name.Equals("Heron")){
			// Leaving mid-feed lets the timer drain back to zero with no worm handed over, so
			// nothing is eaten.
			sonicInTrigger = false;
		}
	}
	public AudioSource endingSound;



	/// <summary>
	/// Moves Heron to the landing spot over 0.65 s and waits that long. It then lerps holder from
	/// startPos to endPos over 12 seconds while the camera shakes for the same span.
	/// </summary>
	public IEnumerator Ascend() {
		iTween.MoveTo(sonic.gameObject, iTween.Hash(
			"position",sonicLandingPos.position,
			"time",.65f,
			"easetype",iTween.EaseType.easeOutQuad));

		dustParticles.Play();
		sandDropParticles.Play();
		AudioSource.PlayClipAtPoint(avalancheSound, Vector3.zero);
		music.volume = 0f;

		yield return new WaitForSeconds(.65f);

		float animTime = 12f;
		float animTimer = 0;

		FindObjectOfType<SmoothFollowCamera>().Shake(animTime, 2f);

		while (animTimer < animTime) {
			holder.position = Vector3.Lerp(startPos, endPos, animTimer/animTime);
			animTimer += 1f * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(1f);

	}
	public void EatSonic() {
		StartCoroutine(EatingSonic());
	}

	/// <summary>
	/// Hides Heron's own worm and sets its hasWorm so the loop below runs. Each call multiplies
	/// feedTime by 1.5 (2 becomes 3).
	/// </summary>
	IEnumerator EatingSonic() {
		Debug.Log("Eating sonic");
		SecretSonic sonic = FindObjectOfType<SecretSonic>();
		sonic.worm.transform.position = Vector3.one * 999;
		sonic.hasWorm = true;
		foreach (Renderer r in sonic.worm.GetComponentsInChildren<Renderer>()) {
			r.enabled = false;
		}

		SmoothFollowCamera cam = FindObjectOfType<SmoothFollowCamera>();
		feedTime *= 1.5f;

		Vector3 off = cam.offset;
		off.z *= .75f;
		off.y += .5f;
		cam.offset = off;

		// The trigger state is forced on every frame with the collider off, so filling continues
		// without the trigger. When full, Heron is hidden, the camera follows wormSonic, and
		// clearing hasWorm ends the loop.
		while (sonic.hasWorm) {
			collider.enabled = false;
			sonicInTrigger = true;
			isEatingSonic = true;
			FindObjectOfType<PlatformCharacterController>().allowInput = false;
			if (!mouthParticles.isPlaying) {
				mouthParticles.Play();
			}

			if (feedTimer >= feedTime) {
				sonicInTrigger = false;
				sonic.hasWorm = false;
				hasWorm = true;
				cam.target = wormSonic;

				off = cam.offset;
				off.z *= .5f;
				off.y += .5f;
				cam.offset = off;

				foreach (Renderer r in sonic.gameObject.GetComponentsInChildren<Renderer>()) {
					r.enabled = false;
				}
			}
			yield return new WaitForEndOfFrame();
		}

	}

	public void DoAscend() {
		StartCoroutine(PlayAscensionEnding());
	}

	public GameObject ascensionDialog;
	public Text ascensionDialogText;
	public float endingFadeTime = 10f;

	/// <summary>
	/// The camera climbs 0.065 per frame, so the total rise depends on frame rate: about 40 units
	/// over 10.25 s at 60 fps.
	/// </summary>
	IEnumerator PlayAscensionEnding() {
		music.volume = 0;
		CameraFade.StartAlphaFade (Color.white, true, endingFadeTime, 0f); 
		scaleSound.Play();
		endingSound.Play();
		TorvaBexEasing.EaseLocalScaleTo (PowersInputPanel.transform, new Vector3(1, 0, 1), 0.25f, TorvaBexEasing.EaseType.EaseOutCirc);
		SmoothFollowCamera cam = FindObjectOfType<SmoothFollowCamera>();
		
		float timer = 0;

		while (timer < endingFadeTime + 0.25f) {
			timer += 1f * Time.deltaTime;
			cam.offset.y += 0.065f;
			yield return new WaitForEndOfFrame();
		}
		cam.offset.z = 9999;
		cam.offset.y = 999999;

		yield return new WaitForSeconds(4f);

		ShowAscensionDialog();
	}

	void ShowAscensionDialog() {
		ascensionDialog.SetActive(true);
		// Adds one because SecretDataTracker.OnAscend only records the ascension after the dialog
		// is clicked.
		ascensionDialogText.text = "Sonic Has Ascended!!\nYou have " + (SecretDataTracker.GetNumAscended() + 1).ToString() + " Ascensions";
		iTween.ScaleFrom(ascensionDialog, iTween.Hash("x",0f, "time",.65f, "easetype", iTween.EaseType.easeOutElastic));
		AudioSource.PlayClipAtPoint(dialogSound, Vector3.zero);
	}

	public void OnClickedAscensionDialog() {
		AudioSource.PlayClipAtPoint(dialogSound, Vector3.zero);

		ascensionDialog.SetActive(false);
		ShowAscensionUploadDialog();

		SecretDataTracker.OnAscend();
	}

	public AudioClip dialogSound;

	public GameObject PowersInputPanel;

	public AscensionUploadDialog AscensionUploadWindow;

	public void ShowAscensionUploadDialog()
	{
		// The callback ignores success, so the scene is left either way.
		AscensionUploadWindow.ShowDialog(delegate(bool success){
			LeaveScene();
		},null);
	}

	void LeaveScene() {
		Application.LoadLevel("secretgamelogin");
	}

}
