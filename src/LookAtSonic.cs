/*
 * Every frame, points this object directly away from the SecretSonic object.
 */
using UnityEngine;

public class LookAtSonic : MonoBehaviour
{
	private Transform sonic;

	void Start ()
	{
		sonic = FindObjectOfType<SecretSonic>().transform;
	}

	void Update ()
	{

		transform.LookAt(sonic);

		// After LookAt, a 180 degree turn about world up reverses the facing direction.
		transform.Rotate(0f, 180, 0f, Space.World);


	}
}
