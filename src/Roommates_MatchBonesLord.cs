/*
 * In LateUpdate, snaps each bone to its matchTarget's position and rotation, then turns the first
 * bone cheatRot degrees about world X.
 */
using UnityEngine;

public class Roommates_MatchBonesLord : MonoBehaviour {

	public Roommates_MatchBone[] bones;
	public float cheatRot = 90;

	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
		for (int i = 0; i < bones.Length; i++ ) {
			bones[i].transform.position = bones[i].matchTarget.position;
			bones[i].transform.rotation = bones[i].matchTarget.rotation;
		}
		
		bones[0].transform.Rotate(Vector3.right * cheatRot, Space.World);
	}
}
