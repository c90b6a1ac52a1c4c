using System.Collections;
using UnityEngine;

/// <summary>
/// Shows one run message at a time (achievement earned, daily bonus letter) for a few seconds.
/// </summary>
public class InGameMessageController : SingletonMonoBehaviour<InGameMessageController>
{
	[SerializeField]
	private InGameMessageAchievement achievementMessage;

	[SerializeField]
	private InGameMessageDailyBonus dailyBonusMessage;

	[SerializeField]
	private float showTime = 2f;

	private InGameMessageInfo currentMessage;

	/// <summary>
	/// Gives the hidden view for the type to fill in, or null when there is none.
	/// </summary>
	public InGameMessageInfo CreateMessageWithType(InGameMessageType type)
	{
		switch (type)
		{
			case InGameMessageType.Achievement:
				return achievementMessage;
			case InGameMessageType.DailyBonus:
				return dailyBonusMessage;
			default:
				return null;
		}
	}

	/// <summary>
	/// A new message replaces the one on screen.
	/// </summary>
	public void ShowMessage(InGameMessageInfo info)
	{
		ClearMessage();
		currentMessage = info;
		currentMessage.gameObject.SetActive(true);
		StartCoroutine(HideAfterShowTime());
	}

	public void ClearMessage()
	{
		StopAllCoroutines();
		if (currentMessage != null)
		{
			currentMessage.gameObject.SetActive(false);
			currentMessage = null;
		}
	}

	private IEnumerator HideAfterShowTime()
	{
		yield return new WaitForSeconds(showTime);
		ClearMessage();
	}
}
