/*
 * Redraws a two-point LineRenderer every frame from this object to connectedTransform's position
 * shifted by attachmentOffset, both in world space.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class MobileString : MonoBehaviour 
{
	private LineRenderer line;

	public Transform connectedTransform;

	public Vector3 attachmentOffset;

	private void Start() 
    {
		line = GetComponent<LineRenderer>();
	}

	private void Update() 
    {
		line.SetPosition(0, transform.position);
		line.SetPosition(1, connectedTransform.position + attachmentOffset);
	}
}
