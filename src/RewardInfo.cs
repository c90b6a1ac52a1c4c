/// <summary>
/// One day's daily bonus: its icon, what it gives and how much.
/// </summary>
public class RewardInfo
{
	public string iconName;
	public DailyRewardType type;
	public int amount;
}
