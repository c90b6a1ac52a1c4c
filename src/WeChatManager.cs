// Plain stand-in for the WeChat sign-in service: log-in succeeds as the local user the settings name
// (GAME_LOCAL_USER_ID, GAME_LOCAL_USER_NAME, as read for the Facebook stand-in) and logs in to the game server with
// that id; the user has no picture.
using System;
using Facebook.Unity;

public static class WeChatManager
{
	public static event Action WeChatLoginSuccess;
	public static event Action WeChatLoginFail;

	public static bool IsLoginWeChat { get; private set; }

	public static string CurrentWeChatUserName { get; private set; }

	public static string CurrentWeChatUserIconUrl { get; private set; }

	public static void WeChatLogin()
	{
		IsLoginWeChat = true;
		CurrentWeChatUserName = FacebookLocalUser.Name;
		CurrentWeChatUserIconUrl = string.Empty;
		LLParseManagerOURS.Instance.LoginWithUsers(FacebookLocalUser.Id);
		if (WeChatLoginSuccess != null)
		{
			WeChatLoginSuccess();
		}
	}

	/// <summary>
	/// Signs in again a player who signed in with WeChat before.
	/// </summary>
	public static void AutoChatLogin()
	{
		if (!string.IsNullOrEmpty(CustomPlayerPrefs.GetString(LLParseManagerOURS.WECHAT_ID)))
		{
			WeChatLogin();
		}
	}
}
