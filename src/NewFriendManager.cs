using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The players the game server gives as friends: the player's platform friends (NewFriend), players of about the
/// same score (RecommendFriend) and, per map node, players who reached it.
/// </summary>
public class NewFriendManager
{
	private static NewFriendManager instance;

	public static NewFriendManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new NewFriendManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Raised when recommended players arrive.
	/// </summary>
	public static event Action GetRecommendEvend;

	public List<NewFriendUser> NewFriend = new List<NewFriendUser>();
	public List<NewFriendUser> RecommendFriend = new List<NewFriendUser>();
	private Dictionary<int, List<NewFriendUser>> nodeFriends = new Dictionary<int, List<NewFriendUser>>();

	private static List<NewFriendUser> ToUsers(object[] list)
	{
		return list.Select(item => new NewFriendUser((Dictionary<string, object>)item)).ToList();
	}

	public void GetThreeSidesFriendData(object[] list)
	{
		NewFriend = ToUsers(list);
	}

	public void GetRecommendFriendData(object[] list)
	{
		RecommendFriend = ToUsers(list).Where(user => user.UserId != LLParseManagerOURS.Instance.userid && !NewFriend.Exists(f => f.UserId == user.UserId)).ToList();
		if (GetRecommendEvend != null)
		{
			GetRecommendEvend();
		}
	}

	public void GetNodeFriendData(object[] list, int node)
	{
		nodeFriends[node] = ToUsers(list).Where(user => user.UserId != LLParseManagerOURS.Instance.userid).ToList();
	}

	public bool HasNodefriends(int node)
	{
		return nodeFriends.ContainsKey(node) && nodeFriends[node].Count > 0;
	}

	/// <summary>
	/// Up to count players who reached the node, for the pre-game screen.
	/// </summary>
	public List<PlayerInfo> GetGameStarFriends(int node, int count)
	{
		List<PlayerInfo> players = new List<PlayerInfo>();
		if (nodeFriends.ContainsKey(node))
		{
			foreach (NewFriendUser user in nodeFriends[node].Take(count))
			{
				players.Add(new PlayerInfo { RecommendUser = user });
			}
		}
		return players;
	}

	public void ClearRecommendFriend()
	{
		RecommendFriend.Clear();
	}

	public Texture GetDefaultAvatar()
	{
		return User.DefaultUserAvatar;
	}
}
