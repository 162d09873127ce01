// Stand-in for CharacterMotor (third-party locomotion script): moves its character along desiredMovementDirection and turns it toward desiredFacingDirection.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public float maxSpeed = 3f;
	public float maxRotationSpeed = 270f;
	public Vector3 desiredMovementDirection;
	public Vector3 desiredFacingDirection;

	void Update()
	{
		float dt = Time.deltaTime;
		// A direction longer than one still moves at most at maxSpeed.
		transform.position += Vector3.ClampMagnitude(desiredMovementDirection, 1f) * maxSpeed * dt;
		// Turning keeps the body's up; only the part of the facing across the body counts.
		Vector3 up = transform.up;
		Vector3 facing = Util.ProjectOntoPlane(desiredFacingDirection, up);
		if (facing.sqrMagnitude > 1e-6f)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(facing, up), maxRotationSpeed * dt);
		}
	}
}
