/*
 * Left-hand gun shop control with two modes. It either shows an upgrade button with a price and
 * currency icon laid out in cells, or, once all perks are unlocked, a coloured info panel with a
 * well-done label. While enabled, taps on the upgrade button play a sound.
 */
using System;
using UnityEngine;

public class GUIGunShopLeftButton : MonoBehaviour
{
    [SerializeField]
    private tk2dUIItem upgradeButton;

    [SerializeField]
    private tk2dBaseSprite infoBackground;

    [SerializeField]
    private tk2dTextMesh upgradePriceLabel;

    [SerializeField]
    private tk2dSprite currencyIcon;

    [SerializeField]
    private GUILayoutCell priceLabelCell;

    [SerializeField]
    private GUILayoutCell currencyIconCell;

    [SerializeField]
    private tk2dTextMesh wellDoneLabel;

    [SerializeField]
    private tk2dTextMesh lockedByRankLabel;

    [SerializeField]
    private Color infoNodeWellDoneColor;

    [SerializeField]
    private Color lockedColor;

    [SerializeField]
    private GUILayouter layouter;

    private void OnEnable()
    {
        this.upgradeButton.OnClick += new Action(this.Button_OnClick);
    }

    private void OnDisable()
    {
        this.upgradeButton.OnClick -= new Action(this.Button_OnClick);
    }

    public void SetPrice(int price, InGameCurrencyType currency)
    {
        this.upgradeButton.gameObject.SetActive(true);
        this.infoBackground.gameObject.SetActive(false);
        this.upgradePriceLabel.text = price.ToString();
        // The cell gets the text width plus the layouter's default offset, halved on retina: a
        // 60-unit mesh becomes (60 + DEFAULT_OFFSET) × 0.5.
        this.priceLabelCell.SizeValue = (this.upgradePriceLabel.CurrentMeshBounds.size.x + GUILayouter.DEFAULT_OFFSET) * ((!tk2dSystem.IsRetina) ? 1f : 0.5f);
        this.layouter.UpdateLayout();
        // A currency other than coins or gems keeps whatever sprite the icon already had.
        if (currency == InGameCurrencyType.Coins)
        {
            this.currencyIcon.SetSprite("coins_48pt");
        }
        else if (currency == InGameCurrencyType.Gems)
        {
            this.currencyIcon.SetSprite("gems_48pt");
        }
        // Sized from the untrimmed sprite bounds with the same retina halving as the price cell.
        this.currencyIconCell.SizeValue = this.currencyIcon.GetUntrimmedBounds().size.x * ((!tk2dSystem.IsRetina) ? 1f : 0.5f);
    }

    public void SetAllPerksUnlocked()
    {
        this.upgradeButton.gameObject.SetActive(false);
        this.infoBackground.gameObject.SetActive(true);
        this.wellDoneLabel.gameObject.SetActive(true);
        this.lockedByRankLabel.gameObject.SetActive(false);
        this.infoBackground.color = this.infoNodeWellDoneColor;
    }

    private void Button_OnClick()
    {
        // This handler only plays the click sound.
        SoundsManager.Play("BuyPerkUp");
    }
}
