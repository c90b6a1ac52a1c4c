using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

/// <summary>
/// Turns the player's data to and from the game server's form: gunData {gun: level}, mapData {node: [score, stars,
/// reward collected]}, achievementData [completed achievement indexes] and shopItemData {purchase index: level}.
/// Bound: the server's account replaces the device's data; otherwise the two are merged, keeping the higher level.
/// </summary>
public class OursParseData : SingletonMonoBehaviour<OursParseData>
{
	/// <summary>
	/// The server's reward-collected flags, by node index.
	/// </summary>
	public static List<bool> FirstListReward = new List<bool>();

	public void ClearData(bool bound)
	{
		FirstListReward.Clear();
		if (bound)
		{
			foreach (Gun gun in SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns)
			{
				if (gun.GunId != GunID.BuddyGun)
				{
					gun.Level = -1;
				}
			}
		}
	}

	public void ParseGunData(Dictionary<string, object> gunData, bool bound)
	{
		foreach (KeyValuePair<string, object> pair in gunData)
		{
			int id;
			GunID gunId = int.TryParse(pair.Key, out id) ? LLParseManagerOURS.Instance.GetGunId(id) : (GunID)Enum.Parse(typeof(GunID), pair.Key);
			Gun gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(gunId);
			int level = Convert.ToInt32(pair.Value);
			gun.SaveServerLevelData(bound ? level : Math.Max(level, gun.Level), false);
		}
	}

	public string GetGunData()
	{
		return Json.Serialize(SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns.Where(gun => gun.IsBought)
			.ToDictionary(gun => gun.GunId.ToString(), gun => (object)gun.Level));
	}

	public void ParseMapData(Dictionary<string, object> mapData)
	{
		MapData map = SingletonMonoBehaviour<Profile>.Instance.MapData;
		Dictionary<int, int> scores = map.NodesScores;
		Dictionary<int, int> stars = map.NodeStars;
		FirstListReward.Clear();
		foreach (KeyValuePair<string, object> pair in mapData)
		{
			int node = int.Parse(pair.Key);
			object[] values = pair.Value is string ? Json.Deserialize<object[]>((string)pair.Value) : (object[])pair.Value;
			scores[node] = Convert.ToInt32(values[0]);
			stars[node] = Convert.ToInt32(values[1]);
			if (values.Length > 2)
			{
				while (FirstListReward.Count < node)
				{
					FirstListReward.Add(false);
				}
				FirstListReward[node - 1] = Convert.ToInt32(values[2]) == 1;
			}
		}
		map.SetScoreForNode(scores);
		map.SetNetNodeCompletedStarsForNodeNumber(stars);
	}

	public string GetMapData()
	{
		MapData map = SingletonMonoBehaviour<Profile>.Instance.MapData;
		Dictionary<int, int> scores = map.NodesScores;
		Dictionary<int, int> stars = map.NodeStars;
		List<bool> rewards = map.LoadRewardCollectedInfo(scores.Count);
		Dictionary<string, object> mapData = new Dictionary<string, object>();
		foreach (int node in scores.Keys.Where(node => node <= SingletonMonoBehaviour<Profile>.Instance.AvailableNode))
		{
			mapData.Add(node.ToString(), new object[] { scores[node], stars.ContainsKey(node) ? stars[node] : 0, node <= rewards.Count && rewards[node - 1] ? 1 : 0 });
		}
		return Json.Serialize(mapData);
	}

	public void ParseAchievementData(object[] achievementData)
	{
		Achievement[] achievements = MissionManager.Instance.achievements;
		foreach (object index in achievementData)
		{
			int i = Convert.ToInt32(index);
			if (i < achievements.Length)
			{
				achievements[i].IsCompleted = true;
			}
		}
	}

	public string GetAchievementData()
	{
		Achievement[] achievements = MissionManager.Instance.achievements;
		return Json.Serialize(Enumerable.Range(0, achievements.Length).Where(i => achievements[i].IsCompleted).Cast<object>().ToList());
	}

	public void ParseShopItemData(Dictionary<string, object> shopItemData)
	{
		List<ShopItem> purchases = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
		foreach (KeyValuePair<string, object> pair in shopItemData)
		{
			int index = int.Parse(pair.Key);
			UpgradableShopItem item = index < purchases.Count ? purchases[index] as UpgradableShopItem : null;
			if (item == null)
			{
				continue;
			}
			int level = Convert.ToInt32(pair.Value);
			if (item.ConnectedAbility != null)
			{
				item.ConnectedAbility.Level = level;
			}
			else
			{
				var booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(item.ConnectedBooster);
				booster.BoosterLevel = level;
				SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster(booster);
			}
			item.UpdateDescriptions();
		}
	}

	public string GetShopItemData()
	{
		List<ShopItem> purchases = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
		Dictionary<string, object> shopItemData = new Dictionary<string, object>();
		for (int i = 0; i < purchases.Count; i++)
		{
			UpgradableShopItem item = purchases[i] as UpgradableShopItem;
			if (item != null)
			{
				shopItemData.Add(i.ToString(), item.CurrentLevel);
			}
		}
		return Json.Serialize(shopItemData);
	}
}
