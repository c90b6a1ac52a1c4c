/*
 * Each time a letter bonus is collected, builds a daily bonus in-game message and shows it. The
 * title says collected, in collectedColor, once the daily bonus is complete, and shows the normal
 * title in normalColor otherwise. The letters are shown before the message appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusMessage : MonoBehaviour
{
	private const string DAILY_BONUS_LOCALISATION_KEY = "gui.hud.dailyBonus";
	private const string COLLECTED_LOCALISATION_KEY = "gui.hud.collected";
	
	[SerializeField] private Color collectedColor;
	[SerializeField] private Color normalColor;
	
	void OnEnable()
	{
		LetterBonus.OnCollected += Letter_OnCollected;
	}
	
	void OnDisable()
	{
		LetterBonus.OnCollected -= Letter_OnCollected;
	}

	void Letter_OnCollected ()
	{
		InGameMessageInfo info = InGameMessageController.Instance.CreateMessageWithType(InGameMessageType.DailyBonus);
		// No message is shown when the controller returns none.
		if(info != null)
		{
			InGameMessageDailyBonus message = info as InGameMessageDailyBonus;

			if(DailyBonusManager.Instance.IsDailyBonusComplete)
			{
				message.TitleText.text = LocalisationManager.Instance.GetTextByKey(COLLECTED_LOCALISATION_KEY);
				message.TitleText.color = collectedColor;
			}
			else
			{
				message.TitleText.text = LocalisationManager.Instance.GetTextByKey(DAILY_BONUS_LOCALISATION_KEY);
				message.TitleText.color = normalColor;	
			}

			message.SowLetters();
			InGameMessageController.Instance.ShowMessage(info);
		}
	}
}
