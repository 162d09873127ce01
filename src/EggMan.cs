/*
 * Zooms the camera in and slows mouse look while the player looks straight at this object, and
 * after a steady stare plays a wave animation once. Update does nothing while haha is set. Setting
 * begin turns on three lights and enables the stare check. The dont flag, set three seconds after
 * the wave starts, turns the zoom off for good.
 */
using UnityEngine;
using System.Collections;

public class EggMan : MonoBehaviour {

	float baseFov = 100.0f;
	float fov = 100.0f;
	float targetFov = 100.0f;

	public PlayerScript playr;

	public Camera left;
	public Camera right;

	public OVRCameraController camcontr;

	float tinyScale = 0.05f;

	bool forstupdate = true;

	float starTicker;

	bool once;

	public bool dont;

	public bool begin;

	bool started;

	public bool haha = true;

	public Light one;

	public Light two;
	public Light three;

	public gamescript m_game;
	public Roomate_Camera cam;

	public SmoothMouseLook smooth;

	public void TurnOnLight () {
	}
	
	// Update is called once per frame
	void Update () {
		if (haha) return;

		if(begin) {
			begin = false;
			started = true;
			one.enabled = true;
			two.enabled = true;
			three.enabled = true;
		}

		float sX = 4;
		float sY = 4;

		Vector3 toEgg = transform.position - playr.pos;
		float facing = Vector3.Dot(toEgg.normalized, playr.dir.normalized);

		// A dot product above 0.998 means the player's direction is within about 3.6 degrees of
		// the line to this object.
		if (facing > 0.998 && started && !dont) {
			targetFov = 4;
			tinyScale = 0.05f;
			starTicker+=Time.deltaTime;
			cam.SetFov(4, 7, 0.05f, 13, false);
			sX = 0.5f;
			sY = 0.5f;

		} else {
			targetFov = m_game.IsOcculus() ? 100 : 80;
			tinyScale = 1;
		}

		
		smooth.sensitivityX = Mathf.Lerp(smooth.sensitivityX, sX, Time.deltaTime * 2);
		smooth.sensitivityY = Mathf.Lerp(smooth.sensitivityY, sY, Time.deltaTime * 2);

		// Looking away resets the stare time, so the 0.8 seconds must be unbroken.
		if (facing <= 0.998) {
			starTicker = 0;
		}

		if (starTicker > 0.8f && !once) {
			once = true;
			gameObject.GetComponent<Animation>()["eggwave"].speed = 3.0f;
			gameObject.GetComponent<Animation>()["eggwave"].layer = 4;
			gameObject.GetComponent<Animation>().CrossFade("eggwave");
			StartCoroutine(EndStareZoom());
		}
	}

	IEnumerator EndStareZoom() {
		yield return new WaitForSeconds(3);
		dont = true;
	}
}
