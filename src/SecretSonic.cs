/*
 * Controls the player's abilities and worm carrying. hasWorm drives the carried worm's visibility.
 * Quacking works only when no worm is carried, and it pings every worm and dialogue trigger within
 * wormQuackDist. Touching an object named "worm" picks it up and shows the EggmanArrow. The speed
 * and search spells unlock once the saved ascension count reaches their thresholds, and each uses
 * countdown timers that Update drains and that tint the spell buttons. Falling below y = -50 makes
 * WormEater ascend and deactivates this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SecretSonic : MonoBehaviour {

	public GameObject worm;

	public AudioSource pluckSound;
	public AudioSource stepSound;
	public AudioSource quackSound;

	public AudioClip startingClip;

	public float stepSoundRandom = 0.5f;

	public ParticleSystem quackParticle;

	private SecretWorm[] worms;
	private SecretDialogueTrigger[] dialogueTrigs;

	public float wormQuackDist = 2f;

	public ParticleSystem speedSpellParticle;
	public ParticleSystem speedTrailParticle;
	public AudioClip speedSpellSound;

	/// <summary>
	/// With the defaults, speed unlocks at 3 or more ascensions and search at 10 or more.
	/// </summary>
	public int ascensionsToUnlockSpeed = 3;
	public int ascensionsToUnlockSearch = 10;

	private bool speedUnlocked;
	private bool searchUnlocked;

	private EventSystem _eventSystem;

	public bool hasWorm = true;

	public LineRenderer searchLine;
	public float searchMaxTime;
	private float searchTimer;
	public Image searchButton;
	private Color searchButtonOrigColor;

	public float speedSpellTime = 5f;
	public float speedCooldownMax = 4f;

	private float speedSpellTimer;
	private float speedCooldownTimer;

	private bool speedActive;
	private bool speedCoolingDown;

	public Image speedButton;
	private Color speedButtonOrigColor;

	void Start () {
		quackParticle.loop = false;

		AudioSource.PlayClipAtPoint(startingClip, Vector3.zero);
		
		_eventSystem = FindObjectOfType<EventSystem>();

		speedSpellParticle.Stop();
		speedTrailParticle.Stop();

		speedButtonOrigColor = speedButton.color;
		searchButtonOrigColor = searchButton.color;

		// Delayed so that worms created in other Start calls, such as SecretWormSpawner's, exist
		// when collected; until then worms and dialogueTrigs are null.
		Invoke("FindWorms", 0.1f);

		if (SecretDataTracker.GetNumAscended() >= ascensionsToUnlockSpeed) {
			speedUnlocked = true;
		} else {
			speedButton.color = Color.gray;
		}
		if (SecretDataTracker.GetNumAscended() >= ascensionsToUnlockSearch) {
			searchUnlocked = true;
		} else {
			searchButton.color = Color.gray;
		}
	}

	void FindWorms() {
		worms = FindObjectsOfType<SecretWorm>();
		dialogueTrigs = FindObjectsOfType<SecretDialogueTrigger>();
	}
	
	void Update () {
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha0)) {
			SecretDataTracker.ResetAscensions();
		}

		if (hasWorm) {
			worm.SetActive(true);
		} else {
			worm.SetActive(false);
		}

		// A mouse click quacks only when the pointer is not over a UI element, so clicks on the
		// spell buttons do not also quack.
		if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.J) || (!_eventSystem.IsPointerOverGameObject() && Input.GetMouseButtonDown(0))) {
			Quack();
		}

		if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.K)) {
			TryCastSpeed();
		}
		if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.L)) {
			TryCastSearch();
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("secretgamelogin");
		}
		
		// Deactivating this object stops Update, so the ascension is triggered once.
		if (transform.position.y < -50f) {
			FindObjectOfType<WormEater>().DoAscend();
			gameObject.SetActive(false);
		}

		// With the defaults, the 4 s cooldown ends before the 5 s spell, so speed can be recast in
		// its last second, which resets both timers.
		if (speedCooldownTimer > 0) {
			speedCooldownTimer -= 1f * Time.deltaTime;
		} else {
			if (speedCoolingDown) {
				speedCoolingDown = false;
				speedButton.color = speedButtonOrigColor;
			}
		}

		if (speedSpellTimer > 0f) {
			speedSpellTimer -= 1f * Time.deltaTime;
		} else {
			if (speedActive) {
				speedActive = false;
				speedTrailParticle.Stop();

				FindObjectOfType<PlatformCharacterController>().isRunning = false;
				Debug.Log("stopped speed");
			}
		}

		if (searchUnlocked) {
			if (searchTimer > 0f) {
				searchTimer -= 1f * Time.deltaTime;
				Color searchStartColor = Color.white;
				Color searchEndColor = Color.yellow;
				// The line fades linearly: with a searchMaxTime of 2 and 1 s left, alpha is 0.5.
				float searchAlpha = searchTimer / searchMaxTime;
				
				searchStartColor.a = searchAlpha;
				searchEndColor.a = searchAlpha;
				
				searchLine.SetColors(searchStartColor, searchEndColor);

				searchButton.color = Color.gray;
			} else {
				searchButton.color = searchButtonOrigColor;
			}
		} else {
			searchButton.color = Color.gray;
		}
	}

	public void TryCastSearch() {
		// A new search is possible only after the previous line has fully faded.
		if (searchUnlocked && searchTimer <= 0) {
			CastSearch();
		}
	}

	public void CastSearch() {
		float minDist = float.PositiveInfinity;
		int nearestWorm = -1;
		
		for (int i = 0; i < worms.Length; i++) {
			float d = Vector3.Distance(worms[i].transform.position, transform.position);
			// Only buried worms count, and the nearest one wins.
			if (worms[i].GetBuried() && d < minDist) {
				minDist = d;
				nearestWorm = i;
			}
		}
		
		Debug.Log("nearest worm: " + nearestWorm.ToString());

		// With no buried worm the timer is not started, so search can be tried again straight
		// away.
		if (nearestWorm < 0) {
			return;
		}
		
		searchLine.SetPosition(0, transform.position);
		searchLine.SetPosition(1, worms[nearestWorm].transform.position);

		searchTimer = searchMaxTime;

		pluckSound.Play();
	}

	public void TryCastSpeed() {
		if (speedUnlocked && !speedCoolingDown) {
			CastSpeed();
		}
	}

	void CastSpeed() {
		speedCooldownTimer = speedCooldownMax;
		speedSpellTimer = speedSpellTime;

		speedActive = true;
		speedCoolingDown = true;

		speedSpellParticle.Emit(1);
		pluckSound.Play();

		speedButton.color = Color.gray;

		speedTrailParticle.Play();

		FindObjectOfType<PlatformCharacterController>().isRunning = true;
	}

	public void OnFootLand() {
		stepSound.pitch = 1f + Random.Range(0f, stepSoundRandom);
		stepSound.Play();
	}

	public void Quack() {
		// Quacking does nothing while a worm is carried.
		if (hasWorm) return;

		quackSound.Play();
		quackParticle.Emit(1);

		foreach (SecretWorm w in worms) {
			if (Vector3.Distance(w.transform.localPosition, transform.position) < wormQuackDist) {
				w.OnPing();
			}
		}

		foreach (SecretDialogueTrigger dialog in dialogueTrigs) {
			if (Vector3.Distance(dialog.transform.position, transform.position) < wormQuackDist) {
				dialog.OnPing();
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		// A worm is picked up only when none is carried; the touched worm object is deactivated.
		if (!hasWorm) {
			if (other.name.Equals("worm")) {
				Debug.Log("Hit Worm");
				hasWorm = true;
				other.gameObject.SetActive(false);

				pluckSound.Play();

				FindObjectOfType<EggmanArrow>().SetVisible(true);
			}
		}
	}

}
