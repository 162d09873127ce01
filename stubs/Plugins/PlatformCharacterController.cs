// Stand-in for PlatformCharacterController (third-party platformer controller): walks or runs its character from the Horizontal/Vertical axes, relative to the main camera, falling onto the solid ground below it.
using UnityEngine;

public class PlatformCharacterController : MonoBehaviour
{
	public bool allowInput = true;
	public bool isRunning;
	public float walkSpeed = 4f;
	public float runSpeed = 10f;

	public float gravity = 20f;
	float fallSpeed;

	void Update()
	{
		Vector3 move = allowInput ? Vector3.ClampMagnitude(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")), 1f) : Vector3.zero;
		if (move.sqrMagnitude > 1e-6f)
		{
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
		Fall();
	}

	// Stands on the nearest solid collider top within a step of the feet (so rising ground lifts the
	// character), else falls under gravity.
	void Fall()
	{
		const float step = 1f;
		fallSpeed += gravity * Time.deltaTime;
		float drop = fallSpeed * Time.deltaTime;
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position + Vector3.up * step, Vector3.down, step + drop))
		{
			if (!hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
			{
				transform.position = hit.point;
				fallSpeed = 0f;
				return;
			}
		}
		transform.position += Vector3.down * drop;
	}
}
