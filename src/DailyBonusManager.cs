using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily word: collecting all of today's letters earns the reward of the current day in the streak.
/// A day with the word finished moves the streak on the next day; a missed day starts it again.
/// </summary>
public class DailyBonusManager : SingletonMonoBehaviour<DailyBonusManager>
{
	[Serializable]
	public class RewardConfig
	{
		public DailyRewardType type;
		public Vector3 popupPosition;
		public Vector3 popupRotation;
		public float modelRenderCameraFov = 30f;
	}

	private const int DAYS_COUNT = 7;
	private const string WORDS_KEY = "words";
	private const string DAY_KEY = "DailyBonusDay";
	private const string LEVEL_KEY = "DailyBonusLevel";
	private const string COLLECTED_WORD_KEY = "DailyBonusCollectedWord";
	private const string REWARDED_KEY = "DailyBonusRewarded";
	private const string DATE_FORMAT = "yyyyMMdd";

	private static readonly List<string> defaultWords = new List<string> { "BONUS", "SUPER", "HERO", "RUNNER", "POWER", "SHOOT", "GUNS" };

	[SerializeField]
	private List<RewardConfig> rewardConfigs = new List<RewardConfig>();

	public string CurrentWord
	{
		get
		{
			List<string> words = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.DAILY_REWARDS_KEY, WORDS_KEY, defaultWords);
			return words[(int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay % words.Count)];
		}
	}

	/// <summary>
	/// The letters collected today; a new day starts with none.
	/// </summary>
	public string CollectedWord
	{
		get { return IsToday ? CustomPlayerPrefs.GetString(COLLECTED_WORD_KEY) : string.Empty; }
		set
		{
			IsCurrentDailyBonusUpdated();
			CustomPlayerPrefs.SetString(COLLECTED_WORD_KEY, value, true);
		}
	}

	public bool IsDailyBonusComplete
	{
		get { return CollectedWord.Length >= CurrentWord.Length; }
	}

	/// <summary>
	/// Today's place in the streak, from 0.
	/// </summary>
	public int DailyBonusLevel
	{
		get { return IsToday ? CustomPlayerPrefs.GetInt(LEVEL_KEY) : NewDayLevel; }
	}

	private bool IsToday
	{
		get { return CustomPlayerPrefs.GetString(DAY_KEY) == DateTime.Today.ToString(DATE_FORMAT); }
	}

	/// <summary>
	/// The streak goes on from a day whose reward was earned yesterday, else starts again.
	/// </summary>
	private int NewDayLevel
	{
		get
		{
			bool isStreak = CustomPlayerPrefs.GetString(DAY_KEY) == DateTime.Today.AddDays(-1).ToString(DATE_FORMAT) && CustomPlayerPrefs.GetBool(REWARDED_KEY);
			return isStreak ? (CustomPlayerPrefs.GetInt(LEVEL_KEY) + 1) % DAYS_COUNT : 0;
		}
	}

	/// <summary>
	/// Moves the saved bonus on to today when the day has changed since; true when it did.
	/// </summary>
	public bool IsCurrentDailyBonusUpdated()
	{
		if (IsToday)
		{
			return false;
		}
		CustomPlayerPrefs.SetInt(LEVEL_KEY, NewDayLevel);
		CustomPlayerPrefs.SetString(DAY_KEY, DateTime.Today.ToString(DATE_FORMAT));
		CustomPlayerPrefs.SetString(COLLECTED_WORD_KEY, string.Empty);
		CustomPlayerPrefs.SetBool(REWARDED_KEY, false, true);
		return true;
	}

	/// <summary>
	/// Gives today's reward once the word is complete, once a day. Coins and gems go through the reward
	/// popup when showReward is set; everything else is credited at once.
	/// </summary>
	public void CheckDailyReward(bool showReward)
	{
		IsCurrentDailyBonusUpdated();
		if (!IsDailyBonusComplete || CustomPlayerPrefs.GetBool(REWARDED_KEY))
		{
			return;
		}
		CustomPlayerPrefs.SetBool(REWARDED_KEY, true, true);
		RewardInfo reward = GetRewardInfoForDay(DailyBonusLevel);
		switch (reward.type)
		{
		case DailyRewardType.Coins:
			if (showReward)
			{
				UIManager.Instance.OpenReward(reward.amount, InGameCurrencyType.Coins);
			}
			else
			{
				SingletonMonoBehaviour<Profile>.Instance.Coins += reward.amount;
			}
			break;
		case DailyRewardType.Gems:
			if (showReward)
			{
				UIManager.Instance.OpenReward(reward.amount, InGameCurrencyType.Gems);
			}
			else
			{
				SingletonMonoBehaviour<Profile>.Instance.Gems += reward.amount;
			}
			break;
		case DailyRewardType.EnergyBooster:
			SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(reward.amount);
			break;
		}
	}

	public RewardInfo GetRewardInfoForDay(int day)
	{
		RewardInfo defaultReward = new RewardInfo();
		defaultReward.iconName = "coins_48pt";
		defaultReward.type = DailyRewardType.Coins;
		defaultReward.amount = 100 * (day + 1);
		return SwrveCustomResourceManager.GetDailyRewardBykey(day.ToString(), defaultReward);
	}

	public RewardConfig GetRewardConfigForType(DailyRewardType type)
	{
		RewardConfig config = rewardConfigs.Find(x => x.type == type);
		if (config == null)
		{
			config = new RewardConfig();
			config.type = type;
			rewardConfigs.Add(config);
		}
		return config;
	}
}
