/*
 * Default settings for fields built from code, copied in through ArcaneTextField.LoadParams.
 */
using UnityEngine;

public class ArcaneTextFieldParams {
	public float spacing = 0.03f;
	public float wordSpacing = 0.2f;
	public float fontSize = 0.3f;
	public float lineSpacing = 0.04f;
	public string text = string.Empty;
	public AlignmentEnum alignment = AlignmentEnum.Left;
	public VerticalAlignmentEnum vertAlignment = VerticalAlignmentEnum.Bottom;
	public float maxLineLength = 100;
	public string fontName = "MicroSans";
	public Material material;

	public ArcaneTextFieldParams () {
		// Each params instance creates its own grey material, which every glyph of the field it
		// configures shares.
		material = new Material(Shader.Find("Diffuse"));
		material.color = Color.grey;
	}

	public void LoadPreset (ArcaneTextFieldParamsPresets preset) {
	}
}
