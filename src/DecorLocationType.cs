/// <summary>
/// The decor locations a run passes through; Final is the finish decor.
/// </summary>
public enum DecorLocationType
{
	None,
	City,
	Desert,
	Jungle,
	Final
}
