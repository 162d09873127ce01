/*
 * Smooths a first-person mouse look by averaging the clamped yaw and pitch over the last eight
 * frames, then applies the result on top of the rotation the object had at Start. Start must run
 * before Update, because Update multiplies by the saved originalRotation. Input is ignored for
 * roughly the first second, and rotation is only processed in the combined X-and-Y mode.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Camera-Control/Smooth Mouse Look")]
public class SmoothMouseLook : MonoBehaviour {
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 4F;
	public float sensitivityY = 4F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;

	float rotationX = 0F;
	float rotationY = 0F;

	List<float> rotArrayX = new List<float>();
	List<float> rotArrayY = new List<float>();
	/// <summary>
	/// Each frame one sample is added, then the oldest is dropped once the count reaches this
	/// value. The lists therefore settle at 8 entries, so the average covers the last 8 frames.
	/// </summary>
	float frameCounter = 9;
	float rotAverageX = 0F;
	float rotAverageY = 0F;

	public Transform tweenTarget;
	Vector3 starPoint;

	float ignoreTime = 0f;

	Quaternion originalRotation;

#region SonicVR
	void Update ()
	{
		Screen.lockCursor = true;
		ignoreTime += Time.deltaTime;
		// ignoreTime keeps accumulating, so the one-second hold only applies once after the
		// component starts.
		if (axes == RotationAxes.MouseXAndY && ignoreTime > 1f)
		{			
			rotAverageY = 0f;
			rotAverageX = 0f;
		
			rotationY += Input.GetAxisRaw("Mouse Y") * sensitivityY;
			rotationX += Input.GetAxisRaw("Mouse X") * sensitivityX;
			
			rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
			rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);
				
			rotArrayY.Add(rotationY);
			rotArrayX.Add(rotationX);
			
			if (rotArrayY.Count >= frameCounter) {
				rotArrayY.RemoveAt(0);
			}
			if(rotArrayX.Count >= frameCounter) {
				rotArrayX.RemoveAt(0);
			}
			
			for(int j = 0; j < rotArrayY.Count; j++) {
				rotAverageY += rotArrayY[j];
			}
			for(int i = 0; i < rotArrayX.Count; i++) {
				rotAverageX += rotArrayX[i];
			}

			rotAverageY /= rotArrayY.Count;
			rotAverageX /= rotArrayX.Count;

			rotAverageY = ClampAngle (rotAverageY, minimumY, maximumY);
			rotAverageX = ClampAngle (rotAverageX, minimumX, maximumX);

			// Pitch turns about Vector3.left, so a positive averaged Y tilts the view upward. Yaw
			// is applied before pitch, which keeps pitch local to the yawed frame.
			Quaternion yQuaternion = Quaternion.AngleAxis (rotAverageY, Vector3.left);
			Quaternion xQuaternion = Quaternion.AngleAxis (rotAverageX, Vector3.up);
			
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		}
	}

	void Start ()
	{
		// Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;
		originalRotation = transform.localRotation;
	}
	
	/// <summary>
	/// Wraps the angle with the % operator and then clamps it to [min, max]. For example,
	/// ClampAngle(370, -60, 60) gives 370 % 360 = 10, which stays 10.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		angle = angle % 360;
		if ((angle >= -360F) && (angle <= 360F)) {
			if (angle < -360F) {
				angle += 360F;
			}
			if (angle > 360F) {
				angle -= 360F;
			}			
		}
		return Mathf.Clamp (angle, min, max);
	}
#endregion
}
