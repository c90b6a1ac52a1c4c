/*
 * Builds the booster items from prefabs on first access and hooks each item's save event, so a
 * change the item reports goes straight to prefs; OnLoad then lays the stored levels and counts
 * over them. Count and upgrade calls find the item by type, change it and save it at once. The
 * active list lasts only for a run, and ResetActiveBoosters clears it together with each item's
 * activated flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the boosters (Resources/Shop/boosters), their levels and owned counts kept in prefs, and which
/// of them are active in the current run.
/// </summary>
public class BoosterManager : SingletonMonoBehaviour<BoosterManager>
{
	private const string BOOSTERS_PATH = "Shop/boosters";
	private const string LEVEL_KEY = "BoosterLevel_";
	private const string COUNT_KEY = "BoosterCount_";
	private const string TARGET_TAG = "%tag_target%";

	/// <summary>
	/// Types missing here, such as None or Heroes_RamBo, make GetDescriptionByType throw
	/// KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary<BoosterType, string> descriptionKeys = new Dictionary<BoosterType, string>
	{
		{ BoosterType.Headstart, "gui.boosters.headstart" },
		{ BoosterType.BonusMultiplier, "gui.boosters.multiplierBooster" },
		{ BoosterType.AmmoBonus, "gui.boosters.ammo" },
		{ BoosterType.Energy, "gui.boosters.energy" }
	};

	private List<BoosterShopItem> boosters;
	private List<BoosterType> activeBoosters = new List<BoosterType>();

	private List<BoosterShopItem> Boosters
	{
		get
		{
			if (boosters == null)
			{
				boosters = PrefabData.Create<BoosterShopItem>(transform, BOOSTERS_PATH);
				foreach (BoosterShopItem booster in boosters)
				{
					booster.OnSaveData += SaveBooster;
				}
			}
			return boosters;
		}
	}

	public void OnLoad()
	{
		foreach (BoosterShopItem booster in Boosters)
		{
			// A stored value wins; the prefab's own value is the default when no key exists yet,
			// e.g. the key BoosterLevel_Headstart.
			booster.BoosterLevel = CustomPlayerPrefs.GetInt(LEVEL_KEY + booster.Type, booster.BoosterLevel);
			booster.AvailableCount = CustomPlayerPrefs.GetInt(COUNT_KEY + booster.Type, booster.AvailableCount);
		}
	}

	public BoosterShopItem GetBoosterByType(BoosterType type)
	{
		// Null when no item has the type, which makes the calls below throw
		// NullReferenceException.
		return Boosters.Find(x => x.Type == type);
	}

	public void SaveBooster(BoosterShopItem booster)
	{
		CustomPlayerPrefs.SetInt(LEVEL_KEY + booster.Type, booster.BoosterLevel);
		CustomPlayerPrefs.SetInt(COUNT_KEY + booster.Type, booster.AvailableCount, true);
	}

	public void AddCount(BoosterType type, int count)
	{
		BoosterShopItem booster = GetBoosterByType(type);
		booster.AvailableCount += count;
		SaveBooster(booster);
	}

	public void MinusCount(BoosterType type, int count)
	{
		BoosterShopItem booster = GetBoosterByType(type);
		// Clamped at zero: 2 owned minus 5 stores 0, not -3.
		booster.AvailableCount = Mathf.Max(0, booster.AvailableCount - count);
		SaveBooster(booster);
	}

	public void UpgradeBooster(BoosterType type)
	{
		BoosterShopItem booster = GetBoosterByType(type);
		// At max nothing happens: no level change, no save and no upgrade handler.
		if (!booster.IsBoosterUpgradedToMax)
		{
			booster.BoosterLevel++;
			SaveBooster(booster);
			booster.HandleOnBoosterUpgrade();
		}
	}

	public bool IsBoosterUpgradedToMax(BoosterType type)
	{
		return GetBoosterByType(type).IsBoosterUpgradedToMax;
	}

	public void SetBoosterActive(BoosterType type)
	{
		// Repeated activations are ignored, so each type is listed once.
		if (!activeBoosters.Contains(type))
		{
			activeBoosters.Add(type);
		}
	}

	public bool IsBoosterActive(BoosterType type)
	{
		return activeBoosters.Contains(type);
	}

	public bool IsAnyBoosterActive()
	{
		return activeBoosters.Count > 0;
	}

	public void ResetActiveBoosters()
	{
		activeBoosters.Clear();
		foreach (BoosterShopItem booster in Boosters)
		{
			booster.IsBoosterActivated = false;
		}
	}

	/// <summary>
	/// The booster's text with its value at the current level in place of %tag_target%.
	/// </summary>
	public string GetDescriptionByType(BoosterType type, BoosterDescriptionType descriptionType)
	{
		// With boost value 3, a text "x %tag_target%" becomes "x 3".
		return LocalisationManager.Instance.GetTextByKey(descriptionKeys[type]).Replace(TARGET_TAG, GetBoosterByType(type).CurrentBoostValue.ToString());
	}
}
