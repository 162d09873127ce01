/*
 * Factory for text fields: one path creates a new GameObject at a position, the other adds the
 * field to an existing object. Either way the glyphs are built on the field's next Update.
 */
using UnityEngine;

public static class ArcaneTextLord {
	public static ArcaneTextField CreateNewArcaneText (Vector3 position, ArcaneTextFieldParams _params) {
		GameObject go = new GameObject();
		ArcaneTextField textField = go.AddComponent<ArcaneTextField>();
		textField.LoadParams(_params);
		go.transform.position = position;
		return textField;
	}

	public static ArcaneTextField CreateNewArcaneText (Transform parent, ArcaneTextFieldParams _params) {
		ArcaneTextField textField = parent.gameObject.AddComponent<ArcaneTextField>();
		textField.LoadParams(_params);
		return textField;
	}
}
