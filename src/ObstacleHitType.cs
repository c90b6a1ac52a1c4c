/// <summary>
/// How the runner met an obstacle; the number is the death camera's id.
/// </summary>
public enum ObstacleHitType
{
	Front,
	Strafe,
	Low,
	High
}
