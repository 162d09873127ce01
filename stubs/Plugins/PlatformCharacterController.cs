// Stand-in for PlatformCharacterController (third-party platformer controller): walks or runs its character from the Horizontal/Vertical axes, relative to the main camera.
using UnityEngine;

public class PlatformCharacterController : MonoBehaviour
{
	public bool allowInput = true;
	public bool isRunning;
	public float walkSpeed = 4f;
	public float runSpeed = 10f;

	void Update()
	{
		if (!allowInput)
		{
			return;
		}
		Vector3 move = Vector3.ClampMagnitude(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")), 1f);
		if (move.sqrMagnitude < 1e-6f)
		{
			return;
		}
		// "Up" on the stick is the camera's forward, flattened onto the ground.
		Camera cam = Camera.main;
		if (cam != null)
		{
			Vector3 forward = cam.transform.forward;
			forward.y = 0f;
			if (forward.sqrMagnitude > 1e-6f)
			{
				move = Quaternion.LookRotation(forward) * move;
			}
		}
		transform.rotation = Quaternion.LookRotation(move);
		transform.position += move * (isRunning ? runSpeed : walkSpeed) * Time.deltaTime;
	}
}
