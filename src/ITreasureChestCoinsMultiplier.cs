/// <summary>
/// A weapon that multiplies the coins of the treasure chests it opens.
/// </summary>
public interface ITreasureChestCoinsMultiplier
{
	float TreasureChestCoinsMultiplier { get; set; }

	bool IsTreasureChestCoinsMultiplierEnabled { get; set; }
}
