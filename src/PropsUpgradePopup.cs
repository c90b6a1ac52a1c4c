/*
 * Popup showing one upgradable shop item. Open hands the public shopItem to the upgrade view, so
 * shopItem must be set first. The Later button, wired only while the popup is enabled, closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsUpgradePopup : BaseUI
{
	public Button laterButton;
	public ShopItem shopItem;
	public GUIUpgradableShopItem upgradabelitemRepresentation;
	
	public override void OnEnable()
	{
		base.OnEnable();
		laterButton.onClick.AddListener(OnLater);
	}
 
	public override void OnDisable()
	{
		base.OnDisable();
		laterButton.onClick.RemoveListener(OnLater);
	}
	
	public void OnLater()
	{
		CloseAndNoOpenPreWind(true);
	}
	
	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		
		this.upgradabelitemRepresentation.ShopItemInfo = shopItem;
	}
	
	public override void UpdateUI()
	{
	}
}
