using UnityEngine;

[System.Serializable]
public class Leg {
	public Transform legTop;
	public Transform legBottom;
	public Transform foot;
	public Transform legTopJoint;
	public Transform legBottomJoint;
	public Transform footJoint;
	public float legTopOrigZ;
	public float legBottomOrigZ;
	public float footOrigZ;
	
	public void Setup() {
		// Must run before the first Update, as every copy adds these rest angles.
		legTopOrigZ = legTopJoint.localEulerAngles.z;
		legBottomOrigZ = legBottomJoint.localEulerAngles.z;
		footOrigZ = footJoint.localEulerAngles.z;
	}

	/// <summary>
	/// Each joint rotation's Z is rebuilt from the hinge angle on top of the rest angle captured in
	/// Setup; the -1/1 signs match each hinge's axis direction.
	/// </summary>
	public void Update() {
		// The hingeJoint hingeJoint.angle starts at 0 and goes one way or the opposite unlike the rigidbody rotation which is normalized from 0 to 360
		Copy(legTop, legTopJoint, legTopOrigZ, -1);
		Copy(legBottom, legBottomJoint, legBottomOrigZ, 1);
		Copy(foot, footJoint, footOrigZ, -1);
	}
	
	void Copy(Transform box, Transform rig, float origZ, float mod = 1) {
		Vector3 rot = rig.localEulerAngles;
		rot.z = mod * box.rigidbody.hingeJoint.angle + origZ;
		rig.localEulerAngles = rot;
	}
	
}
