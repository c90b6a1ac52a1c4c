/*
 * A booster whose boost values come from the current weapon's upgrade list instead of
 * TextParserManager, so the values follow the equipped gun.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtraAmmoShopItem : BoosterShopItem {

	public override int CurrentBoostValue {
		get {
			return BoostValueAtLevel(BoosterLevel);
		}
	}

	public override int NextBoostValue {
		get {
			return BoostValueAtLevel(BoosterLevel + 1);
		}
	}

	public override bool IsBoosterUpgradedToMax
	{
		get
		{ 
			// Uses >= so a level past the end of the list still counts as maxed.
			return BoosterLevel >= BoostValues.Count - 1; 
		} 
	}

	private List<int> BoostValues {
		get {
			return SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.BoosterUpgradeCount;
		}
	}

	private int BoostValueAtLevel(int level) {
		return BoostValues[Mathf.Clamp(level, 0, BoostValues.Count - 1)];
	}
}
