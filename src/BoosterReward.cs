/*
 * The popup's placement, rotation and camera field of view come from the daily bonus
 * energy-booster config for every booster type, while the shown object comes from the cached
 * level's rewards control. Collecting runs the base collection first, then adds Amount either to
 * energy or to the booster's owned count.
 */
using UnityEngine;

/// <summary>
/// Node reward of boosters, or of energy for the energy booster.
/// </summary>
public class BoosterReward : NodeReward
{
	public BoosterType RewardType { get; set; }

	private DailyBonusManager.RewardConfig Config
	{
		get { return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster); }
	}

	public override string RewardDescription
	{
		get { return "+ " + Amount; }
	}

	public override Vector3 PopupPosition
	{
		get { return Config.popupPosition; }
	}

	public override Quaternion PopupRotation
	{
		get { return Quaternion.Euler(Config.popupRotation); }
	}

	public override float CameraFov
	{
		get { return Config.modelRenderCameraFov; }
	}

	public override GameObject RewardObject
	{
		get
		{
			// The base object is used when set; otherwise the rewards control's object for
			// rewardType fills the field.
			rewardObject = base.RewardObject;
			if (rewardObject == null)
			{
				rewardObject = CachedLevelsController.RewardsControl.GetObjectForType(rewardType);
			}
			return rewardObject;
		}
	}

	public override GameObject NodeRewardPopupObject
	{
		get { return CachedLevelsController.RewardsControl.GetObjectForType(rewardType); }
	}

	public override void CollectReward()
	{
		base.CollectReward();
		if (RewardType == BoosterType.Energy)
		{
			SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(Amount);
		}
		else
		{
			SingletonMonoBehaviour<BoosterManager>.Instance.AddCount(RewardType, Amount);
		}
	}
}
