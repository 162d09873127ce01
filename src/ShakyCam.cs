/*
 * Sways the local position around its starting point on two sine waves with random phases, scaled
 * by intensity.
 */
using UnityEngine;

public class ShakyCam : MonoBehaviour {
	private Vector3 origPos;
	private float dist = 0.08f;
	private float speed = 0.35f;
	private float xOffset;
	private float yOffset;
	
	public float intensity = 1;
	
	void Start() {
		origPos = transform.localPosition;
		xOffset = Random.value * Mathf.PI * 0.5f;
		yOffset = Random.value * Mathf.PI * 0.5f;
	}
	
	void Update() {
		Vector3 newPos = transform.localPosition;
		// With intensity 1, x swings ±0.08 over a period of about 18 s, and y swings ±0.04 twice
		// as fast.
		newPos.x = origPos.x + Mathf.Sin(Time.time * (speed * intensity) + xOffset) * (dist * intensity);
		transform.localPosition = newPos;
		newPos = transform.localPosition;
		newPos.y = origPos.y + Mathf.Sin(Time.time * (speed * intensity * 2) + yOffset) * (dist* intensity / 2f);
		transform.localPosition = newPos;
	}
}
