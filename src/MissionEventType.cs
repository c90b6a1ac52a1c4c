/// <summary>
/// What happened; a mission counts the events whose type and key match its own.
/// </summary>
public enum MissionEventType
{
	Collect,
	Spend,
	HighScore,
	Shoot,
	Use,
	Upgrade,
	Complete
}
