using UnityEngine;

/// <summary>
/// A movie maker character as the props see it: the head they measure their distance to, and the
/// body they pull.
/// </summary>
public class SonicController : MonoBehaviour
{
	public Transform Head;
	public Rigidbody MainRigidBody;

	/// <summary>
	/// Pulls the body along the line from the head to target with a force of power; Desirable
	/// props call it every physics step while the character is in range.
	/// </summary>
	public void AttractTo(GameObject target, float power)
	{
		Vector3 direction = (target.transform.position - Head.position).normalized;
		MainRigidBody.AddForce(direction * power);
	}
}
