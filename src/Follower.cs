/*
 * Steers the CharacterMotor on this object toward target, using the offset flattened onto this
 * object's up plane for both movement and facing.
 */
using UnityEngine;

public class Follower : MonoBehaviour {

  public float desiredDistance;
  public GameObject target;

	// Use this for initialization
	void Start ()
  {	
	}
	
	// Update is called once per frame
  void Update ()
  {
    Vector3 direction = target.transform.position - transform.position;

    var projVector = Util.ProjectOntoPlane(direction, transform.up).normalized;

    // The flattened unit vector is scaled by the full 3D distance, so a height difference still
    // counts toward the gap.
    projVector *= direction.magnitude;

    // Twice the gap: at distance 5 with desiredDistance 3 the speed is 4, and inside
    // desiredDistance it turns negative, so the follower backs away.
    var speed = (projVector.magnitude - desiredDistance) * 2f;

    var diffVector = projVector.normalized * speed;


    CharacterMotor motor = GetComponent(typeof(CharacterMotor)) as CharacterMotor;
    motor.desiredMovementDirection = diffVector;
    motor.desiredFacingDirection   = projVector;
  }
}
