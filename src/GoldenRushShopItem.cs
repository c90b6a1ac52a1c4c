using UnityEngine;


public class GoldenRushShopItem : ShopItem
{
	private static string SWRVE_PURCHASE_KEY =
#if UNITY_ANDROID
	AndroidReplacementsPrefab.androidSwrvePrefix +
#endif
	"GoldenRush.ingame";

	protected override void OnPurchaseComplete(SwrveReward reward) {
		base.OnPurchaseComplete(reward);
		SingletonMonoBehaviour<AbilityManager>.Instance.GoldenRainAbility.IsActived = true;
	}
}
