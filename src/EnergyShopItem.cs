using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class EnergyShopItem : ShopItem {
	private static string SWRVE_PURCHASE_KEY =
#if UNITY_ANDROID
	AndroidReplacementsPrefab.androidSwrvePrefix +
#endif
	"Energy.ingame";

	[SerializeField]
	private string priceKey;

    public override int Price
    {
        get
        {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).CurrencyAmoount;
        }
    }

	public override InGameCurrencyType InGameCurrencyType {
		get {
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).Currency;
		}
	}

	private void GetReward() {
		Dictionary<string, string> actionParams = new Dictionary<string, string>();
		actionParams.Add(SwrveActionManager.ActionType.buyingame.ToDescription(),
		                 SwrveActionManager.ActionParams.genericingameitem.ToDescription());
		actionParams.Add(SwrveActionManager.ActionParams.currency.ToDescription(), InGameCurrencyType.ToString());
		actionParams.Add(SwrveActionManager.ActionParams.price.ToDescription(), Price.ToString());
		actionParams.Add(SwrveActionManager.ActionParams.reward.ToDescription(), "{\"ci\":{\"" + BoosterType.Energy.ToString() + "\":" + Quantity +
		"}}");
		var swrveCustomAction = new SwrveCustomAction(SwrveActionManager.ActionType.buyingame.ToDescription(), actionParams);

		SwrveReward swrveReward =
			JsonConvert.DeserializeObject<SwrveReward>(swrveCustomAction.ActionParams[SwrveActionManager.ActionParams.reward.ToDescription()]);
		if (swrveReward != null) {
			swrveReward.GetReward();
		}
	}

    protected override void OnPurchaseComplete(SwrveReward reward)
    {
        base.OnPurchaseComplete(reward);
        GetReward();
        DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Energy, Price, (int) SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount, 0, 1,
            DlogManager.CurrentSceneName);
    }

}
