/*
 * Shows the saved name in angle brackets and makes the label follow a point yOffset above the
 * "Heron" object, slerping toward it each physics step. When that object is missing or inactive,
 * the label is parked 100 units below the origin.
 */
using UnityEngine;

public class SonicOnlineName : MonoBehaviour {

	/// <summary>
	/// The saved character name; the "NULL" fallback shows when no name is saved.
	/// </summary>
	private string sonicName;
	public TextMesh textMesh;
	
	private Transform followTransform;
	public float yOffset = 2f;
	public float followSpeed = 7f;
	
	void Start () {
		// Reads the same "sonicname" key that SecretDataTracker writes.
		sonicName = PlayerPrefs.GetString("sonicname", "NULL");
		textMesh.text = "<" + sonicName + ">";

		if (GameObject.Find("Heron")) {
			followTransform = GameObject.Find("Heron").transform;
		}
	}

	void FixedUpdate() {
		if (followTransform != null && followTransform.gameObject.activeSelf) {
			transform.position = Vector3.Slerp(transform.position, followTransform.position + Vector3.up * yOffset, followSpeed * Time.deltaTime);
		} else {
			transform.position = Vector3.down * 100f;
		}
	}
}
