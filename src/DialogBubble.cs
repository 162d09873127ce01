/*
 * Turns this object every frame to face the main camera, keeping world up as its up axis.
 */
using UnityEngine;

public class DialogBubble : MonoBehaviour 
{
	private Camera TargetCamera
	{
		get { return Camera.main; }
	}
	
	public void Update() 
	{
		LookAtCamera();
	}
	
	private void LookAtCamera()
	{
		transform.LookAt(TargetCamera.transform, Vector3.up);
	}
}
