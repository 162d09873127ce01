/*
 * Lets the player summon a single reusable ball when unlocked, resetting and regrowing it at a
 * spawn point and fading an icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FuckballController : MonoBehaviour
{
	public bool hasFuckball;
	public Image fuckballIcon;
	public GameObject fuckball;
	public Transform spawnPoint;
	public ParticleSystem spawnParticle;

	public AudioClip spawnClip;

	private GameObject _myFuckball;

	private Vector3 _startScale;

	private bool _fuckballUnlocked = true;
	// Use this for initialization
	void Start()
	{
		// Unlock state comes from saved secret data; without it the icon is cleared and Z does
		// nothing.
		_fuckballUnlocked = SecretDataTracker.GetHasFuckball();
		hasFuckball = _fuckballUnlocked;
		if (_fuckballUnlocked)
		{
			fuckballIcon.CrossFadeAlpha(1f, 4f, false);
		}
		else
		{
			fuckballIcon.color = Color.clear;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (_fuckballUnlocked && Input.GetKeyDown(KeyCode.Z))
		{
			TrySpawnFuckball();
		}
	}

	public void TrySpawnFuckball()
	{
		if (_fuckballUnlocked)
		{
			if (_myFuckball == null)
			{
				// An instance is created only when none exists; later summons reuse and move it.
				_myFuckball = Instantiate(fuckball) as GameObject;
			}

			// Velocity is zeroed so a reused ball does not keep its previous motion.
			_myFuckball.rigidbody.velocity = Vector3.zero;
			// Spawn grows the ball back to the prefab's size, even when a summon cuts a growth short.
			_startScale = fuckball.transform.localScale;
			_myFuckball.transform.localScale = Vector3.zero;
			_myFuckball.transform.position = spawnPoint.position;
			StartCoroutine(Spawn());
			spawnParticle.Play();
			hasFuckball = false;

			fuckballIcon.CrossFadeAlpha(0f, 0.5f, false);
		}
	}

	IEnumerator Spawn()
	{
		AudioSource.PlayClipAtPoint(spawnClip, Vector3.zero);
		// The grow tween begins a frame after the sound, scaling from zero to the prefab scale in
		// 0.56 s.
		yield return null;
		iTween.ScaleTo(_myFuckball,
			iTween.Hash(
			"scale",
			_startScale,
			"time",
			0.56f,
			"easetype",
			iTween.EaseType.easeOutElastic,
			"islocal",
			true
			));
	}
}
