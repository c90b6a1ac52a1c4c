/// <summary>
/// An airstrike bought during a run.
/// </summary>
public class AirStrikeShopItem : ShopItem
{
	protected override void OnPurchaseComplete(SwrveReward reward)
	{
		base.OnPurchaseComplete(reward);
		SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.IsActived = true;
	}
}
