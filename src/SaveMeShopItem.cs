using UnityEngine;

/// <summary>
/// The paid revive. A buy that had to go through the mini bank first is confirmed as such.
/// </summary>
public class SaveMeShopItem : ShopItem
{
	private bool usedMinibank;

	public override bool TryBuy()
	{
		bool success = base.TryBuy();
		if (!success)
		{
			usedMinibank = true;
		}
		return success;
	}

	protected override void OnPurchaseComplete(SwrveReward reward)
	{
		base.OnPurchaseComplete(reward);
		bool minibank = usedMinibank;
		usedMinibank = false;
		SecondChancePopup popup = Object.FindObjectOfType<SecondChancePopup>();
		if (popup != null)
		{
			popup.Confirmed(minibank);
		}
	}
}
