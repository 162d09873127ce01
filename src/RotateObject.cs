/*
 * Spins its transform at speed degrees per second around every enabled axis, in world or local
 * space. Each enabled axis gets the same angle, and negative reverses all of them.
 */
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
		if(startRandomRot) {
			// Integer Random.Range gives a whole-degree yaw from 0 to 359 around the local Y axis.
			transform.Rotate(0, Random.Range (0, 360), 0);
		}
	}
	
	void Update () {
		float angle = 1 * speed * Time.deltaTime;
		Vector3 rotation = new Vector3(0,0,0);
		if(axisY == true) {
			rotation.y = angle;
		}
		if(axisX == true) {
			rotation.x = angle;
		}
		if(axisZ == true) {
			rotation.z = angle;
		}
		if(negative == true) {
			rotation *= -1;
		}
		Space space = Space.World;
		if(local == true) {
			space = Space.Self;
		}		
		transform.Rotate(rotation.x, rotation.y, rotation.z, space);
	}
}
