// Stand-in for IKLimb (third-party two-bone IK script): bends upperArm and forearm so the hand reaches target, the elbow toward elbowTarget.
using UnityEngine;

public class IKLimb : MonoBehaviour
{
	public Transform upperArm, forearm, hand;
	public Transform target, elbowTarget;
	public bool IsEnabled = true;
	// The game's addition: leave the hand's own rotation instead of matching the target's.
	public bool dontRot;

	void LateUpdate()
	{
		if (!IsEnabled || target == null || upperArm == null || forearm == null || hand == null)
		{
			return;
		}
		Vector3 a = upperArm.position;
		float upper = Vector3.Distance(a, forearm.position);
		float fore = Vector3.Distance(forearm.position, hand.position);
		if (upper < 1e-5f || fore < 1e-5f)
		{
			return;
		}
		Vector3 toTarget = target.position - a;
		float dist = toTarget.magnitude;
		Vector3 dir = dist > 1e-5f ? toTarget / dist : upperArm.forward;
		dist = Mathf.Clamp(dist, Mathf.Abs(upper - fore) + 1e-4f, upper + fore - 1e-4f);

		// The bend plane holds the shoulder-target line and the elbow hint (or the current elbow).
		Vector3 pole = Util.ProjectOntoPlane((elbowTarget != null ? elbowTarget.position : forearm.position) - a, dir);
		if (pole.sqrMagnitude < 1e-8f)
		{
			pole = Util.ProjectOntoPlane(upperArm.up, dir);
		}
		pole.Normalize();

		// Law of cosines gives the shoulder angle between the target line and the upper bone.
		float cos = Mathf.Clamp((upper * upper + dist * dist - fore * fore) / (2f * upper * dist), -1f, 1f);
		float sin = Mathf.Sqrt(1f - cos * cos);
		Vector3 elbow = a + dir * (upper * cos) + pole * (upper * sin);

		upperArm.rotation = Quaternion.FromToRotation(forearm.position - a, elbow - a) * upperArm.rotation;
		Vector3 reach = a + dir * dist;
		forearm.rotation = Quaternion.FromToRotation(hand.position - forearm.position, reach - forearm.position) * forearm.rotation;
		if (!dontRot)
		{
			hand.rotation = target.rotation;
		}
	}
}
