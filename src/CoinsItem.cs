/*
 * Holds the scene references for one coin shop cell (labels, prices, sale badge, icon and purchase
 * animation settings) together with the shop item it shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsItem : MonoBehaviour {

	[SerializeField]
	protected GameObject buyButton;
	[SerializeField]
	protected Image syncSprite;
	[SerializeField]
	protected Text amountLabel;
	[SerializeField]
	protected Text amountDescriptionLabel;
	[SerializeField]
	protected Text amountDescriptionNumberLabel;
	[SerializeField]
	private Text descriptionLabel;
	[SerializeField]
	private Image icon;
	[SerializeField]
	private Text titleLabel;
	[SerializeField]
	protected PriceWithIcon	price;
	[SerializeField]
	protected PriceWithIcon	oldPrice;
    [SerializeField]
    protected GUILayouter layouter;
	[SerializeField]
	protected GUISaleBadge saleBadge;
	[SerializeField]
	protected Text saleTimerLabel;

    [SerializeField]
    private UITweenScale iconBounce;

    [SerializeField]
    private Transform currencyHeaderIcon;

    [SerializeField]
    private AnimationCurve purchaseAnimationSpeedCurve;

    [SerializeField]
    private GUIControl currencyIconControl;

    private ShopItem shopItemInfo;

	public ShopItem ShopItemInfo {
		get {
			return shopItemInfo;
		}
		// Every assignment, even of the same item, runs UpdateShopInfoData right after the field
		// is stored.
		set {
			shopItemInfo = value;
			UpdateShopInfoData();
		}
	}

	private void UpdateShopInfoData() {
		
	}
}
