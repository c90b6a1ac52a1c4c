/// <summary>
/// The kinds of friends' leaderboard that can be asked for.
/// </summary>
public enum LeaderboardType
{
	Friends,
	FriendList
}
