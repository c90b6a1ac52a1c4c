/// <summary>
/// Shape of a map road piece: straight line or corner.
/// </summary>
public enum RoadType
{
	line,
	corner
}
