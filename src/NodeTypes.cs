/// <summary>
/// Look of a map zone and its nodes; one per zone, in zone order.
/// </summary>
public enum NodeTypes
{
	Racks,
	Forest,
	City,
	Desert,
	Snow
}
