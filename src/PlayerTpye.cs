/// <summary>
/// What a row of the friends list shows: the log-in row, a friend to invite, a friend from the game server, a
/// leaderboard friend or a recommended player.
/// </summary>
public enum PlayerTpye
{
	FBLogin,
	InivteFriend,
	NewFriend,
	RankFriend,
	RecommendFriend,
}
