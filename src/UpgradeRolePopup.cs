/*
 * Shows the current weapon's upgrade level and perks and lets the player buy the next level. The
 * upgrade button hands two callbacks to the weapon's price data: one for a direct purchase and one
 * for a store item purchase. Both end in OutfitPurchased, which plays effects, reselects the gun,
 * refreshes the perk view and logs the upgrade. Level 5 is treated as the top level throughout.
 * Opening also enables the third-person camera and makes the UI camera clear depth only.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.Assertions;

public class UpgradeRolePopup : BaseUI
{
    [SerializeField] private Button upgradeButton;
    [SerializeField] private Button backButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private Text titleText;
    [SerializeField] private Text nextAbilityContentText;
    [SerializeField] private Text abilitysContentText;
    [SerializeField] private Image upLeveDataImage;
    [SerializeField] private Image downLeveDataImage;
    [SerializeField] private PriceWithIcon priceWithIcon;

    private Color greenButtonBack = new Color(.4705882f, .7725490f, .1294117f);
    private Color blueButtonBack = new Color(.0549019f, .6901961f, .9176470f);

    #region constant text keys
    private const string HIGHEST_ROLE_KEY = "gui.UpgradeRolePopup.HighestLevel";
    #endregion

    public override void OnEnable()
    {
        base.OnEnable();

        // Added here and removed in OnDisable, so reopening the popup does not add the listeners
        // twice.
        upgradeButton.onClick.AddListener(OnUpgradeRode);
        backButton.onClick.AddListener(OnBack);
        closeButton.onClick.AddListener(OnBack);

    }

    public override void OnDisable()
    {
        base.OnDisable();

        upgradeButton.onClick.RemoveListener(OnUpgradeRode);
        backButton.onClick.RemoveListener(OnBack);
        closeButton.onClick.RemoveListener(OnBack);
    }

    private void OnBack()
    {
        CloseAndNoOpenPreWind(true);
    }

    private void OnUpgradeRode()
    {

        // The button click is logged only when a current screen exists.
        if (UIManager.Instance.CurrentScreen != null)
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.UPGRADE_OUTFIT));

        GunViewController weaponControl = SingletonMonoBehaviour<GunViewController>.Instance;
        // A weapon at level 5 can't be upgraded further, so the click stops here.
        if (weaponControl.CurrentWeapon.Level == 5)
            return;
        Action onPreBuy = () =>
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + ".UpgradeOutfit-" + weaponControl.CurrentWeapon.GunId + "-" + weaponControl.CurrentWeapon.Level);

            // Passing null runs the purchase effects with no store item to unsubscribe from.
            OutfitPurchased(null);
        };
        Action<StoreKitShopItem> onBuy = skItem =>
        {
            // The handlers are attached before TryBuy so that the item's purchased or failed event
            // reaches this popup.
            skItem.OnItemPurchased += OutfitPurchased;
            skItem.OnItemPurchaseFailed += OutfitPurchaseFailed;

            skItem.TryBuy();
        };

        weaponControl.CurrentWeapon.GunPriceData.PreBuyAction(weaponControl.CurrentWeapon, onBuy, onPreBuy);
    }

    private void OutfitPurchaseFailed(StoreKitShopItem skItem)
    {
        if (skItem != null)
            skItem.OnItemPurchaseFailed -= OutfitPurchaseFailed;
    }

    private void ChooseCurrentWeapon()
    {
        SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId);
    }

    private void OutfitPurchased(StoreKitShopItem skItem)
    {
        if (skItem != null)
        {
            // Detaching on success keeps a later purchase of the same item from calling this
            // handler again.
            skItem.OnItemPurchased -= OutfitPurchased;
        }

        SingletonMonoBehaviour<Intro>.Instance.PlayGunBuyEffect();
        SingletonMonoBehaviour<VoiceoverManager>.Instance.Play("bought-ammo");
        ChooseCurrentWeapon();
        UpdatePerksInfo();
        LogPerkBoughtEvent();
        LLParseManagerOURS.Instance.BuySolviLin();
        LLParseManagerOURS.Instance.AchievementData();
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled = true;
        // With Depth clear flags the UI camera keeps the colour already drawn, so the third-person
        // camera's view stays behind the UI.
        UIManager.Instance.UICamera.clearFlags = CameraClearFlags.Depth;
    }

    public void UpdatePerksInfo()
    {
        ShootingGun tmp = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;

        const int maxpePerkNum = 5;

        // Both bars fill to (Level + 1) / 6: level 0 gives about 0.17 and level 5 gives 1.
        downLeveDataImage.fillAmount = upLeveDataImage.fillAmount = (tmp.Level + 1) / 6f;

        // At level 5 the next-ability text shows the highest-level message and only the back
        // button is shown. Below level 5 the upgrade button is shown instead.
        if (tmp.Level == 5)
        {
            downLeveDataImage.gameObject.SetActive(true);
            
            nextAbilityContentText.text = LocalisationManager.Instance.GetTextByKey(HIGHEST_ROLE_KEY);
            upgradeButton.gameObject.SetActive(false);
            backButton.gameObject.SetActive(true);
        }
        else
        {
            backButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);
            
            nextAbilityContentText.text = PerkManager.PercDescriptionByLevel(tmp.Level, tmp);
        }

        StringBuilder sb = new StringBuilder();

        // Lists all five perks and colours blue those with an index below the level. At level 2,
        // perks 0 and 1 are blue and perks 2 to 4 are grey.
        for (int i = 0; i < maxpePerkNum; i++)
        {
            string perkDescription = PerkManager.PercDescriptionByLevel(i, tmp);
            sb.Append((i < tmp.Level ? "<color=\"#0EB0EAFF\">" : "<color=\"#666666FF\">") + "• " + perkDescription + "\n</color>");
        }
        
        if (tmp.Level != 5)
        {
            // The price comes from the perk at the current level, the first one not yet coloured
            // as owned.
            SetUpgradeState(tmp.GetPerkByGunLevel(tmp.Level).Currency, tmp.GetPerkByGunLevel(tmp.Level).Price);
        }
        abilitysContentText.text = sb.ToString();
    }

    private void LogPerkBoughtEvent()
    {
        ShootingGun gun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, gun.MissionEventId);
        CustomDebug.Log("Perk " + MissionEventType.Upgrade + " for " + gun.MissionEventId, DebugGroup.Purchases);
    }

    public void SetUpgradeState(InGameCurrencyType currency, float price)
    {
        // A zero or negative price leaves the price widget untouched, so its previous value stays
        // shown.
        if (price > 0)
        {
            if (currency == InGameCurrencyType.Coins)
            {
                priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_48pt");
            }
            else if (currency == InGameCurrencyType.Gems)
            {
                priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_48pt");
            }
            else
            {
                // Any currency other than coins or gems hides the icon.
                priceWithIcon.IsIconHidden = true;
            }
            // F0 rounds to whole units, so 149.6 shows as 150.
            priceWithIcon.SetPrice(price.ToString("F0"));
        }
    }

    public override void UpdateUI()
    {
        // Refreshes the perks first, then sets the title from the weapon's name key.
        UpdatePerksInfo();
        ShootingGun currentRole = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
        titleText.text = LocalisationManager.Instance.GetTextByKey(currentRole.GunName);
    }
}
