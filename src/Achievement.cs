using System;

/// <summary>
/// A long-term goal: its mission counts events over all runs; once reached it is earned for good
/// and its reward waits until it is collected.
/// </summary>
public class Achievement
{
	private const string PROGRESS_KEY = "AchievementProgress_";
	private const string COLLECTED_KEY = "AchievementCollected_";

	public static event Action<Achievement> OnEarned;

	public Achievement(string id, Mission attachedMission, int reward, CurrencyManager.Currency currencyType)
	{
		Id = id;
		AttachedMission = attachedMission;
		Reward = reward;
		CurrencyType = currencyType;
		AttachedMission.Progress = CustomPlayerPrefs.GetFloat(PROGRESS_KEY + Id);
	}

	public string Id { get; private set; }
	public Mission AttachedMission { get; private set; }
	public int Reward { get; private set; }
	public CurrencyManager.Currency CurrencyType { get; private set; }

	public string Description
	{
		get { return AttachedMission.Description; }
	}

	/// <summary>
	/// Setting it takes the state from elsewhere (the player's saved data): a completed one counts
	/// its reward as already collected and raises no earned event.
	/// </summary>
	public bool IsCompleted
	{
		get { return AttachedMission.IsCompleted; }
		set
		{
			float progress = value ? AttachedMission.TargetValues[AttachedMission.TargetValues.Count - 1] : 0f;
			AttachedMission.ResetProgress(progress);
			CustomPlayerPrefs.SetFloat(PROGRESS_KEY + Id, progress);
			IsRewardCollected = value;
		}
	}

	public bool IsRewardCollected
	{
		get { return CustomPlayerPrefs.GetBool(COLLECTED_KEY + Id); }
		private set { CustomPlayerPrefs.SetBool(COLLECTED_KEY + Id, value, true); }
	}

	public float Progress
	{
		get { return AttachedMission.Progress; }
		set
		{
			bool wasCompleted = IsCompleted;
			AttachedMission.Progress = value;
			CustomPlayerPrefs.SetFloat(PROGRESS_KEY + Id, value);

			if (!wasCompleted && IsCompleted && OnEarned != null)
			{
				OnEarned(this);
			}
		}
	}

	public void LogEvent(MissionEventType type, float amount, MissionEventKey key)
	{
		if (!IsCompleted && AttachedMission.IsMatch(type, key))
		{
			Progress = AttachedMission.Progress + amount;
		}
	}

	public void CollectReward()
	{
		if (!IsCompleted || IsRewardCollected)
		{
			return;
		}

		IsRewardCollected = true;
		Profile profile = SingletonMonoBehaviour<Profile>.Instance;
		if (CurrencyType == CurrencyManager.Currency.Coins)
		{
			profile.Coins += Reward;
		}
		else
		{
			profile.Gems += Reward;
		}
	}
}
