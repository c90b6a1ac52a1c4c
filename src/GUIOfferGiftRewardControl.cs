using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gift reward screen's content: shows bonusReward, and its collect button credits it and closes.
/// An energy gift is also reported to the server as taken.
/// </summary>
public class GUIOfferGiftRewardControl : MonoBehaviour
{
	public event Action CloseEvent;

	public OfferReward bonusReward;

	[SerializeField]
	private Text rewardLabel;
	[SerializeField]
	private Image rewardIcon;
	[SerializeField]
	private GameObject collectButton;

	public void IniteGiftReward()
	{
		if (bonusReward != null)
		{
			rewardLabel.text = bonusReward.Description;
			rewardIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, bonusReward.IconName);
		}
		UIEventListener.Get(collectButton).onClick = Collect;
	}

	private void Collect(GameObject obj)
	{
		if (bonusReward != null)
		{
			bonusReward.ApplyReward();
			OfferRewardBooster booster = bonusReward as OfferRewardBooster;
			if (booster != null && booster.BoosterType == BoosterType.Energy)
			{
				LLParseManagerOURS.Instance.GetTheEnergyReward(bonusReward);
			}
			bonusReward = null;
		}
		if (CloseEvent != null)
		{
			CloseEvent();
		}
	}
}
