/*
 * Describes an energy reward on a map node: its label, the popup placement and camera field of
 * view taken from the daily bonus energy booster config, and the 3D object shown for it.
 * Collecting it passes Amount to the energy manager and then logs the money flow.
 */
using UnityEngine;

public class EnergysReward : NodeReward
{
    public bool HasFreeEnergys { get; set; }

    public override string RewardDescription
    {
        get { return "+ " + Amount; }
    }

    public override Vector3 PopupPosition
    {
        get
        {
            return SingletonMonoBehaviour<DailyBonusManager>.Instance
				.GetRewardConfigForType(DailyRewardType.EnergyBooster).popupPosition;
        }
    }

    public override Quaternion PopupRotation
    {
        get
        {
            return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance
				.GetRewardConfigForType(DailyRewardType.EnergyBooster).popupRotation);
        }
    }

    public override float CameraFov
    {
        get 
		{ 
			return SingletonMonoBehaviour<DailyBonusManager>.Instance
				.GetRewardConfigForType(DailyRewardType.EnergyBooster).modelRenderCameraFov; 
		}
    }

    public override GameObject RewardObject
    {
        get
        {
            // Uses the base object if one exists, otherwise the shared energy object from the
            // rewards controller; the result is kept in the field.
            rewardObject = base.RewardObject;

            if (rewardObject == null)
            {
                rewardObject = CachedLevelsController.RewardsControl.GetObjectForType(NodeRewardType.Energy);
            }
            return rewardObject;
        }
    }

    public override GameObject NodeRewardPopupObject
    {
        get
        {
            return CachedLevelsController.RewardsControl.GetObjectForType(NodeRewardType.Energy);
        }
    }

    public override void CollectReward()
    {
        base.CollectReward();

        SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(Amount);

        // The energy total is read after adding and truncated to int for the log.
        DlogManager.DlogMoneyFlow(
		DlogManager.MoneyType.Energy,
		Amount,
		(int)SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount,
		0,
		(int)DlogManager.CurrencySources.LevelReward,
		DlogManager.CurrentSceneName);
    }
}
