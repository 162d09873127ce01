// Stand-in for FirstPersonDrifter (third-party first-person controller): walks its object through its CharacterController along its own facing from the Horizontal/Vertical axes, falls under gravity and jumps with the Jump button from the ground.
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FirstPersonDrifter : MonoBehaviour
{
	public float walkSpeed = 6f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;
	float verticalSpeed;
	bool grounded;

	void Update()
	{
		Vector3 input = Vector3.ClampMagnitude(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")), 1f);
		Vector3 move = transform.TransformDirection(input);
		move.y = 0f;
		if (move.sqrMagnitude > 1e-6f)
		{
			move = move.normalized * input.magnitude * walkSpeed;
		}
		if (grounded && Input.GetButtonDown("Jump"))
		{
			verticalSpeed = jumpSpeed;
		}
		verticalSpeed -= gravity * Time.deltaTime;
		move.y = verticalSpeed;

		CollisionFlags flags = GetComponent<CharacterController>().Move(move * Time.deltaTime);
		grounded = (flags & CollisionFlags.Below) != 0;
		if (grounded && verticalSpeed < 0f || (flags & CollisionFlags.Above) != 0 && verticalSpeed > 0f)
		{
			verticalSpeed = 0f;
		}
	}
}
