// Stand-in for the Oculus SDK's OVRCameraController (third-party VR camera rig): drives the rig's child eye cameras.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
	// The game's own addition to the rig: set while its scripts move the rig's parent themselves.
	public bool coolboys;

	// Applied to every eye camera under the rig.
	public Color BackgroundColor
	{
		set
		{
			foreach (var eye in GetComponentsInChildren<Camera>(true))
			{
				eye.backgroundColor = value;
			}
		}
	}

	public void SetVerticalFOV(float fov)
	{
		foreach (var eye in GetComponentsInChildren<Camera>(true))
		{
			eye.fieldOfView = fov;
		}
	}

	// With no headset the tracked orientation is identity, so each eye faces the offset alone.
	public void SetOrientationOffset(Quaternion offset)
	{
		foreach (var eye in GetComponentsInChildren<Camera>(true))
		{
			eye.transform.localRotation = offset;
		}
	}
}
