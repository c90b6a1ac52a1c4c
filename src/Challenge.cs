using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A challenge received from a friend: reach the friend's value in one run. Winning pays the
/// reward and lets the player throw a challenge back.
/// </summary>
public class Challenge
{
	public enum ChallengeType
	{
		Score,
		Coins
	}

	public enum ChallengeState
	{
		CanBeAccepted,
		InProgress,
		CanPickReward,
		CanThrowChallenge,
		Finished
	}

	public string uniqueID;
	public string fromID;
	public string fromName;
	public ChallengeState state;

	private readonly Mission attachedMission;
	private bool isRewardPicked;

	public event Action OnChallengeStateChanged;

	public Challenge(string uniqueID, string fromID, string fromName, ChallengeType type, float quantity)
	{
		this.uniqueID = uniqueID;
		this.fromID = fromID;
		this.fromName = fromName;
		Type = type;
		attachedMission = new Mission(0, MissionEventType.Collect,
			type == ChallengeType.Coins ? MissionEventKey.Coin : MissionEventKey.Point,
			type == ChallengeType.Coins ? "mission.challenge.coins" : "mission.challenge.score",
			new List<float> { quantity }, AbilityType.None, 0);
	}

	public ChallengeType Type { get; private set; }

	public ChallengeState State
	{
		get { return state; }
		set
		{
			if (state != value)
			{
				state = value;
				if (OnChallengeStateChanged != null)
				{
					OnChallengeStateChanged();
				}
			}
		}
	}

	public Mission AttachedMission
	{
		get { return attachedMission; }
	}

	public int Reward
	{
		get { return SingletonMonoBehaviour<ChallengeManager>.Instance.RewardConfig.winCoinReward; }
	}

	/// <summary>
	/// Gives the sender's picture: a friend's avatar when the sender is among the friends, the
	/// default one otherwise.
	/// </summary>
	public void UserTexture(Action<Texture> onLoaded)
	{
		User sender = SingletonMonoBehaviour<LeaderboardManager>.Instance.FindUser(fromID);
		if (sender != null)
		{
			sender.LoadAvatar(texture => onLoaded(texture != null ? texture : User.DefaultUserAvatar));
		}
		else
		{
			onLoaded(User.DefaultUserAvatar);
		}
	}

	public void PickReward()
	{
		if (!isRewardPicked)
		{
			isRewardPicked = true;
			SingletonMonoBehaviour<Profile>.Instance.Coins += Reward;
		}
		State = ChallengeState.CanThrowChallenge;
	}

	public void PickLooseReward()
	{
		if (!isRewardPicked)
		{
			isRewardPicked = true;
			SingletonMonoBehaviour<Profile>.Instance.Coins += SingletonMonoBehaviour<ChallengeManager>.Instance.RewardConfig.looseCoinReward;
		}
		Finish();
	}

	/// <summary>
	/// Answers the sender with a challenge of the same kind at the value this run reached.
	/// </summary>
	public void SendBackChallenge()
	{
		SingletonMonoBehaviour<ChallengeManager>.Instance.SendChallenge(fromID, Type, AttachedMission.Progress);
		Finish();
	}

	public static void SendOurChallengeCallbackNotification(string uniqueID, bool isWon)
	{
		Challenge challenge = SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Find(c => c.uniqueID == uniqueID);
		if (challenge != null)
		{
			challenge.State = isWon ? ChallengeState.CanPickReward : ChallengeState.Finished;
		}
		LLParseManagerOURS.Instance.ChallengeSubmit(uniqueID);
	}

	private void Finish()
	{
		State = ChallengeState.Finished;
		SingletonMonoBehaviour<ChallengeManager>.Instance.RemoveChallenges(new List<Challenge> { this });
	}
}
