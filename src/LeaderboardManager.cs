using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends' leaderboard: the player and the friends known through the game server, by top
/// score, and the friends standing on each map node.
/// </summary>
public class LeaderboardManager : SingletonMonoBehaviour<LeaderboardManager>
{
	public static event Action OnScoreBoardChanged;

	private LeaderboardUser player;
	private readonly List<LeaderboardUser> friends = new List<LeaderboardUser>();

	public LeaderboardUser Player
	{
		get
		{
			if (player == null)
			{
				player = new LeaderboardUser(new LLParseUser(), true);
			}
			return player;
		}
	}

	/// <summary>
	/// The player and the friends, highest top score first.
	/// </summary>
	public List<User> FriendsScores
	{
		get
		{
			List<User> friendsScores = friends.ConvertAll(f => (User)f);
			friendsScores.Add(Player);
			friendsScores.Sort((a, b) => b.TopScore.CompareTo(a.TopScore));
			return friendsScores;
		}
	}

	public List<User> FriendBoard
	{
		get { return FriendsScores; }
	}

	public Texture DefaultAvatar
	{
		get { return User.DefaultAvatar; }
	}

	/// <summary>
	/// Replaces the friends (and the player's own server record) and tells the listeners.
	/// </summary>
	public void SetFriends(LLParseUser currentUser, List<LLParseUser> friendUsers)
	{
		player = new LeaderboardUser(currentUser ?? new LLParseUser(), true);
		friends.Clear();
		foreach (var friendUser in friendUsers)
		{
			friends.Add(new LeaderboardUser(friendUser, false));
		}

		if (OnScoreBoardChanged != null)
		{
			OnScoreBoardChanged();
		}
	}

	/// <summary>
	/// Friends standing on the node; null while no friend is known.
	/// </summary>
	public List<User> GetNeighbours(int nodeNumber)
	{
		if (friends.Count == 0)
		{
			return null;
		}

		List<User> neighbours = new List<User>();
		foreach (var friend in friends)
		{
			if (friend.CurrentNode == nodeNumber)
			{
				neighbours.Add(friend);
			}
		}
		return neighbours;
	}

	/// <summary>
	/// One-based place on the friends' board, 0 when the user is not on it.
	/// </summary>
	public int GetUserPositionFromScoreBoard(User user)
	{
		return FriendsScores.IndexOf(user) + 1;
	}

	public User FindUser(string userID)
	{
		return friends.Find(f => f.ParseUser.ObjectId == userID);
	}
}
