/*
 * A buyable pre-game booster whose level picks a boost value from a per-type list held by
 * TextParserManager, and whose price and currency come from a price tier looked up by priceKey.
 * When a purchase completes the booster is marked activated. If a panel is attached and not yet
 * pressed, that presses the panel, registers the type with BoosterManager and applies the type's
 * effect. Instance events tell listeners about level changes, upgrades and the need to save, and a
 * static event carries the bonus multiplier value.
 */
using UnityEngine;

public class BoosterShopItem : ShopItem
{
	public static event System.Action<int> OnQuickMultiplierActivated;//send multiplier value

	public event System.Action OnLevelChanged;
	public event System.Action OnBoosterLevelUpgrade;

	public event System.Action<BoosterShopItem> OnSaveData;

	private const string Booster_Key = "Booster_Key_";
	private static string SWRVE_PURCHASE_KEY = ".Pregame";

	[SerializeField]
	private BoosterType type;
	[SerializeField]
	private string priceKey;

	[SerializeField]
	private int availableCount;

	[SerializeField]
	private int boosterLevel;
	[SerializeField]
	private int[] boostValue;

	private bool isBoosterActivated;

	private string typeStringValue = string.Empty;

	private BuyPropsButton panel;

	public bool IsBoosterActivated {
		get {
			return isBoosterActivated;
		}
		// Activation runs only on a change from false to true while an attached panel is
		// unpressed, so SetPanel must be called before the purchase completes. Types other than
		// the three in the switch only register with BoosterManager.
		set {
			if (isBoosterActivated != value) {
				isBoosterActivated = value;
				if (value && panel != null && !panel.IsPressed) {
					panel.IsPressed = true;
					SingletonMonoBehaviour<BoosterManager>.Instance.SetBoosterActive(Type);

					switch (Type) {
					case BoosterType.Headstart:
						ActivateHeadstart();
						break;
					case BoosterType.BonusMultiplier:
						ActivateBonusMultiplier();
						break;
					case BoosterType.AmmoBonus:
						ActivateBonusAmmo();
						break;
					}
				}
			}
		}
	}

	public virtual int CurrentBoostValue {
		get {
			return BoostValueAtLevel(BoosterLevel);
		}
	}

	public virtual int NextBoostValue {
		get {
			return BoostValueAtLevel(BoosterLevel + 1);
		}
	}

	public BoosterType Type {
		get {
			return type;
		}
	}

	public string PriceKey {
		get {
			return priceKey;
		}
	}

	public virtual bool IsBoosterUpgradedToMax {
		get {
			// True only when the level equals the last index of the value list, e.g. level 3 with
			// four values.
			if (BoosterLevel == BoostValue.Count - 1){
				return true;
			} else {
				return false;
			}
		}
	}

	public int BoosterLevel {
		get {
			return boosterLevel;
		}
		set {
			if (boosterLevel != value) {
				boosterLevel = value;
				// The change event fires here only for the Energy booster, while
				// HandleOnBoosterUpgrade raises it for any type.
				if (type == BoosterType.Energy && OnLevelChanged != null) {
					OnLevelChanged();
				}
			}
		}
	}

	public int AvailableCount {
		get {
			return availableCount;
		}
		set {
			availableCount = value;
		}
	}

	public override int Price {
		get {
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).CurrencyAmoount;
		}
	}

	public override InGameCurrencyType InGameCurrencyType {
		get {
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).Currency;
		}
	}

	private string BoosterKey {
		get {
			return Booster_Key + type;
		}
	}

	/// <summary>
	/// Fetched again from TextParserManager on every access, keyed by the enum's name.
	/// </summary>
	private System.Collections.Generic.List<int> BoostValue {
		get {
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetBoosterValues(TypeStringValue);
		}
	}

	private string TypeStringValue {
		get {
			if (typeStringValue == string.Empty) {
				typeStringValue = type.ToString();
			}
			return typeStringValue;
		}
	}

	public void SetPanel(BuyPropsButton newPanel) {
		panel = newPanel;
	}

	public void HandleOnBoosterUpgrade() {
		if (OnBoosterLevelUpgrade != null) {
			OnBoosterLevelUpgrade();
		}
		if (OnLevelChanged != null) {
			OnLevelChanged();
		}
	}

	protected override void OnPurchaseComplete(SwrveReward reward) {
		base.OnPurchaseComplete(reward);

		// Activation runs after the base purchase handling and before OnSaveData, so listeners
		// saving this item already see the activated flag.
		IsBoosterActivated = true;
		if (OnSaveData != null) {
			OnSaveData(this);
		}
	}

	private void ActivateHeadstart() {
		SingletonMonoBehaviour<HeadstartPowerup>.Instance.BoostValue = CurrentBoostValue;
		SingletonMonoBehaviour<HeadstartPowerup>.Instance.IsBought = true;
	}

	private void ActivateBonusMultiplier() {
		FireOnQuickMultiplierActivated(CurrentBoostValue);
	}

	private static void ActivateBonusAmmo() {
		SoundsManager.Play("BuyAmmoBooster");
		SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ResetAmmo();
	}

	private void FireOnQuickMultiplierActivated(int amount) {
		if (OnQuickMultiplierActivated != null) {
			OnQuickMultiplierActivated(amount);
		}
	}

	/// <summary>
	/// Clamps the level into the list's index range, so out-of-range levels reuse an end value:
	/// with values {10, 20, 30}, level 5 gives 30 and level -1 gives 10.
	/// </summary>
	private int BoostValueAtLevel(int level) {
		return BoostValue[Mathf.Clamp(level, 0, BoostValue.Count - 1)];
	}
}
