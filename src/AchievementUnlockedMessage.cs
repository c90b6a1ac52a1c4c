/*
 * Shows an in-game popup when an achievement is earned while a run is in progress. The handler is
 * attached only while the component is enabled. It asks the message controller for an achievement
 * message, fills in the description and reward, plays a sound and shows the message. Nothing
 * happens when the game is not running or the controller returns no message.
 */
using UnityEngine;

public class AchievementUnlockedMessage : MonoBehaviour
{
	const string REWARD_MESSAGE_KEY = "gui.achievement.reward";
	const string COINS_SPRITE_KEY = "coins_48pt";
	const string GEMS_SPRITE_KEY = "gems_48pt";

	void OnEnable()
	{
		Achievement.OnEarned += Achievement_OnEarned;
	}
	
	void OnDisable()
	{
		Achievement.OnEarned -= Achievement_OnEarned;
	}

	void UpdateContent(Achievement achievement, InGameMessageAchievement mes)
	{
		// The %tag_target% placeholder becomes the mission's first target value, so only
		// TargetValues[0] ever appears in the text.
		string description = LocalisationManager.Instance.GetTextByKey(achievement.Description).Replace("%tag_target%", StringExtension.FloatToString(achievement.AttachedMission.TargetValues[0]));
		mes.Message.text = description.ToUpper();

		string rewardMessage = LocalisationManager.Instance.GetTextByKey(REWARD_MESSAGE_KEY).Replace("%tag_target%", achievement.Reward.ToString());
		// Any currency other than Coins gets the gems icon.
		string spriteName = achievement.CurrencyType == CurrencyManager.Currency.Coins ? COINS_SPRITE_KEY : GEMS_SPRITE_KEY;
		mes.PriceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, spriteName);
		
		if(mes.PriceWithIcon.PriceIcon.sprite == null)
		{
			Debug.LogError(" spriteName null error: " + spriteName);
		}
		
		mes.PriceWithIcon.IsIconHidden = false;
		mes.PriceWithIcon.SetPrice(rewardMessage);
	}

	void Achievement_OnEarned(Achievement achievement)
	{
		if(GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
			InGameMessageInfo info = InGameMessageController.Instance.CreateMessageWithType(InGameMessageType.Achievement);
			if(info !=null)
			{
				UpdateContent(achievement, info as InGameMessageAchievement);
				
				SoundsManager.Play("AchievementUnlocked");
				InGameMessageController.Instance.ShowMessage(info);
			}
		}
	}
}
