/*
 * Creates a centered sample text field at the origin when the scene starts.
 */
using UnityEngine;

public class TestText : MonoBehaviour {
	void Start () {
		ArcaneTextFieldParams _params = new ArcaneTextFieldParams();
		_params.text = "shitty";
		_params.alignment = AlignmentEnum.Center;
		_params.vertAlignment = VerticalAlignmentEnum.Center;
		_params.lineSpacing = 0.04f;

		ArcaneTextLord.CreateNewArcaneText(Vector3.zero, _params);
	}
}
