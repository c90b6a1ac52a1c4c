using UnityEngine;

/// <summary>
/// A row of the friends' leaderboard: a friend known through the game server, or the player,
/// whose values come from the local profile.
/// </summary>
public class LeaderboardUser : GCFriendUser
{
	private readonly bool isPlayer;

	public LeaderboardUser(LLParseUser parseUser, bool isPlayer) : base(parseUser)
	{
		this.isPlayer = isPlayer;
	}

	public override UserType UserType
	{
		get { return isPlayer ? UserType.Player : UserType.Friend; }
	}

	public override int TopScore
	{
		get { return isPlayer ? SingletonMonoBehaviour<Profile>.Instance.TopScore : base.TopScore; }
	}

	public override int CurrentNode
	{
		get { return isPlayer ? SingletonMonoBehaviour<Profile>.Instance.CurrentNode : base.CurrentNode; }
	}

	public override int MaxNode
	{
		get { return isPlayer ? SingletonMonoBehaviour<Profile>.Instance.AvailableNode : base.MaxNode; }
	}

	public override int MaxZone
	{
		get { return isPlayer ? SingletonMonoBehaviour<Profile>.Instance.AvailableZone : base.MaxZone; }
	}

	public override int Coins
	{
		get { return isPlayer ? SingletonMonoBehaviour<Profile>.Instance.Coins : base.Coins; }
	}

	public override int Gems
	{
		get { return isPlayer ? SingletonMonoBehaviour<Profile>.Instance.Gems : base.Gems; }
	}
}
