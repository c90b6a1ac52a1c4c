/// <summary>
/// Daily streak reward kinds; EnergyBooster adds energy, not currency.
/// </summary>
public enum DailyRewardType
{
	Coins,
	Gems,
	EnergyBooster
}
