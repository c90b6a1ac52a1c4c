/*
 * Prices a shop item in gems or coins according to a price tier, checking the player's balance in
 * Profile and deducting from it on purchase. BuyProduct consults IsPriceEnough first; when the
 * balance is short it opens the matching currency screen and returns false. Sale prices are new
 * instances built from a discounted tier, with percents from TextParserManager, which is passed 20
 * or 70.
 */
using System;

public class PriceDataInGame : PriceData
{
    const int OUTFIT_DEFAULT_OFFER_SALE = 20;
    const int OUTFIT_DEFAULT_OFFER_SUPER_SALE = 70;

    PriceTierManager.PriceTier tier;

    public PriceDataInGame (PriceTierManager.PriceTier _tier)
    {
        tier = _tier;
    }

    #region Implementation of PriceData

    public override void PreBuyAction(Gun gun, Action<StoreKitShopItem> buyAction, Action upgradeAction)
    {
        // The buyAction argument is not used; upgradeAction runs only when the gun's upgrade
        // attempt returns true.
        if (gun.TryToUpgradeLevel())
        {
            upgradeAction();
        }
    }

    public override bool BuyProduct ()
    {
        bool reuslt = true;

        var isGemsCurrency = (PriceTier.Currency == InGameCurrencyType.Gems);

        if (IsPriceEnough)
        {
            if (isGemsCurrency)
            {
                // Gems are set to a new total rather than spent, so 100 gems with a price of 30
                // becomes 70.
                Profile.Instance.ChangeGemsAmountToValue (Profile.Instance.Gems - PriceTier.CurrencyAmoount);
            }
            else
            {
                Profile.Instance.SpendCoinsWithAmount (PriceTier.CurrencyAmoount);
            }
        }
        else 
        {
            // With too little currency, nothing is deducted and the gems or coins screen opens
            // instead.
            UIManager.Get (isGemsCurrency ? UIScreens.GemsUI : UIScreens.CoinsUI).Open (true);
            reuslt = false;
        }

        return reuslt;
    }

    public override string PriceIcon {
        get {
            return PriceTier.Currency == InGameCurrencyType.Gems ? "gems_48pt" : "coins_48pt";
        }
    }

    public override string PriceOfferIcon {
        get {
            return PriceTier.Currency == InGameCurrencyType.Gems ? "gems_48pt" : "coins_48pt";
        }
    }

    public override string PriceString {
        get {
            return tier.CurrencyAmoount.ToString();
        }
    }

    public override bool IsPriceEnough {
        get {
            var currency = (tier.Currency == InGameCurrencyType.Gems) ? Profile.Instance.Gems : Profile.Instance.Coins;
            // Equality counts as enough, so a price of 30 with exactly 30 held passes.
            return (tier.CurrencyAmoount <= currency);
        }
    }

    public override bool IsAvailableProductPriceToShow {
        get {
            return true;
        }
    }

    public PriceTierManager.PriceTier PriceTier {
        get {
            return tier;
        }
    }

    public override float PriceInCurrency
    {
        get
        {
            return (float)tier.CurrencyAmoount;
        }
    }

    int SalePercentValue
    {
        get
        {
            return TextParserManager.Instance.GetOutfitOfferSalePercent(OUTFIT_DEFAULT_OFFER_SALE);
        }
    }

    int SuperSalePercentValue
    {
        get
        {
            return TextParserManager.Instance.GetOutfitOfferSuperSalePercent(OUTFIT_DEFAULT_OFFER_SUPER_SALE);
        }
    }

    public override PriceData PriceDataWithSaleState (GunSaleState saleState)
    {
        PriceData priceData = null;
        // Any sale state other than these two leaves priceData null, so callers get null back.
        switch (saleState)
        {
            case GunSaleState.SimpleSale:
                priceData = new PriceDataInGame (PriceTier.PriceTierWithSale(SalePercentValue));
                break;
            case GunSaleState.SuperSale:
                priceData = new PriceDataInGame (PriceTier.PriceTierWithSale(SuperSalePercentValue));
                break;
        }

        return priceData;
    }

    #endregion
}
