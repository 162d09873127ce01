/// <summary>
/// The project's physics layers by number; user layers start at 8.
/// </summary>
public enum Layers
{
	Ragdoll = 8,
}
