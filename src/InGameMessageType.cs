/// <summary>
/// Which hidden view CreateMessageWithType hands back to be filled in.
/// </summary>
public enum InGameMessageType
{
	Achievement,
	DailyBonus
}
