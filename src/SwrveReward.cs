/*
 * Applies a parsed reward: GetReward takes consumables, then unlocks, then upgrades, and each
 * helper matches a name against currency, booster, gun or ability names and credits the matching
 * manager; unmatched names are only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A reward as the reward JSON names it: "ci" consumables by name and count (Coins, Gems, Energy or a
/// booster type), "nci" one-time unlocks ("doubleCoins" or a gun id), "cu" upgrades by ability or booster
/// type and number of levels.
/// </summary>
public class SwrveReward
{
	public Dictionary<string, int> ci;
	public List<string> nci;
	public Dictionary<string, int> cu;

	public void GetReward()
	{
		// A null collection is skipped, so a reward may carry any of the three.
		if (ci != null)
		{
			foreach (KeyValuePair<string, int> item in ci)
			{
				GetConsumable(item.Key, item.Value);
			}
		}
		if (nci != null)
		{
			foreach (string item in nci)
			{
				GetNonConsumable(item);
			}
		}
		if (cu != null)
		{
			foreach (KeyValuePair<string, int> item in cu)
			{
				// The count means single-level steps: 3 calls GetUpgrade three times; 0 or less
				// does nothing.
				for (int i = 0; i < item.Value; i++)
				{
					GetUpgrade(item.Key);
				}
			}
		}
	}

	private static void GetConsumable(string name, int amount)
	{
		BoosterType booster;
		// Energy is also a booster name, so it must be tested before the general booster parse to
		// reach EnergyManager.
		if (name == InGameCurrencyType.Coins.ToString())
		{
			SingletonMonoBehaviour<Profile>.Instance.Coins += amount;
		}
		else if (name == InGameCurrencyType.Gems.ToString())
		{
			SingletonMonoBehaviour<Profile>.Instance.Gems += amount;
		}
		else if (name == BoosterType.Energy.ToString())
		{
			SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(amount);
		}
		else if (Enum.TryParse(name, out booster))
		{
			SingletonMonoBehaviour<BoosterManager>.Instance.AddCount(booster, amount);
		}
		else
		{
			Debug.LogWarning("SwrveReward: unknown item " + name);
		}
	}

	private static void GetNonConsumable(string name)
	{
		GunID gunID;
		if (name == DoubleCoinsShopItem.DOUBLE_COINS_KEY)
		{
			DoubleCoinsShopItem.IsBought = true;
		}
		else if (Enum.TryParse(name, out gunID))
		{
			Gun gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(gunID);
			// A missing gun or one already owned is skipped, so a repeated unlock buys nothing
			// twice.
			if (gun != null && !gun.IsBought)
			{
				gun.GunPurchased(null);
			}
		}
		else
		{
			Debug.LogWarning("SwrveReward: unknown unlock " + name);
		}
	}

	private static void GetUpgrade(string name)
	{
		BoosterType booster;
		AbilityType ability;
		// None is rejected here so a "None" name falls through to the ability parse.
		if (Enum.TryParse(name, out booster) && booster != BoosterType.None)
		{
			SingletonMonoBehaviour<BoosterManager>.Instance.UpgradeBooster(booster);
		}
		else if (Enum.TryParse(name, out ability))
		{
			Ability connected = SingletonMonoBehaviour<AbilityManager>.Instance.GetAbilityOfType(ability);
			// Upgrades stop at MaxLevel; counts past it are dropped.
			if (connected.Level < connected.MaxLevel)
			{
				connected.Level++;
			}
		}
		else
		{
			Debug.LogWarning("SwrveReward: unknown upgrade " + name);
		}
	}
}
