using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop cell for an ability or booster upgrade: shows its level, and no price once it is at the top.
/// </summary>
public class GUIUpgradableShopItem : GUIShopItem
{
	[SerializeField]
	private Text levelLabel;

	private UpgradableShopItem UpgradableItem
	{
		get { return shopItemInfo as UpgradableShopItem; }
	}

	protected override void UpdateShopInfoData()
	{
		if (UpgradableItem != null)
		{
			UpgradableItem.UpdateDescriptions();
			levelLabel.text = UpgradableItem.CurrentLevel.ToString();
		}
		base.UpdateShopInfoData();
	}

	protected override void UpdatePrice(bool useLargeIcon = false)
	{
		bool isMax = UpgradableItem != null && UpgradableItem.IsMaxLevelReached;
		price.gameObject.SetActive(!isMax);
		if (!isMax)
		{
			base.UpdatePrice(useLargeIcon);
		}
	}

	public override void UpdateButtonState()
	{
		buyButton.interactable = UpgradableItem != null && !UpgradableItem.IsMaxLevelReached;
	}
}
