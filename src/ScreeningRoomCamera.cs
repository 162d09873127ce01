/*
 * Starts the camera at startFOV and eases its field of view to endFOV over length seconds using
 * easeType.
 */
using UnityEngine;

public class ScreeningRoomCamera : MonoBehaviour
{
	public float startFOV, endFOV, length;
	public TorvaBexEasing.EaseType easeType;

	void Start ()
	{
		camera.fieldOfView = startFOV;
		StartEase ();
	}

	void StartEase ()
	{
		TorvaBexEasing.RunEase (this, startFOV, endFOV, length, easeType, 
			val => { camera.fieldOfView = val; 
		});
	}

	void Update ()
	{
	
	}
}
