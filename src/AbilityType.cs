/// <summary>
/// The run's abilities; All names every one of them at once (stopping).
/// </summary>
public enum AbilityType
{
	None,
	Dash,
	Magnet,
	GoldenRain,
	AirStrike,
	All
}
