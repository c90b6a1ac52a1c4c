using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The reward models shown on map nodes, one per reward kind, and the reading of a node's reward
/// settings.
/// </summary>
public class MapNodeRewardControl : MonoBehaviour
{
	[SerializeField] private GameObject coinsObject;
	[SerializeField] private GameObject gemsObject;
	[SerializeField] private GameObject energyObject;
	[SerializeField] private GameObject ammoBoosterObject;
	[SerializeField] private GameObject headstartBoosterObject;
	[SerializeField] private GameObject multiplierBoosterObject;

	/// <summary>
	/// Reads a node reward's settings, such as {"type":"Coins","amount":200}; null when the node
	/// has none.
	/// </summary>
	public static CompleteNodeRewardData GetRewardParamsFromJson(string json)
	{
		return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<CompleteNodeRewardData>(json);
	}

	public GameObject GetObjectForType(NodeRewardType type)
	{
		switch (type)
		{
			case NodeRewardType.Coins:
				return coinsObject;
			case NodeRewardType.Gems:
				return gemsObject;
			case NodeRewardType.Energy:
				return energyObject;
			case NodeRewardType.BoosterAmmo:
				return ammoBoosterObject;
			case NodeRewardType.BoosterHeadstart:
				return headstartBoosterObject;
			default:
				return multiplierBoosterObject;
		}
	}
}
