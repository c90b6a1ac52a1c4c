using System;
using System.Collections.Generic;

/// <summary>
/// The player's account on the game server: once Facebook has loaded the current user it logs in to the server with
/// that user (LLParseManagerOURS), and it hands the Facebook friends the server knows to the leaderboard.
/// </summary>
public class LLParseManager : SingletonMonoBehaviour<LLParseManager>
{
	public static event Action OnLoginSuccessEvent;
	public static event Action OnLoginFailedEvent;
	public static event Action OnLogoutEvent;

	public LLParseUser CurrentUser { get; private set; }

	private readonly List<LLParseUser> friends = new List<LLParseUser>();

	public bool IsLoginInProcess { get; private set; }

	public bool IsLoggedIn
	{
		get { return CurrentUser != null && !IsLoginInProcess && LLParseManagerOURS.Instance.LoginSuccess; }
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		FacebookManager.OnCurrentUserLoadedEvent += Login;
		FacebookManager.OnLoginFailedEvent += LoginFailed;
		LLParseManagerOURS.LoginCallBack += LoginFinished;
	}

	private void OnDestroy()
	{
		FacebookManager.OnCurrentUserLoadedEvent -= Login;
		FacebookManager.OnLoginFailedEvent -= LoginFailed;
		LLParseManagerOURS.LoginCallBack -= LoginFinished;
	}

	private void Login()
	{
		FacebookUser user = FacebookUser.CurrentUser;
		CurrentUser = new LLParseUser { ObjectId = user.userID, username = user.userID, Name = user.userName };
		IsLoginInProcess = true;
		LLParseManagerOURS.Instance.LoginWithUsers(user.userID);
	}

	private void LoginFinished()
	{
		if (!IsLoginInProcess)
		{
			return;
		}
		IsLoginInProcess = false;
		if (OnLoginSuccessEvent != null)
		{
			OnLoginSuccessEvent();
		}
	}

	private void LoginFailed()
	{
		IsLoginInProcess = false;
		if (OnLoginFailedEvent != null)
		{
			OnLoginFailedEvent();
		}
	}

	public void LogoutFacebook()
	{
		CurrentUser = null;
		friends.Clear();
		SingletonMonoBehaviour<LeaderboardManager>.Instance.SetFriends(null, friends);
		if (OnLogoutEvent != null)
		{
			OnLogoutEvent();
		}
	}

	/// <summary>
	/// The server's data of the player's Facebook friends, one prefs per friend (ObjectId: the friend's Facebook id).
	/// The server gives a friend's available node, which is also the furthest node the friend reached.
	/// </summary>
	public void UpdateFriendData(List<LLParseUserPrefs> friendsPrefs, bool keepFriends)
	{
		if (!keepFriends)
		{
			friends.Clear();
		}
		foreach (LLParseUserPrefs prefs in friendsPrefs)
		{
			FacebookUser facebookFriend = FacebookManager.Friends.Find(f => f.userID == prefs.ObjectId);
			prefs.MaxNode = prefs.CurrentNode;
			LLParseUser friend = new LLParseUser { ObjectId = prefs.ObjectId, username = prefs.ObjectId, Name = facebookFriend != null ? facebookFriend.userName : prefs.ObjectId };
			friend.Prefs.Add(prefs);
			friends.Add(friend);
		}
		SingletonMonoBehaviour<LeaderboardManager>.Instance.SetFriends(CurrentUser, friends);
	}
}
