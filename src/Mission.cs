using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A task counted from mission events: each target value reached earns one star. A node mission
/// counts within one run and keeps its best stars in the map data as soon as they are earned; an
/// achievement's mission counts over all runs and keeps its progress itself.
/// </summary>
public class Mission
{
	private const string ATTEMPTS_KEY = "MissionAttempts_";

	private readonly MissionEventType eventType;
	private readonly MissionEventKey eventKey;
	private readonly int skipPrice;
	private float progress;

	public Mission(int nodeNumber, MissionEventType eventType, MissionEventKey eventKey, string description, List<float> targetValues, AbilityType powerupForMission, int skipPrice)
	{
		NodeNumber = nodeNumber;
		this.eventType = eventType;
		this.eventKey = eventKey;
		Description = description;
		TargetValues = targetValues;
		PowerupForMission = powerupForMission;
		this.skipPrice = skipPrice;
	}

	public int NodeNumber { get; private set; }
	public string Description { get; private set; }
	public List<float> TargetValues { get; private set; }
	public AbilityType PowerupForMission { get; private set; }

	public float Progress
	{
		get { return progress; }
		set
		{
			progress = value;
			int stars = 0;
			while (stars < TargetValues.Count && progress >= TargetValues[stars])
			{
				stars++;
			}
			CurrentEarnStars = Mathf.Max(CurrentEarnStars, stars);
			if (NodeNumber > 0)
			{
				SaveRunResult();
			}
		}
	}

	/// <summary>
	/// Stars earned in the current run.
	/// </summary>
	public int CurrentEarnStars { get; private set; }

	/// <summary>
	/// Best stars saved for the node.
	/// </summary>
	public int EarnStars { get; private set; }

	public int EarnStarsBeforRun { get; private set; }

	public int CompleteAttempts
	{
		get { return CustomPlayerPrefs.GetInt(ATTEMPTS_KEY + NodeNumber); }
		private set { CustomPlayerPrefs.SetInt(ATTEMPTS_KEY + NodeNumber, value); }
	}

	public bool CompletedInCurrentSesion
	{
		get { return CurrentEarnStars > 0; }
	}

	public bool IsEarnAtLeastOneStar
	{
		get { return EarnStars > 0; }
	}

	public bool IsCompleted
	{
		get { return CurrentEarnStars >= TargetValues.Count; }
	}

	public bool IsMatch(MissionEventType type, MissionEventKey key)
	{
		return eventType == type && eventKey == key;
	}

	public void LogEvent(MissionEventType type, float amount, MissionEventKey key)
	{
		if (IsMatch(type, key))
		{
			Progress += amount;
		}
	}

	public void LoadProgress()
	{
		EarnStars = SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(NodeNumber);
	}

	public void StartRun()
	{
		LoadProgress();
		EarnStarsBeforRun = EarnStars;
		ResetProgress(0f);
		CompleteAttempts++;
	}

	public void ResetProgress(float value)
	{
		progress = 0f;
		CurrentEarnStars = 0;
		Progress = value;
	}

	/// <summary>
	/// Keeps the run's stars for the node when they beat the saved ones.
	/// </summary>
	public void SaveRunResult()
	{
		if (CurrentEarnStars > EarnStars)
		{
			EarnStars = CurrentEarnStars;
			SingletonMonoBehaviour<Profile>.Instance.MapData.SetNodeCompletedStarsForNodeNumber(EarnStars, NodeNumber);
		}
	}

	/// <summary>
	/// Skips a node mission not yet done for gems: the node gets its first star.
	/// </summary>
	public bool TryBuy()
	{
		Profile profile = SingletonMonoBehaviour<Profile>.Instance;
		if (EarnStars > 0 || !profile.IsEnoughGems(skipPrice))
		{
			return false;
		}

		profile.Gems -= skipPrice;
		CurrentEarnStars = Mathf.Max(CurrentEarnStars, 1);
		SaveRunResult();
		return true;
	}
}
