/*
 * Runs the popup that sells the current weapon as a character: it shows the weapon's description
 * and price, and it lets the player buy it through the weapon's price data or claim the Rambo gun
 * for free. Button and login handlers are attached in OnEnable and detached in OnDisable, so they
 * run only while the popup is active. A purchase goes from OnUpgradeRode through PreBuyAction into
 * OutfitPurchased or OutfitPurchaseFailed, which raise the static BuyRoleSuccess and BuyFailRole
 * events. Every close goes through CloseAndNoOpenPreWind.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BuyRolePopup : BaseUI
{
    /// <summary>
    /// OutfitPurchased raises this after a successful buy; when no listener is attached, it takes a
    /// new-hero screenshot instead.
    /// </summary>
    public static System.Action BuyRoleSuccess;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Button disBuyButton;
    [SerializeField]
    private Button loginFacebackButton;
    [SerializeField]
    private Button claimButton;
    [SerializeField]
    private GameObject loginFacebackText;
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text abilitysContentText;
    [SerializeField]
    private PriceWithIcon priceWithIcon;
    [SerializeField]
    private PriceWithIcon disPriceWithIcon;

    /// <summary>
    /// OnBack also raises this, so listeners treat leaving through the back or close button the
    /// same as a failed store purchase.
    /// </summary>
    public static System.Action BuyFailRole;  // 失败
    public static System.Action ChooseSolviLin; // 关闭时
    public BuyRolePopup() {
    }

    /// <summary>
    /// Both buy buttons share one handler, and SetBuyState decides which one is visible. Each
    /// AddListener here has a matching removal in OnDisable, so enabling the popup again does not
    /// stack duplicate handlers.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();
        buyButton.onClick.AddListener(OnUpgradeRode);
        disBuyButton.onClick.AddListener(OnUpgradeRode);
        backButton.onClick.AddListener(OnBack);
        loginFacebackButton.onClick.AddListener(OnLoginFacebook);
        claimButton.onClick.AddListener(OnClaim);
        closeButton.onClick.AddListener(OnBack);
        LLParseManagerOURS.LoginCallBack += OnLoginSuccessEvent;
    }

    public override void OnDisable() {
        base.OnDisable();
        buyButton.onClick.RemoveListener(OnUpgradeRode);
        disBuyButton.onClick.RemoveListener(OnUpgradeRode);
        loginFacebackButton.onClick.RemoveListener(OnLoginFacebook);
        claimButton.onClick.RemoveListener(OnClaim);
        backButton.onClick.RemoveListener(OnBack);
        closeButton.onClick.RemoveListener(OnBack);
        LLParseManagerOURS.LoginCallBack -= OnLoginSuccessEvent;
    }

    /// <summary>
    /// Grants the Rambo gun without a store purchase if the player does not own it yet, then
    /// closes; an owned gun just closes the popup.
    /// </summary>
    private void OnClaim() {
        Gun gun = GetGunById(GunID.Rambo);


        if (!gun.IsBought) {
            gun.GunPurchased(null);
            LLParseManagerOURS.Instance.BuySolviLin();
        }
        CloseAndNoOpenPreWind();
    }

    /// <summary>
    /// Linear scan that does not stop at the first hit, so duplicate ids return the last match, and
    /// no match returns null.
    /// </summary>
    Gun GetGunById(GunID id) {
        ShootingGun[] guns = GunViewController.Instance.ShootingGuns;
        Gun gunget = null;
        for (int i = 0; i < guns.Length; i++) {
            if (guns[i].GunId == id) {
                gunget = guns[i];
            }
        }
        return gunget;
    }
    void OnLoginFacebook() {
        FacebookManager.Login(true);
    }

    void OnLoginSuccessEvent() {
        // Closes only when this is the first Facebook login and Rambo is already owned; otherwise
        // the popup stays open.
        if (Profile.Instance.FirstLoginFacebook() && GunViewController.Instance.GetGunByID(GunID.Rambo).IsBought) {
            CloseAndNoOpenPreWind();
        }
    }

    void OnBack() {
        // Closing first means BuyFailRole listeners run after HeroesUI is refreshed and
        // ChooseSolviLin has fired.
        CloseAndNoOpenPreWind();
        if (BuyFailRole != null) {
            BuyFailRole();
        }
    }

    public override void Open(bool isClosePreScreen = false) {
        base.Open(isClosePreScreen);
        // A UI camera that clears only depth keeps the 3D scene drawn by the enabled camera
        // visible behind the popup.
        ThirdPersonCameraControl.Instance.GetCamera().enabled = true;
        UIManager.Instance.UICamera.clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// Refreshes HeroesUI first, then notifies ChooseSolviLin listeners.
    /// </summary>
    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true) {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        // The cast requires the screen registered as UIScreens.HeroesUI to be a HeroesUI; any
        // other type throws here.
        HeroesUI heroUI = (HeroesUI)UIManager.Get(UIScreens.HeroesUI);
        heroUI.UpdatePerksInfo();
        if (ChooseSolviLin != null) {
            ChooseSolviLin();
        }
    }

    private void OnUpgradeRode() {
        if (UIManager.Instance.CurrentScreen != null) {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", GunViewController.Instance.CurrentGunID, DlogManager.BUY_CHARACTER));
        }
        GunViewController weaponControl = GunViewController.Instance;

        if (weaponControl.CurrentWeapon.Level == 5) {
            return;
        }

        // PreBuyAction receives two routes. nextCallback finishes without a store item, so
        // OutfitPurchased gets null. buyAction attaches the success and failure handlers to the
        // given store item before TryBuy starts the store purchase.
        System.Action nextCallback = () => {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + "-UpgradeOutfit-" + weaponControl.CurrentWeapon.GunId + "." + weaponControl.CurrentWeapon.Level);
            OutfitPurchased(null);
        };

        System.Action<StoreKitShopItem> buyAction = (skItem) => {
            skItem.OnItemPurchased += OutfitPurchased;
            skItem.OnItemPurchaseFailed += OutfitPurchaseFailed;
            skItem.TryBuy();
        };

        weaponControl.CurrentWeapon.GunPriceData.PreBuyAction(weaponControl.CurrentWeapon, buyAction, nextCallback);
    }

    /// <summary>
    /// Detaches itself from the store item after raising BuyFailRole, so a later attempt on the
    /// same item does not call it again.
    /// </summary>
    void OutfitPurchaseFailed(StoreKitShopItem skItem) {
        if (BuyFailRole != null) {
            BuyFailRole();
        }
        if (skItem != null) {
            skItem.OnItemPurchaseFailed -= OutfitPurchaseFailed;
        }
    }

    void ChooseCurrentWeapon() {
        GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentWeapon.GunId);
    }

    void OutfitPurchased(StoreKitShopItem skItem) {
        if (skItem != null) {
            skItem.OnItemPurchased -= OutfitPurchased;
        }
        if (BuyRoleSuccess != null) {
            BuyRoleSuccess();
        } else {
            DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.NewHero, ResultSceneType.Default, GunViewController.Instance.CurrentWeapon.GunId);
        }
        Intro.Instance.PlayGunBuyEffect();
        VoiceoverManager.Instance.Play("bought-ammo", false);
        // Selects the bought weapon before UpdatePerksInfo reads CurrentWeapon.
        ChooseCurrentWeapon();
        UpdatePerksInfo();
        LLParseManagerOURS.Instance.BuySolviLin();
    }

    /// <summary>
    /// Marks the current weapon as seen. It then closes the popup for an owned weapon or hides the
    /// back button for an unowned one. SetBuyState runs last, so its buyButton visibility overrides
    /// the one set here.
    /// </summary>
    public void UpdatePerksInfo() {
        ShootingGun gun = GunViewController.Instance.CurrentWeapon;
        gun.IsSee = true;
        if (gun.IsBought) {
            CloseAndNoOpenPreWind();
            buyButton.gameObject.SetActive(false);
        } else {
            backButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
        }

        abilitysContentText.text = LocalisationManager.Instance.GetTextByKey(gun.GunDescription);
        if (LLParseManagerOURS.Instance.GameVersionController()) {
            abilitysContentText.fontSize = 30;
        }
        SetBuyState(gun);
    }

    /// <summary>
    /// The cast requires PriceDataInGame price data. Only coin and gem tiers set an icon; any other
    /// currency leaves both icons on their previous sprites.
    /// </summary>
    public void SetBuyState(Gun gun) {
        PriceData gunPriceData = gun.GunPriceData;
        PriceTierManager.PriceTier gunPriceTier = ((PriceDataInGame)gunPriceData).PriceTier;
        Sprite priceSprite;
        if (gunPriceTier.Currency == InGameCurrencyType.Coins) {
            priceSprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_48pt");
            priceWithIcon.PriceIcon.sprite = priceSprite;
            disPriceWithIcon.PriceIcon.sprite = priceSprite;
        } else if (gunPriceTier.Currency == InGameCurrencyType.Gems) {
            priceSprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_48pt");
            priceWithIcon.PriceIcon.sprite = priceSprite;
            disPriceWithIcon.PriceIcon.sprite = priceSprite;
        }

        // Sale state comes from the current weapon, not the gun argument. SimpleSale shows only
        // the discount button and price; any other state shows only the regular button. Facebook
        // and claim controls are hidden either way.
        if (GunViewController.Instance.CurrentWeapon.SaleState == GunSaleState.SimpleSale) {
            loginFacebackButton.gameObject.SetActive(false);
            claimButton.gameObject.SetActive(false);
            disBuyButton.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);
            loginFacebackText.SetActive(false);
            disPriceWithIcon.SetPrice(gunPriceData.PriceString, false);
        }
        else {
            disBuyButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
            loginFacebackButton.gameObject.SetActive(false);
            claimButton.gameObject.SetActive(false);
            loginFacebackText.SetActive(false);
            priceWithIcon.SetPrice(gunPriceData.PriceString, false);
        }
    }

    public override void UpdateUI() {
        UpdatePerksInfo();

        Gun gun = GunViewController.Instance.CurrentWeapon;
        titleText.text = LocalisationManager.Instance.GetTextByKey(gun.GunName);
    }

}
