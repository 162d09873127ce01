using UnityEngine;

public class ScaleByRecordingProgress : MonoBehaviour
{
	// Update is called once per frame
	void Update () 
	{
		Vector3 scale = transform.localScale;

		// Only the x scale follows progress, so a ratio of 0.5 shows half the width.
		scale.x = ControllerCamera.RecordingProgressRatio;

		transform.localScale = scale;
	}
}
