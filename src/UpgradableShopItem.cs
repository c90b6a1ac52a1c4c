using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class UpgradePrice {
	public string priceKey;

	public int Price {
		get {
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).CurrencyAmoount;
		}
	}

	public InGameCurrencyType Currency {
		get {
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).Currency;
		}
	}
}

public class UpgradableShopItem : ShopItem {
	private static string SWRVE_PURCHASE_KEY =
#if UNITY_ANDROID
	AndroidReplacementsPrefab.androidSwrvePrefix+
#endif
	".Upgrade.";

	[SerializeField]
	private UpgradePrice[] prices;

	private Ability cachedAbility;
	[SerializeField]
	private AbilityType connectedAbility = AbilityType.None;
	[SerializeField]
	private BoosterType connectedBooster = BoosterType.None;

	public event System.Action<ShopItem> OnUpgradableItemPurchased;

	public Ability ConnectedAbility {
		get {
			if (cachedAbility == null) {
				cachedAbility = SingletonMonoBehaviour<AbilityManager>.Instance.GetAbilityOfType(connectedAbility);
			}
			return cachedAbility;
		}
	}

	public BoosterType ConnectedBooster {
		get {
			return connectedBooster;
		}
	}

	public override float DiscountedPrice {
		get {
			return Price * (100f - Discount) / 100f;
		}
	}

	public override string ShopDescription {
		get {
			return base.ShopDescription;
		}
		set {
			base.ShopDescription = value;
		}
	}

	public override int Price {
		get {
			if (IsMaxLevelReached) {
				return 0;
			}
			UpgradePrice price;
			if (connectedBooster != BoosterType.None) {
				price = prices[SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(connectedBooster).BoosterLevel];
			} else {
				price = prices[ConnectedAbility.Level];
			}
			return price.Price;
		}
	}

	public override InGameCurrencyType InGameCurrencyType {
		get {
			if (IsMaxLevelReached) {
				return InGameCurrencyType.Gems;
			}
			if (connectedBooster != BoosterType.None) {
				return prices[SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(connectedBooster).BoosterLevel].Currency;
			}
			return prices[ConnectedAbility.Level].Currency;
		}
	}

	public int CurrentLevel {
		get {
			if (connectedBooster != BoosterType.None) {
				var booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(connectedBooster);
				return booster.BoosterLevel;
			} else {
				return ConnectedAbility.Level;
			}
		}
	}

	public bool IsMaxLevelReached {
		get {
			if (connectedBooster != BoosterType.None) {
				var booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(connectedBooster);
				return booster.IsBoosterUpgradedToMax;
			} else {
				return ConnectedAbility.Level == ConnectedAbility.MaxLevel;
			}
		}
	}

	private void OnEnable() {
		if (connectedBooster == BoosterType.None) {
			GunViewController.OnWeaponChanged += HandleOnWeaponChanged;
		}
	}

	private void OnDisable() {
		if (connectedBooster == BoosterType.None) {
			GunViewController.OnWeaponChanged -= HandleOnWeaponChanged;
		}
	}

	public override bool TryBuy() {
		if (IsMaxLevelReached) {
			return false;
		}
		return base.TryBuy();
	}

	public void UpgradeConnectedItem() {
		if (IsMaxLevelReached) {
			return;
		}
		if (connectedBooster != BoosterType.None) {
			SingletonMonoBehaviour<BoosterManager>.Instance.UpgradeBooster(connectedBooster);
		} else {
			ConnectedAbility.Level++;
		}
		UpdateDescriptions();
		if (OnUpgradableItemPurchased != null) {
			OnUpgradableItemPurchased(this);
		}
	}

	public void UpdateDescriptions() {
		if (ConnectedAbility != null) {
			ShopDescription = ConnectedAbility.UpdateShopDescription();
		}
		if (connectedBooster != BoosterType.None) {
			ShopDescription = SingletonMonoBehaviour<BoosterManager>.Instance.GetDescriptionByType(connectedBooster, BoosterDescriptionType.CurrentLevel);
		}
		if (GUIItem != null) {
			GUIItem.UpdateDescription();
		}
	}

	protected override void OnPurchaseComplete(SwrveReward reward) {
		base.OnPurchaseComplete(reward);
		GetReward();
	}

	private void GetReward() {
		System.Collections.Generic.Dictionary<string, string> actionParams = new System.Collections.Generic.Dictionary<string, string>();
		actionParams.Add(SwrveActionManager.ActionType.buyingame.ToDescription(),
		                 SwrveActionManager.ActionParams.genericingameitem.ToDescription());
		actionParams.Add(SwrveActionManager.ActionParams.currency.ToDescription(), InGameCurrencyType.ToString());
		actionParams.Add(SwrveActionManager.ActionParams.price.ToDescription(), Price.ToString());
		string itemType = connectedBooster == BoosterType.None ? ConnectedAbility.Type.ToString() : ConnectedBooster.ToString();
		actionParams.Add(SwrveActionManager.ActionParams.reward.ToDescription(), "{\"cu\":{\"" + itemType + "\":" + "1" +
		"}}");
		var swrveCustomAction = new SwrveCustomAction(SwrveActionManager.ActionType.buyingame.ToDescription(), actionParams);

		SwrveReward reward =
			JsonConvert.DeserializeObject<SwrveReward>(swrveCustomAction.ActionParams[SwrveActionManager.ActionParams.reward.ToDescription()]);
		if (reward != null) {
			reward.GetReward();
			UpdateDescriptions();
		}
	}

	private void HandleOnWeaponChanged(ShootingGun obj) {
		UpdateDescriptions();
	}
}
