using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an offer reward that was just given on the result screen, then goes away.
/// </summary>
public class GUIOfferRewardControl : MonoBehaviour
{
	private const float SHOW_TIME = 2f;

	[SerializeField]
	private Text rewardLabel;
	[SerializeField]
	private Image rewardIcon;

	public void ShowResultScreenReward(OfferReward reward)
	{
		rewardLabel.text = reward.Description;
		rewardIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, reward.IconName);
		Destroy(gameObject, SHOW_TIME);
	}
}
