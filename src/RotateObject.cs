using UnityEngine;

public class RotateObject : MonoBehaviour {

	public float speed;
	public bool axisX;
	public bool axisY = true;
	public bool axisZ;
	public bool negative;
	public bool local;
	public bool startRandomRot = true;

	void Start () {
		// A random yaw at start keeps several copies from spinning in sync; this is always around
		// Y, whatever axes are chosen.
		if(startRandomRot) {
			transform.Rotate(0, Random.Range (0, 360), 0);
		}
	}
	
	void Update () {
		// The same angle is applied to every enabled axis, so enabling several spins diagonally at
		// speed degrees per second.
		float transition = 1 * speed * Time.deltaTime;
		Vector3 trans = new Vector3(0,0,0);
		if(axisY == true) {
			trans.y = transition;
		}
		if(axisX == true) {
			trans.x = transition;
		}
		if(axisZ == true) {
			trans.z = transition;
		}
		if(negative == true) {
			trans *= -1;
		}
		Space space = Space.World;
		if(local == true) {
			space = Space.Self;
		}		
		transform.Rotate(trans.x, trans.y, trans.z, space);
	}
}
