/*
 * Collisions faster than minMagnitude reshape the object that was hit. The player gets an instant
 * random rescale and is lifted three units, objects tagged "Unfuckable" are ignored, and anything
 * else gets an elastic tween that adds a random scale offset. Each reshape plays the sound at a
 * random pitch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FuckBall : MonoBehaviour {
	private const float MIN_THRESHOLD = 0.075f;

	public AudioSource sound;

	private FirstPersonDrifter _drifter;
	public float minMagnitude = 1f;

	// Use this for initialization
	void Start () {
		// FuckUp's player branch moves this cached transform, so Start must run before any player
		// hit.
		_drifter = GameObject.Find("Player").GetComponent<FirstPersonDrifter> ();
	}

	void OnCollisionEnter(Collision col){
		if(col.relativeVelocity.magnitude > minMagnitude){
			FuckUp(col.gameObject);
		}
	}

	public void FuckUp(GameObject g){
		if (g.name == "Player") {
			FuckUpScaleSafe(g);
			_drifter.transform.position += Vector3.up * 3;
			return;
		} else if(g.CompareTag("Unfuckable")){
			return;
		}
		FuckUpScaleFancy (g);
	}

	void FuckUpScaleSafe(GameObject g){
		float xScale = Random.Range (-2f, 2f);
		float yScale = Random.Range (-2f, 2f);
		float zScale = Random.Range (-2f, 2f);
		Vector3 scale = g.transform.localScale;
		scale.x *= xScale;
		// Worked example: 1 × 0.02 becomes 0.075 and 1 × −1.5 becomes 1.5, so the player's axes
		// never collapse or flip.
		scale.x = NonZero (scale.x, true);
		scale.y *= yScale;
		scale.y = NonZero (scale.y, true);
		scale.z *= zScale;
		scale.z = NonZero (scale.z, true);

		g.transform.localScale = scale;

		PlaySound ();
	}

	void PlaySound(){
		sound.pitch = 1f + Random.Range (-0.5f, 0.5f);
		sound.Play ();
	}

	float NonZero(float f, bool absolute = false){
		
		// Zero takes the positive branch and becomes 0.075. −0.03 becomes −0.075.
		if(f < 0f){
			f = Mathf.Min (f, -MIN_THRESHOLD);
		}else{
			f = Mathf.Max (f, MIN_THRESHOLD);
		}
		if (absolute) {
			f = Mathf.Abs (f);
		}

		return f;
	}

	void FuckUpScaleFancy(GameObject g){
		
		float xScale = Random.Range (-1f, 1f);
		xScale = NonZero (xScale, false);
		float yScale = Random.Range (-1f, 1f);
		yScale = NonZero (yScale, false);
		float zScale = Random.Range (-1f, 1f);
		zScale = NonZero (zScale, false);

		PlaySound ();

		// The offsets are added to the current scale, so the final scale can still reach or cross
		// zero.
		iTween.ScaleAdd (g, iTween.Hash ("x", xScale, "y", yScale, "z", zScale, "time", .25f, "easetype", iTween.EaseType.easeOutElastic));
	}

	public void UnlockFuckball () {
		SecretDataTracker.SetHasFuckball (true);
	}
}
