/*
 * Drives a finger down onto a button, using mouse Y or where the two eye cameras point, and ends
 * the level once the button is pressed in and let out. Start shows the room's children, destroys
 * the listed objects and parents the room under ourRoom. Goal runs once and enables Update's work;
 * with a headset it also resets orientation and turns the camera controller back on. Update clamps
 * and eases the finger, makes the button follow the fingertip down, and plays the click sounds.
 * The release starts EndGame, which fades out, saves beatroommate and loads Loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Roommates_Finger : MonoBehaviour {
	float averageMove = 0;
	float startY = 0;
	float frameCounter = 9;
	List<float> moveDistanceY = new List<float>();
	public Transform button;
	public Roommate_Void theVoid;
	public AudioSource clickIn;
	public AudioSource clickOut;
	public GameObject room;
	public GameObject[] roomThingsToDestroy;
	public Transform ourRoom;
	bool clickedIn = false;
	bool m_once = false;
	Vector3 targetPosition;
	public Transform lookAtPoint;
	public Transform fingerTip;
	float m_buttonStartY = 0;
	bool endStarted = false;
	float buttonmStartY = 0;
	public Transform cameraLeft;
	public Transform cameraRight;

	float tarY = 0;

	// Use this for initialization
	void Start () {
		startY = transform.localPosition.y;

		for (int i = 0; i < room.transform.childCount; i++) {
			// The roof quad is skipped unless the headset camera is in use.
			if (room.transform.GetChild(i).name == "roof voidQuad" && !theVoid.game.cam.IsOcculus) continue;
			room.transform.GetChild(i).gameObject.SetActive(true);
			room.transform.GetChild(i).renderer.enabled = true;
		}

		for (int i = 0; i < roomThingsToDestroy.Length; i++) {
			GameObject.Destroy(roomThingsToDestroy[i]);
		}

		room.SetActive(true);

		room.transform.parent = ourRoom;
		room.transform.localPosition = Vector3.zero;
		room.transform.localRotation = Quaternion.identity;

		m_buttonStartY = button.transform.position.y;

		tarY = m_buttonStartY;
	}

	public void Goal() {
		if (m_once) return;
		
		
		m_once = true;
		
		if (theVoid.game.cam.IsOcculus) {
			OVRDevice.ResetOrientation(0);
			theVoid.game.cam.ovrCamController.SetOrientationOffset(theVoid.keyFrameFour.rotation);
			theVoid.game.cam.ovrCamController.coolboys = false;
			theVoid.game.cam.ovrCamController.enabled = true;
		}
		
		targetPosition = transform.localPosition;


	}
	
	// Update is called once per frame
	void Update () {


		// The cursor is locked every frame, even before Goal has run.
		Screen.lockCursor = true;
		
		if (!m_once) return;
		
		theVoid.game.cam.SetFov(theVoid.keyFrameFour.camera.fieldOfView, theVoid.keyFrameFour.camera.fieldOfView + 7, 0, 0, false);
			
		
		if (!theVoid.game.cam.IsOcculus) {
			averageMove = 0;
			float my = 0;
			my+=Input.GetAxisRaw("Mouse Y") * 0.02f;
			
			moveDistanceY.Add(my);
			// Sliding window: frameCounter is 9, so removing at a count of 9 keeps at most 8
			// samples in the average.
			if (moveDistanceY.Count >= frameCounter) {
				moveDistanceY.RemoveAt(0);
			}
			for (int i = 0; i < moveDistanceY.Count; i++) {
				averageMove+=moveDistanceY[i];
			}
			
			averageMove/=moveDistanceY.Count;
			// Vector3.down is (0,-1,0), so subtracting it times a positive average raises the
			// target.
			targetPosition-= Vector3.down * averageMove;
        }
        else {
			// Pitch value: eye forward y minus 0.55, absolute, times 1.4285 (about 1/0.7). A y of
			// 0.55 gives 0, and -0.15 gives about 1.
			Vector3 averagedEyeForward = ((cameraLeft.forward) + (cameraRight.forward))/2;

			float my = averagedEyeForward.y;
			my-=0.55f;
			my = Mathf.Abs(my);
			my *= 1.4285f;

			Vector3 averagedEyePos = (cameraLeft.position + cameraRight.position) / 2;
 			averagedEyePos.y = 0;
			averagedEyePos = Vector3.Normalize(averagedEyePos);
			
			Vector3 tipFlatPos = fingerTip.position;
			tipFlatPos.y = 0;
			tipFlatPos = Vector3.Normalize(tipFlatPos);
			
			averagedEyeForward.y = 0;
			averagedEyeForward = Vector3.Normalize(averagedEyeForward);

			// Dot of the flattened gaze with the flattened direction from eyes to fingertip. Below
			// 0.85 (about 32 degrees off), my is scaled by val+0.1; for example, val 0.5 scales it
			// by 0.6, then clamps to 0..1.
			float val = Vector3.Dot(averagedEyeForward, Vector3.Normalize(tipFlatPos - averagedEyePos));

			if (val < 0.85f) {
				float subt = val + 0.1f; 
				my*=subt;
				my = Mathf.Clamp01(my);
			}

			// Mathf.Lerp clamps its factor, so my 0 holds the finger at startY and my 1 brings it
			// to 0.4.
			targetPosition = new Vector3(targetPosition.x, Mathf.Lerp(startY, 0.4f, my), targetPosition.z);
		}
		
		
		// The final height is kept between 0.41 and startY with a headset, or 0.41 and 0.7439998
		// without one.
		targetPosition = new Vector3(targetPosition.x, Mathf.Clamp(targetPosition.y, 0.41f, theVoid.game.cam.IsOcculus ? startY : 0.7439998f), targetPosition.z);
		transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * 7);
		
		//button
		if (fingerTip.position.y < m_buttonStartY)
			tarY = fingerTip.position.y;
		else 
			tarY = m_buttonStartY;


		// The press registers below 0.417 and the release above 0.45, so the gap stops jitter from
		// double-clicking. endStarted is never cleared, so EndGame starts once.
		if (transform.localPosition.y < 0.417f && !clickedIn) {
			clickedIn = true;
			clickIn.Play();
		}
		else if (transform.localPosition.y > 0.45f && clickedIn && !endStarted) {
			endStarted = true;
			clickOut.Play();
			StartCoroutine(EndGame());
		}
		
		// The button eases at rate 4 toward the fingertip height while the tip is below the
		// button's start, and back up otherwise.
		button.position = new Vector3(button.position.x,Mathf.Lerp(button.position.y, tarY, Time.deltaTime * 4),button.position.z);
		//end button
	}

	IEnumerator EndGame() {
		theVoid.game.cam.DoFadeOut();
		yield return new WaitForSeconds (0.3f);
		PlayerPrefs.SetInt("beatroommate", 1);
        Application.LoadLevel("Loader");
	}
}
