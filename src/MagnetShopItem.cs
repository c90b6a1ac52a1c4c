using UnityEngine;


public class MagnetShopItem : ShopItem
{
	private static string SWRVE_PURCHASE_KEY =
#if UNITY_ANDROID
	AndroidReplacementsPrefab.androidSwrvePrefix +
#endif
	"Magnet.ingame";

	protected override void OnPurchaseComplete(SwrveReward reward) {
		base.OnPurchaseComplete(reward);
		SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.IsActived = true;
	}
}
