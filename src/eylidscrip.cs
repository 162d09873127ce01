/*
 * Hides the first child each frame unless close is set. While close is set, it shows the child and
 * eases this transform's local pose toward closeRot and closePos.
 */
using UnityEngine;

public class eylidscrip : MonoBehaviour 
{
	public Vector3 closeRot;
	public Vector3 closePos;
	public bool close = false;

	// Update is called once per frame
	void Update () 
	{
		transform.GetChild(0).renderer.enabled = false;
		if (close)
		{
			transform.GetChild(0).renderer.enabled = true;
			Quaternion rot =  Quaternion.Euler(closeRot.x,closeRot.y,closeRot.z);
			// Using 2 × deltaTime as the blend factor covers a fixed share of the remaining gap
			// each frame, about 3% at 60 fps, so the motion slows as it nears the closed pose.
			transform.localRotation = Quaternion.Slerp(transform.localRotation,rot, Time.deltaTime*2f);
			transform.localPosition = Vector3.Lerp(transform.localPosition, closePos, Time.deltaTime*2f);
		}
	}
}
