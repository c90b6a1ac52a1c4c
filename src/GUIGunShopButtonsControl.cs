/*
 * Drives the gun shop's bottom buttons through three states: Buy, ChooseUpgrade and RateMe. Each
 * Set method sets the centre button's caption, icon and colour, and whether the right-hand upgrade
 * button shows. The centre caption is drawn by one of two text meshes, and UseBigBuyLabel picks
 * which one the centre price control writes to, so each Set method chooses the label around its
 * SetPrice call. The left button only logs its click.
 */
using System;
using UnityEngine;

public class GUIGunShopButtonsControl : MonoBehaviour
{
    private const string OK_KEY = "gui.button.ok";

    private const string RATE_KEY = "gui.writeReview.button";

    [SerializeField]
    private GUICustomizableButton leftButton;

    [SerializeField]
    private GUICustomizableButton centerButton;

    [SerializeField]
    private GUICustomizableButton rightButton;

    [SerializeField]
    private GUIPriceWithIcon upgradePrice;

    [SerializeField]
    private GUIPriceWithIcon centerButtonPrice;

    [SerializeField]
    private tk2dTextMesh smallBuyLabel;

    [SerializeField]
    private tk2dTextMesh bigBuyLabel;

    private bool useBigBuyLabel;

    /// <summary>
    /// Last state applied by a Set method; before any call it is Buy, the enum's first value.
    /// </summary>
    private GUIGunShopButtonsControl.GunShopButtonState currentState;

    private Color greenButtonBack = new Color(0.47058824f, 0.77254903f, 0.12941177f);

    private Color blueButtonBack = new Color(0.05490196f, 0.6901961f, 0.91764706f);

    public GUIGunShopButtonsControl.GunShopButtonState CurrentState
    {
        get
        {
            return this.currentState;
        }
    }

    public GUICustomizableButton CenterButton
    {
        get
        {
            return this.centerButton;
        }
    }

    public GUICustomizableButton RightButton
    {
        get
        {
            return this.rightButton;
        }
    }

    public bool UseBigBuyLabel
    {
        get
        {
            return this.useBigBuyLabel;
        }
        set
        {
            // Nothing happens when the value is unchanged.
            if (this.UseBigBuyLabel != value)
            {
                this.useBigBuyLabel = value;
                if (this.useBigBuyLabel)
                {
                    this.centerButtonPrice.PriceLabel = this.bigBuyLabel;
                    this.bigBuyLabel.gameObject.SetActive(true);
                    this.smallBuyLabel.gameObject.SetActive(false);
                    // Copying the text keeps the caption when the visible label is swapped; for
                    // example, SetRateMeState writes into the big label and then switches to the
                    // small one.
                    this.bigBuyLabel.text = this.smallBuyLabel.text;
                }
                else
                {
                    this.centerButtonPrice.PriceLabel = this.smallBuyLabel;
                    this.smallBuyLabel.gameObject.SetActive(true);
                    this.bigBuyLabel.gameObject.SetActive(false);
                    this.smallBuyLabel.text = this.bigBuyLabel.text;
                }
            }
        }
    }

    private void OnEnable()
    {
        this.leftButton.Button.OnClick += new Action(this.LeftButton_Button_OnClick);
    }

    private void OnDisable()
    {
        this.leftButton.Button.OnClick -= new Action(this.LeftButton_Button_OnClick);
    }

    private void LeftButton_Button_OnClick()
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            // Logged as the screen ID followed directly by the gun ID, then .DOWN_BACK; skipped
            // when there is no current screen.
            DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.DOWN_BACK));
        }
    }

    public void SetBuyState(PriceData priceData)
    {
        // The label is chosen before SetPrice, so the price lands in the label that will be shown:
        // coin prices use the small label, and gem and other prices use the big one.
        this.UseBigBuyLabel = true;
        this.centerButtonPrice.IsIconHidden = false;
        if (priceData is PriceDataInGame)
        {
            PriceTierManager.PriceTier priceTier = ((PriceDataInGame)priceData).PriceTier;
            if (priceTier.Currency == InGameCurrencyType.Coins)
            {
                this.UseBigBuyLabel = false;
                this.centerButtonPrice.PriceIcon.SetSprite("coins_48pt");
            }
            else if (priceTier.Currency == InGameCurrencyType.Gems)
            {
                this.centerButtonPrice.PriceIcon.SetSprite("gems_48pt");
            }
        }
        else
        {
            // Any PriceData other than PriceDataInGame shows its string with no icon.
            this.centerButtonPrice.IsIconHidden = true;
        }
        this.centerButtonPrice.SetPrice(priceData.PriceString, false);
        this.centerButton.BackgroundColor = this.greenButtonBack;
        this.rightButton.gameObject.SetActive(false);
        this.currentState = GUIGunShopButtonsControl.GunShopButtonState.Buy;
    }

    public void SetUpgradeState(InGameCurrencyType currency, float price)
    {
        this.UseBigBuyLabel = true;
        if (price > 0f)
        {
            this.rightButton.gameObject.SetActive(true);
            if (currency == InGameCurrencyType.Coins)
            {
                this.upgradePrice.PriceIcon.SetSprite("coins_48pt");
            }
            else if (currency == InGameCurrencyType.Gems)
            {
                this.upgradePrice.PriceIcon.SetSprite("gems_48pt");
            }
            else
            {
                this.upgradePrice.IsIconHidden = true;
            }
            // F0 drops the fraction with rounding, so 149.6 shows as 150.
            this.upgradePrice.SetPrice(price.ToString("F0"), false);
        }
        else
        {
            // A price of zero or less hides the upgrade button.
            this.rightButton.gameObject.SetActive(false);
        }
        this.centerButtonPrice.IsIconHidden = true;
        // The localisation key is passed as the price string; it is the same text as OK_KEY.
        this.centerButtonPrice.SetPrice("gui.button.ok", false);
        this.centerButton.BackgroundColor = this.blueButtonBack;
        this.currentState = GUIGunShopButtonsControl.GunShopButtonState.ChooseUpgrade;
    }

    public void SetRateMeState()
    {
        this.rightButton.gameObject.SetActive(false);
        this.centerButtonPrice.IsIconHidden = true;
        this.centerButtonPrice.SetPrice("gui.writeReview.button", false);
        this.centerButton.BackgroundColor = this.greenButtonBack;
        this.currentState = GUIGunShopButtonsControl.GunShopButtonState.RateMe;
        // Switching last means that if the big label was in use, the caption just written into it
        // is copied to the small label.
        this.UseBigBuyLabel = false;
    }

    public enum GunShopButtonState
    {
        Buy,
        ChooseUpgrade,
        RateMe
    }
}
