/// <summary>
/// Booster kinds; an Energy reward adds energy rather than a booster count.
/// </summary>
public enum BoosterType
{
	None,
	Headstart,
	BonusMultiplier,
	AmmoBonus,
	Energy,
	Heroes_RamBo
}
