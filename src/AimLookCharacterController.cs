using UnityEngine;

public class AimLookCharacterController : MonoBehaviour
{
	private CharacterMotor motor;
	// Use this for initialization
	void Start ()
	{
		// Update uses motor without a check, and a missing CharacterMotor is only logged.
		motor = GetComponent(typeof(CharacterMotor)) as CharacterMotor;
		if (motor == null)
		{
			Debug.Log("Motor is null!!");
		}
	}

	static bool loggedInputInfo = false;

	void Update ()
	{
		//Convert to relative movement in the direction of our head's lateral axis
		Vector3 desiredDirection = Vector3.zero;

		if (desiredDirection.magnitude > 1.0f)
		{
			desiredDirection = desiredDirection.normalized;
		}

		desiredDirection = Camera.main.transform.rotation * desiredDirection;

		// Turns the camera's backward direction onto this body's up, so camera-relative input lies
		// along the body's surface.
		Quaternion bodyUp = Quaternion.FromToRotation(Camera.main.transform.forward * -1f, transform.up);
		desiredDirection = bodyUp * desiredDirection;

		motor.desiredFacingDirection = desiredDirection;
	}
}
