/*
 * The first trigger entry pushes the follow camera's z offset back to maxZ and slows its
 * smoothing. The triggered flag keeps this from happening a second time.
 */
using UnityEngine;

public class SecretCameraTrigger : MonoBehaviour
{
	public float maxZ = -20f;
	private SmoothFollowCamera cam;
	private bool triggered = false;

	private void Start()
	{
		cam = FindObjectOfType<SmoothFollowCamera>();
	}

	private void Update()
	{
	
	}

	// Get back - the cam is too close

	private void OnTriggerEnter() {
		if (!triggered)
		{
			Debug.Log("WOWWWW eat me");
			triggered = true;
			Vector3 offset = cam.offset;
			offset.z = maxZ;
			cam.offset = offset;
			cam.smoothingTime = 3;
		}
	}
}
