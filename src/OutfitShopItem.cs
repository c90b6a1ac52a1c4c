/*
 * A real-money purchase that unlocks a gun. The reward JSON names the serialized gun ID, and
 * TryBuy prepares the Swrve buyreal action only when that gun is not yet bought and CanBuy holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutfitShopItem : StoreKitShopItem {
	[SerializeField]
	private GunID gunID;

	public override string DefaultAction {
		get {
			return MiniJSON.Json.Serialize(
				new SwrveCustomAction(
					SwrveActionManager.ActionType.buyreal.ToDescription(), 
					new Dictionary<string, string> {
						{SwrveActionManager.ActionParams.storekey.ToDescription(), ShopItemID},
						{SwrveActionManager.ActionParams.reward.ToDescription(), DefaultReward}
					}
				)
			);
		}
	}

	public override string DefaultReward {
		get {
			// Puts the enum name of gunID as the single entry of the nci list.
			return "{\"nci\":[\"" + gunID + "\"]}";
		}
	}

	public override bool TryBuy() {
		if (!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(gunID).IsBought && CanBuy) {
			SingletonMonoBehaviour<SwrveActionManager>.Instance.PrepareAction(MiniJSON.Json.Deserialize<SwrveCustomAction>(DefaultAction));
			return true;
		}
		return false;
	}
}
