/// <summary>
/// Presets for ArcaneTextFieldParams.LoadPreset, which changes nothing yet.
/// </summary>
public enum ArcaneTextFieldParamsPresets
{
	Default,
}
