/*
 * One placed glyph: its mesh, its scene object, its cached sizes and the target position it eases
 * toward each frame.
 */
using UnityEngine;

public class ArcaneTextObject {
	public Mesh mesh;
	public ArcaneTextObject neighboor;
	public GameObject gameObject;
	public Vector3 desiredPosition; 
	public string letter;

	public float width;
	public float halfWidths;
	public float height;
	public float halfHeight;

	bool oldWrite = true;
	bool newWrite = true;

	public bool init = true;

	public ArcaneTextObject () {}

	public void SetPosition (Vector3 position) {
		desiredPosition = position;
	}

	/// <summary>
	/// Adds the mesh-space bounds center without applying scale or rotation.
	/// </summary>
	public Vector3 GetCenter () {
		return gameObject.transform.position + mesh.bounds.center;
	}

	/// <summary>
	/// Application.isEditor is also true in editor play mode, so easing appears only in a built
	/// player. There it covers 5*deltaTime of the remaining distance per frame, about 10% at 0.02
	/// s. Rotation eases back to identity, which undoes Jitter's turns.
	/// </summary>
	public void ArcaneUpdate () {
		if (gameObject == null) {
			Debug.Log(letter);
		}
		Transform transform = gameObject.transform;
		if (Application.isEditor) {
			transform.localPosition = desiredPosition;
		}
		else {
			transform.localPosition = Vector3.Lerp(transform.localPosition, desiredPosition, Time.deltaTime*5);
		}
		transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.identity, Time.deltaTime*5);
	}
}
