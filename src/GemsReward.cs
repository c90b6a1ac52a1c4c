/*
 * Describes a gem reward on a map node: its label, the popup placement and camera field of view
 * from the daily bonus gem config, and the 3D object that represents it. Collecting it adds Amount
 * to the profile's gems and then logs the money flow.
 */
using UnityEngine;

public class GemsReward : NodeReward
{
    public override string RewardDescription
    {
        get { return "+ " + Amount; }
    }

    public override Vector3 PopupPosition
    {
        get { return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.Gems).popupPosition; }
    }

    public override Quaternion PopupRotation
    {
        get
        {
            return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance
                .GetRewardConfigForType(DailyRewardType.Gems).popupRotation);
        }
    }

    public override float CameraFov
    {
        get { return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.Gems).modelRenderCameraFov; }
    }

    public override GameObject RewardObject
    {
        get
        {
            // Prefers the base object and otherwise takes the shared gems object from the rewards
            // controller, caching the result in the field.
            rewardObject = base.RewardObject;

            if (rewardObject == null)
            {
                rewardObject = CachedLevelsController.RewardsControl.GetObjectForType(NodeRewardType.Gems);
            }
            return rewardObject;
        }
    }

    public override GameObject NodeRewardPopupObject
    {
        get
        {
            return CachedLevelsController.RewardsControl.GetObjectForType(NodeRewardType.Gems);
        }
    }

    public override void CollectReward()
    {
        base.CollectReward();
        SingletonMonoBehaviour<Profile>.Instance.Gems += Amount;

        // Called after the addition so the logged balance includes the reward.
        DlogManager.DlogMoneyFlow(
        DlogManager.MoneyType.Gems,
        Amount,
        SingletonMonoBehaviour<Profile>.Instance.Gems,
        0,
        (int)DlogManager.CurrencySources.LevelReward,
        DlogManager.CurrentSceneName);
    }
}
