/*
 * The label for one pre-game booster, which switches between two layouts. With owned stock it
 * shows "x" plus the count, a use text and a bounce effect; without stock it shows the currency
 * icon and the price. UpdateContent picks the layout from AvailableCount and mirrors it on the
 * target button's free-use coloring. When the target button raises OnPressed, the count, use text,
 * icon and price are all hidden and the bounce stops. Both layouts refresh the localized title.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PreGameBoosterPrice : MonoBehaviour
{
    private const string AVAILABLE_COUNT_PREFIX = "x";
    private const string COINS_SPRITE_NAME = "coins_48pt";
    private const string GEMS_SPRITE_NAME = "gems_48pt";
    private const string HEADSTART_TITLE_KEY = "gui.boosters.headstart";
    private const string BONUS_MULTIPLIER_TITLE_KEY = "gui.boosters.multiplierBooster";
    private const string BONUS_AMMO_TITLE_KEY = "gui.boosters.ammo";
    [SerializeField]
    private BoosterType boosterType;
    [SerializeField]
    private BuyPropsButton targetButton;
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text price;
    [SerializeField]
    private Text availableCount;
    [SerializeField]
    private GameObject useText;
    [SerializeField]
    private Image icon;
    private GUIBounceControl bounceControl;

    private bool isAvailableStateActivated;

    /// <summary>
    /// Setting true writes the count text (AvailableCount 3 gives "x3") and starts the bounce.
    /// Setting false picks the coins or gems sprite from the booster's currency and writes the
    /// price. The matching group of objects is then shown and the other group hidden.
    /// </summary>
    private bool IsAvailableStateActivated
    {
        get
        {
            return isAvailableStateActivated;
        }
        set
        {
            isAvailableStateActivated = value;
            if (value == true)
            {
                availableCount.text = AVAILABLE_COUNT_PREFIX + BoosterInfo.AvailableCount;
                IsBounceActivated = true;
            }
            else
            {
                icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, BoosterInfo.InGameCurrencyType == InGameCurrencyType.Coins ? COINS_SPRITE_NAME : GEMS_SPRITE_NAME);
                price.text = BoosterInfo.Price.ToString();
            }

            availableCount.gameObject.SetActive(value);
            useText.SetActive(value);
            icon.gameObject.SetActive(!value);
            price.gameObject.SetActive(!value);
            SetUpTitle();
        }
    }

    private BoosterShopItem BoosterInfo
    {
        get
        {
            return SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(boosterType);
        }
    }

    /// <summary>
    /// Looked up in the children on first use and cached afterwards. When no child has one, the
    /// lookup repeats on each access and the bounce setter does nothing.
    /// </summary>
    private GUIBounceControl BounceControl
    {
        get
        {
            if (bounceControl == null)
            {
                bounceControl = GetComponentInChildren<GUIBounceControl>();
            }
            return bounceControl;
        }
    }

    private bool IsBounceActivated
    {
        set
        {
            if (BounceControl != null)
            {
                if (value == true)
                {
                    BounceControl.Show();
                }
                else
                {
                    BounceControl.Hide();
                }
            }
        }
    }

    /// <summary>
    /// Subscribed only while enabled, so a disabled label does not react to the button and is not
    /// left registered on it.
    /// </summary>
    void OnEnable()
    {
        targetButton.OnPressed += TargetButton_OnPressed;
    }

    void OnDisable()
    {
        targetButton.OnPressed -= TargetButton_OnPressed;
    }

    /// <summary>
    /// An owned count of zero or below selects the price layout.
    /// </summary>
    public void UpdateContent()
    {
        if (BoosterInfo.AvailableCount > 0)
        {
            IsAvailableStateActivated = true;
            targetButton.IsFreeUseAvailable = true;
        }
        else
        {
            IsAvailableStateActivated = false;
            targetButton.IsFreeUseAvailable = false;
        }
    }

    /// <summary>
    /// Headstart uses its localized text as is. AmmoBonus and every other type replace
    /// "%tag_target%" in the localized text: for ammo, with the current weapon's shots for its ammo
    /// booster upgrade count; for the rest, with the booster's current boost value.
    /// </summary>
    private void SetUpTitle()
    {
        if (boosterType == BoosterType.Headstart) // HeadStart
        {
            title.text = LocalisationManager.Instance.GetTextByKey(HEADSTART_TITLE_KEY);
        }
        else if (boosterType == BoosterType.AmmoBonus)
        {
            string titleString = LocalisationManager.Instance.GetTextByKey(BONUS_AMMO_TITLE_KEY);
            GunViewController gunViewController = SingletonMonoBehaviour<GunViewController>.Instance;
            title.text = titleString.Replace("%tag_target%", gunViewController.CurrentWeapon.GetShotsForValue(gunViewController.CurrentWeapon.CurrentAmmoBoosterUpgradeCount).ToString());
        }
        else
        {
            string titleString = LocalisationManager.Instance.GetTextByKey(BONUS_MULTIPLIER_TITLE_KEY);
            title.text = titleString.Replace("%tag_target%", BoosterInfo.CurrentBoostValue.ToString());
        }
    }

    /// <summary>
    /// Hides both layouts at once instead of switching state, so the pressed button shows only the
    /// title until UpdateContent runs again.
    /// </summary>
    void TargetButton_OnPressed()
    {
        IsBounceActivated = false;
        availableCount.gameObject.SetActive(false);
        useText.SetActive(false);
        icon.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
    }
}
