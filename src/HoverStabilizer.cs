/*
 * Applies torque each physics step to turn the body's up toward world up, aiming at where its spin
 * will carry it.
 */
using UnityEngine;

public class HoverStabilizer : MonoBehaviour
{

	public float stability = 0.5f;
	public float speed = 5f;

	void FixedUpdate ()
	{
		var predictedUp = Quaternion.AngleAxis (rigidbody.angularVelocity.magnitude*Mathf.Rad2Deg*stability/speed,rigidbody.angularVelocity)*transform.up;
		var rotationAxis = Vector3.Cross (predictedUp,Vector3.up);
		
		rigidbody.AddTorque(rotationAxis * speed * speed);
	}

}
