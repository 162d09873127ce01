/*
 * Spins the object each frame by angle degrees per second about its own axes.
 */
using UnityEngine;

public class Turn : MonoBehaviour {

	public Vector3 angle;
	
	void Update () {
	
		this.transform.Rotate( angle*Time.deltaTime, Space.Self);
		
	}
}
