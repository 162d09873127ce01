// Stand-in for FirstPersonDrifter (third-party first-person controller): walks its object along its own facing from the Horizontal/Vertical axes.
using UnityEngine;

public class FirstPersonDrifter : MonoBehaviour
{
	public float walkSpeed = 6f;

	void Update()
	{
		Vector3 input = Vector3.ClampMagnitude(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")), 1f);
		Vector3 move = transform.TransformDirection(input);
		move.y = 0f;
		if (move.sqrMagnitude > 1e-6f)
		{
			transform.position += move.normalized * input.magnitude * walkSpeed * Time.deltaTime;
		}
	}
}
