/*
 * Describes a coin reward on a map node: its label, the popup placement and camera field of view
 * read from the daily bonus coin config, and the 3D object used to show it. Collecting it adds
 * Amount to the profile's coins and then logs the money flow.
 */
using UnityEngine;

public class CoinsReward : NodeReward
{
    public override string RewardDescription
    {
        get { return "+ " + Amount; }
    }

    public override Vector3 PopupPosition
    {
        get 
		{ 
			return SingletonMonoBehaviour<DailyBonusManager>.Instance
				.GetRewardConfigForType(DailyRewardType.Coins).popupPosition; 
		}
    }

    public override Quaternion PopupRotation
    {
        get
        {
            return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance
				.GetRewardConfigForType(DailyRewardType.Coins).popupRotation);
        }
    }

    public override float CameraFov
    {
        get 
		{ 
			return SingletonMonoBehaviour<DailyBonusManager>.Instance
				.GetRewardConfigForType(DailyRewardType.Coins).modelRenderCameraFov;
		}
    }

    public override GameObject RewardObject
    {
        get
        {
            // Reads the base object first and falls back to the shared coins object from the
            // rewards controller, storing whichever is found in the field.
            rewardObject = base.RewardObject;

            if (rewardObject == null)
            {
                rewardObject = CachedLevelsController.RewardsControl.GetObjectForType(NodeRewardType.Coins);
            }
            return rewardObject;
        }
    }

    public override GameObject NodeRewardPopupObject
    {
        get
        {
            return CachedLevelsController.RewardsControl.GetObjectForType(NodeRewardType.Coins);
        }
    }

    public override void CollectReward()
    {
        base.CollectReward();
        SingletonMonoBehaviour<Profile>.Instance.Coins += Amount;

        // Logged after the addition, so the balance argument already includes this reward.
        DlogManager.DlogMoneyFlow(
		DlogManager.MoneyType.Coins,
		Amount,
		SingletonMonoBehaviour<Profile>.Instance.Coins,
		0,
		(int)DlogManager.CurrencySources.LevelReward,
		DlogManager.CurrentSceneName);
    }
}
