/*
 * Turns a head joint toward the fixed world point (0, 2, 0) while that point lies in front of the
 * body. Otherwise it wanders between random points ahead, picking a new one every half to full
 * lookFrequency seconds at half turning speed.
 */
using UnityEngine;

public class HeadLookAt : MonoBehaviour {
	[HideInInspector] public Vector3 lookGoal;
	public Transform headJoint;
	private Quaternion origHeadRot;
	public float lookFrequency = 3;
	public float tolerance;
	public Vector3 offsetRotation;

	private float timer;
	private float lookTimerMax = 1;
	
	void Start() {
		lookGoal = Vector3.zero;
		origHeadRot = headJoint.localRotation;
	}
	
	void Update() {
		Vector3 lookForwardAhead = Vector3.zero;
		lookForwardAhead.y += 2;
		// The fixed point is always above y = -1, so only the dot-product test decides; the wander
		// timer advances only while that test fails.
		if(RotateHead(lookForwardAhead)) {

		}
		else {
			if(timer >= lookTimerMax) {
				PickRandomLookPoint();
			}
			timer += 1f * Time.deltaTime;
			RotateHead(lookGoal, 0.5f);
		}
	}
	
	// Returns true/false if we are not looking behind ourselves
	bool RotateHead(Vector3 goal, float speedMod = 1f) {
		Vector3 dir = goal - headJoint.position;
		float dot = Vector3.Dot(dir, transform.forward);
		// A negative dot means the goal is behind the body; tolerance widens how far behind still
		// counts as in front.
		if(dot >= -tolerance && goal.y >= -1f) {
			// transform.right is the up hint here, and offsetRotation then corrects for the
			// joint's own axes.
			Quaternion lookRot = Quaternion.LookRotation(dir, transform.right);
			lookRot *= Quaternion.Euler(offsetRotation);
			headJoint.rotation = Quaternion.Slerp(headJoint.rotation, lookRot, Time.deltaTime * 8 * speedMod);
			return true;
		}
		return false;
	}
	
	public void Reset() {
		headJoint.localRotation = origHeadRot;
		PickRandomLookPoint();
	}
	
	public void PickRandomLookPoint() {
		Vector3 lookForwardAhead = transform.position + transform.forward * 4;
		lookForwardAhead += Random.onUnitSphere * 3;
		// Clamping y to at least 1 and then adding 2 keeps every wander point at height 3 or more.
		lookForwardAhead.y = Mathf.Max(1, lookForwardAhead.y);
		lookForwardAhead.y += 2;
		lookGoal = lookForwardAhead;
		timer = 0;
		lookTimerMax = Random.Range(lookFrequency / 2f, lookFrequency);
	}

	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(lookGoal, 0.1f);
	}
}
