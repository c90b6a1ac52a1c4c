/// <summary>
/// The tuned parameters of a gun.
/// </summary>
public enum GunsParamsEnum
{
	MaxAmmoCount,
	ShootDistance,
	BoosterUpgradeCount
}
