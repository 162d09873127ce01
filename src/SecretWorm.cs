/*
 * Buries a worm and brings it back up. SetStartPos remembers the spawn point and sinks the worm 2
 * units. The first OnPing stops its particles, plays a sound and bounces it back to the spawn
 * point over 0.65 seconds; later pings do nothing.
 */
using UnityEngine;

public class SecretWorm : MonoBehaviour {

	public ParticleSystem particles;
	public AudioSource popOutSound;
	public Transform worm;

	private Vector3 startPos;

	private bool buried = true;

	void Start () {
	
	}

	public void SetStartPos() {
		startPos = worm.position;
		worm.position = worm.position + Vector3.down * 2f;
	}

	public bool GetBuried() {
		return buried;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnPing() {
		if (buried) {
			buried = false;
			popOutSound.Play();
			Debug.Log("Pinged!");
			particles.Stop();
			iTween.MoveTo(worm.gameObject, iTween.Hash("position", startPos, "time", 0.65f, "easetype", iTween.EaseType.easeOutBounce));
		}
	}
}
