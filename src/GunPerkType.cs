/// <summary>
/// What a gun perk adds.
/// </summary>
public enum GunPerkType
{
	MaxAmmo,
	AmmoPickUp,
	NoReload,
	CoinsIncreaser,
	TreasureChestCoins,
	BulletJumps,
	BulletJumpRange
}
