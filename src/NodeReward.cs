using UnityEngine;

/// <summary>
/// A reward for finishing a map node (or one handed out through the reward popup): what it shows and
/// what collecting it credits.
/// </summary>
public abstract class NodeReward
{
	private const string REWARD_SPRITE_PREFIX = "reward_";

	protected GameObject rewardObject;
	protected NodeRewardType rewardType;

	public int Amount { get; set; }

	protected GUIMapLevelsControllerNew CachedLevelsController
	{
		get { return SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance; }
	}

	public abstract string RewardDescription { get; }

	public abstract Vector3 PopupPosition { get; }

	public abstract Quaternion PopupRotation { get; }

	public abstract float CameraFov { get; }

	public abstract GameObject NodeRewardPopupObject { get; }

	public virtual GameObject RewardObject
	{
		get { return rewardObject; }
	}

	public string RewardSprite
	{
		get { return REWARD_SPRITE_PREFIX + rewardType.ToString().ToLower(); }
	}

	public void SetConfigData(CompleteNodeRewardData data)
	{
		rewardType = data.type;
		Amount = data.amount;
	}

	/// <summary>
	/// The kinds credit themselves; a collected reward ends the map's wait for it.
	/// </summary>
	public virtual void CollectReward()
	{
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = false;
	}
}
