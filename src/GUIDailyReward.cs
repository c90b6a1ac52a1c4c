using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day's cell in the daily bonus popup: its reward, and whether the day is done, today or ahead.
/// </summary>
public class GUIDailyReward : MonoBehaviour
{
	[SerializeField]
	private Image icon;
	[SerializeField]
	private Text amountLabel;
	[SerializeField]
	private GameObject completedMark;
	[SerializeField]
	private GameObject todayMark;

	public void SetRewardInfo(RewardInfo info)
	{
		icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, info.iconName);
		amountLabel.text = info.amount.ToString();
	}

	public void SetDefaultState()
	{
		completedMark.SetActive(false);
		todayMark.SetActive(false);
	}

	public void SetTodayState()
	{
		completedMark.SetActive(false);
		todayMark.SetActive(true);
	}

	public void SetCompletedState()
	{
		completedMark.SetActive(true);
		todayMark.SetActive(false);
	}
}
