/*
 * Pushes the Target Rigidbody when ApplyForce is called, using a scaled force at a point given in
 * the body's local space plus a fixed torque, both in the same ForceMode.
 */
using UnityEngine;

public class ForceAdder : MonoBehaviour {

	public Rigidbody Target;

	/// <summary>
	/// Reset runs in the editor when the component is added or reset, filling Target from the same
	/// GameObject.
	/// </summary>
	private void Reset() {
		if (Target == null) {
			Target = GetComponent<Rigidbody>();
		}
	}

	public float ForceAmount = 100.0f;
	public ForceMode ForceMode;
	public Vector3 Direction;
	public bool RandomDirection;

	public Vector3 RelativeTargetPosition;

	public Vector3 Torque;
	


	public void ApplyForce() {
		if (Target == null) {
			return;
		}

		// Normalizing makes ForceAmount alone set the magnitude; a zero Direction stays zero and
		// adds no push.
		Vector3 direction = 
			RandomDirection ? Random.onUnitSphere : Direction.normalized;
		Vector3 force = direction * ForceAmount;

		// The offset follows the body's rotation and scale, so an off-centre point also spins it.
		Vector3 forcePosition =
			Target.transform.TransformPoint(RelativeTargetPosition);

		Target.AddForceAtPosition(force, forcePosition, ForceMode);
		Target.AddTorque(Torque, ForceMode);
	}
}
