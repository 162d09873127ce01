/// <summary>
/// Vertical placement of an ArcaneTextField's block of lines.
/// </summary>
public enum VerticalAlignmentEnum
{
	Top,
	Center,
	Bottom,
}
