/// <summary>
/// Purchases the in-run buy button can offer; None has no default entry.
/// </summary>
public enum InGamePurchaseType
{
	None,
	Ammo,
	Airstrike,
	GoldenRush,
	Magnet
}
