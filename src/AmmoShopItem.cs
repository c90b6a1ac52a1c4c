/// <summary>
/// Ammo bought during a run: the current weapon is refilled.
/// </summary>
public class AmmoShopItem : ShopItem
{
	protected override void OnPurchaseComplete(SwrveReward reward)
	{
		base.OnPurchaseComplete(reward);
		SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ResetAmmo();
	}
}
