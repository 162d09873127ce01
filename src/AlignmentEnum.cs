/// <summary>
/// Horizontal placement of each line of an ArcaneTextField.
/// </summary>
public enum AlignmentEnum
{
	Left,
	Center,
	Right,
}
