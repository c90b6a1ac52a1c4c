using System;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Shop entry with a price in coins or gems and an optional percent discount. A successful buy or a
/// free grant hands out a reward and raises OnShopItemPurchased.
/// </summary>
public class ShopItem : MonoBehaviour 
{
    //items marked with SerializeField attribute
    //They are serialized only because of the possibility to debug item easily using editor inspector
    [SerializeField]
    public string shopItemID = null;
    [SerializeField]
    public bool availible;
    [SerializeField]
    public string iconName;
    [SerializeField]
    public int tier;
    [SerializeField]
    public string shopTitle;

    public bool IsDiscountOneTimeOffer { get; set; }

    public bool Availible
    {
        get
        {
            return availible;
        }

        set
        {
            availible = value;
        }
    }

    private int quantity;

    /// The number of items user will recieve (tier * rate)
    public int Quantity
    {
        get
        {
            return quantity;
        }
    }

    //The amount in percent. We represent it in real format (from 0..100)
    protected float discount = 0.0f;

    public float Discount
    {
        get
        {
            return discount;
        }
    }
    
    public string IconName
    {
        get
        {
            return this.iconName;
        }

        set
        {
            iconName = value;
        }
    }

    public string ShopItemID
    {
        get
        {
            // A null ID reads as an empty string, so lookups by ID never get null.
            return this.shopItemID == null ? string.Empty :  this.shopItemID;
        }
    }


    // In case the item is free, for instance Coins 0 or Energy 0 this field will contain the defaul item amount we will give to user
    protected float defaultFreeAmount;
    public float DefaultFreeAmount
    {
        get { return defaultFreeAmount; }
    }

    //Is most popular item - it was downloaded as data from server
    public bool IsMostPopular
    {
        get
        {
            // The list is queried on every access, not cached.
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetMostPopularPurchases().Contains(this.ShopItemID);
        }
    }

    //Is best Value item - it was downloaded as data from server
    public bool IsBestValue
    {
        get
        {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetBestValuePurchases().Contains(this.ShopItemID);
        }
    }

    public string ShopTitle
    {
        get
        {
            return shopTitle;
        }
    }

    private string shopDescription = string.Empty;
    public virtual string ShopDescription
    {
        get
        {
            return shopDescription;                      
        }
        set
        {
            shopDescription = value;
        }
    }

    public static string COINS_ICON_NAME = "coins_0";
    public static string GEMS_ICON_NAME = "gems_0";
    public static string ENERGY_ICON_NAME = "energy_0";

    public static int MAX_GEMS_COINS_INDEX = 6;

    public event Action<ShopItem> OnShopItemPurchased;

    public int Tier
    {
        get
        {
            // Read on every access from remote store data keyed by item ID. The serialized tier is
            // only the fallback.
            return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.STORE_DATA_KEY, ShopItemID, tier);
        }
    }

    //Price component. PriceTier or PriceAmount
    protected IPriceComponent priceComponent = new PriceAmount(0, InGameCurrencyType.Gems);

    public void UpdatePriceTier(PriceTierManager.PriceTier newPriceTier)
    {
        this.PriceComponent = newPriceTier;
    }

    public void UpdatePriceAmount(PriceAmount newPriceAmount)
    {
        this.PriceComponent = newPriceAmount;
    }

    
    //getters and setters
    public GUIShopItem GUIItem { get; set; }

    private IPriceComponent PriceComponent
    {
        get
        {
            return this.priceComponent;
        }

        set
        {
            this.priceComponent = value;
        }
    }


    //Get for free
    public virtual void GetForFree()
    {
        // Null makes OnPurchaseComplete fall back to the default reward for this ID, and no
        // currency is spent.
        this.OnPurchaseComplete(null);
    }
    
    //Main logic
    public virtual bool TryBuy()
    {
        bool success = false;

        if (this.InGameCurrencyType == InGameCurrencyType.Coins)
        {
            if (SingletonMonoBehaviour<Profile>.Instance.IsEnoughCoins((int)this.DiscountedPrice))
            {                
                SingletonMonoBehaviour<Profile>.Instance.SpendCoinsWithAmount((int)this.DiscountedPrice);                
                success = true;
            }
            else
            {
                // The popup gets the shortfall, not the full price.
                UIManager.Instance.ShowNoCoinsPopup((int)this.DiscountedPrice - SingletonMonoBehaviour<Profile>.Instance.TotalCoins, this);
            }             
        }
        else if (this.InGameCurrencyType == InGameCurrencyType.Gems)
        {
            if (SingletonMonoBehaviour<Profile>.Instance.IsEnoughGems((int) this.DiscountedPrice))
            {                
                // Gems are set to an absolute value, so the balance is read and written in one
                // statement.
                SingletonMonoBehaviour<Profile>.Instance.ChangeGemsAmountToValue(SingletonMonoBehaviour<Profile>.Instance.Gems - (int)this.DiscountedPrice);
                success = true;
            }
            else
            {
                UIManager.Instance.ShowNoGemsPopup((int)this.DiscountedPrice - SingletonMonoBehaviour<Profile>.Instance.Gems, this);
            }
        }
        else
        {
            // No currency matched, so nothing is charged and TryBuy returns false.
            CustomDebug.LogWarning("ShopItem: Currency not set properly!");
        }


        // The reward and the event come only after the currency has been taken.
        if (success)
        {
            this.OnPurchaseComplete(null);
        }

        return success;
    }

    public virtual float DiscountedPrice
    {
        get
        {
            // Discount runs from 0 to 100. Example: a price of 150 at 20 gives 120. Callers cast
            // to int, so 84.15 becomes 84.
            return this.Price * (100.0f - discount) / 100.0f;
        }
    }

    /// <summary>
    /// The price of item. Currency depends on child instance
    /// </summary>
    public virtual int Price
    {
        get
        {
            return this.PriceComponent.CurrencyAmoount;
        }
    }

    /// <summary>
    /// The price currency. Type depends on child instance
    /// </summary>
    /// 
    public virtual InGameCurrencyType InGameCurrencyType
    {
        get
        {
            return this.PriceComponent.Currency;
        }
    }


    /// <summary>
    /// Signal if we can buy the item. By default it returns true.
    /// </summary>
    /// 
    public virtual bool CanBuy
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// What to do after we get the item
    /// </summary>
    protected virtual void OnPurchaseComplete(SwrveReward reward)
    {
        if (reward != null)
        {
            reward.GetReward();
        }
        else if (SingletonMonoBehaviour<SwrveActionManager>.Instance.DefaultRewards.ContainsKey(this.ShopItemID))
        {
			// Default rewards are stored as JSON strings. A null parse result grants nothing.
			var r = SingletonMonoBehaviour<SwrveActionManager>.Instance.DefaultRewards [this.ShopItemID];
			var swreward = JsonConvert.DeserializeObject <SwrveReward>(r);
			if(swreward!=null)
				swreward.GetReward();
        }

        // Listeners are notified even when no reward was found for this ID.
        if (this.OnShopItemPurchased != null)
        {
            this.OnShopItemPurchased(this);
        }
    }

    /// <summary>
    /// What to do if we can't get the item
    /// </summary>
    public virtual void OnPurchaseFailed()
    {
        // Only the first record whose key equals ShopItemID is removed.
        RewardRecord recode = SingletonMonoBehaviour<SwrveActionManager>.Instance.Purchases.Find(x => x.key == ShopItemID);
        if (recode!= null)
        {
            SingletonMonoBehaviour<SwrveActionManager>.Instance.RemoveRecivedReward(recode);
        }
    }

    #region Update Price and Quantity
    public void UpdatePriceByShopPositionIndex(int index, ShopItemsType type )
    {
        int currencyRate = 0; //coins, gems, energy rate
        float itemAdditionalBonusPercent = 0;

        // Any other type leaves the rate at 0, so quantity becomes 0.
        switch (type)
        {
            case ShopItemsType.Coins:
                currencyRate = SingletonMonoBehaviour<ShopManager>.Instance.CoinsPerBux;
                itemAdditionalBonusPercent = SingletonMonoBehaviour<ShopManager>.Instance.AdditionalCoinsBonusPercent;
                break;

            case ShopItemsType.Gems:
                currencyRate = SingletonMonoBehaviour<ShopManager>.Instance.GemsPerBux;
                itemAdditionalBonusPercent = SingletonMonoBehaviour<ShopManager>.Instance.AdditionalGemsBonusPercent;
                break;

            case ShopItemsType.Energy:
                currencyRate = SingletonMonoBehaviour<ShopManager>.Instance.EnergyPerBux;
                itemAdditionalBonusPercent = SingletonMonoBehaviour<ShopManager>.Instance.AdditionalEnergyBonusPercent;
                break;
        }

        int defultQuantityValue = this.Tier * currencyRate;


        // Only positions above 0 get a bonus. Index 0 yields the bare tier * rate.
        if (index > 0)
        {
            // The bonus value is used as a fraction and grows with position. Example: tier 2 at
            // rate 100 gives 200; a bonus of 0.1 at index 3 gives 200 * 0.3 = 60 free, so quantity
            // is 260.
            defaultFreeAmount = (int)(defultQuantityValue * (itemAdditionalBonusPercent * index));
            quantity = (int)(defultQuantityValue + defaultFreeAmount);
        }
        else
        {
            quantity = defultQuantityValue;
        }
    }



    #endregion

}
