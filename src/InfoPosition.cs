/// <summary>
/// The side of a map node its info panel shows on.
/// </summary>
public enum InfoPosition
{
	Left,
	Right,
}
