using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Received challenges, the one being played and the friends already challenged.
/// </summary>
public class ChallengeManager : SingletonMonoBehaviour<ChallengeManager>
{
	[Serializable]
	public class ChallengeRewardConfig
	{
		public int sendCoinReward = 50;
		public int winCoinReward = 200;
		public int looseCoinReward = 20;
	}

	/// <summary>
	/// Friends challenged by the player, by their user id, with the value sent.
	/// </summary>
	public static Dictionary<string, float> ChallengeSentToUsers = new Dictionary<string, float>();

	public List<Challenge> challenges = new List<Challenge>();

	[SerializeField]
	private ChallengeRewardConfig rewardConfig = new ChallengeRewardConfig();

	public ChallengeRewardConfig RewardConfig
	{
		get { return rewardConfig; }
	}

	public Challenge ActiveChallenge { get; private set; }

	public bool IsChallengeActivated
	{
		get { return ActiveChallenge != null; }
	}

	public void SetActiveChallenge(Challenge challenge)
	{
		ActiveChallenge = challenge;
		if (challenge != null)
		{
			challenge.State = Challenge.ChallengeState.InProgress;
			GameModeManager.Instance.gameMode = GameModeManager.GameMode.challenge;
		}
	}

	/// <summary>
	/// Drops finished challenges and asks the server for new ones.
	/// </summary>
	public void UpdateChallenges()
	{
		challenges.RemoveAll(c => c.State == Challenge.ChallengeState.Finished);
		LLParseManagerOURS.Instance.GetChallageList();
	}

	public void RemoveChallenges(List<Challenge> toRemove)
	{
		foreach (var challenge in toRemove)
		{
			challenges.Remove(challenge);
			if (ActiveChallenge == challenge)
			{
				ActiveChallenge = null;
			}
		}
	}

	/// <summary>
	/// Sends a challenge to a friend once; the sender gets the send reward.
	/// </summary>
	public void SendChallenge(string userID, Challenge.ChallengeType type, float quantity)
	{
		if (string.IsNullOrEmpty(userID) || ChallengeSentToUsers.ContainsKey(userID))
		{
			return;
		}

		ChallengeSentToUsers.Add(userID, quantity);
		LLParseManagerOURS.Instance.SendChallageMessage(userID, type, quantity);
		SingletonMonoBehaviour<Profile>.Instance.Coins += rewardConfig.sendCoinReward;
	}
}
