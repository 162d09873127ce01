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
		Transform target = TargetCamera.transform;
	
		// Turns the forward axis toward Camera.main every frame. A main camera must exist.
		transform.LookAt(target, Vector3.up);
	}
}
