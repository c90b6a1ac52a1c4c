// Plain stand-in for the SkyNet SDK (the publisher's payment, share, log-in and questionnaire SDK): it logs in the
// local user named by UserId, gives this build's version and channel, has no store prices, no questionnaire and no
// screen recorder, and finds neither QQ nor WeChat installed; shares, invites and its own screens do nothing here.
using System;

public static class SkyNet
{
	public static string UserId = "100001";

	public static string GetVersionCode()
	{
		return "1";
	}

	public static string GetVersionName()
	{
		return "1.0.0";
	}

	public static string GetChannelNumber()
	{
		return "0";
	}

	/// <summary>
	/// The SDK answers product prices through the store; with no store nothing comes back and the shop keeps its own.
	/// </summary>
	public static void GetProductInfoAll()
	{
	}

	public static void GetQuestionaireState(Action<bool> callback)
	{
		callback(false);
	}

	public static bool isInstalledQQ()
	{
		return false;
	}

	public static bool isInstalledWeChat()
	{
		return false;
	}

	public static void OnQQShare()
	{
	}

	public static void OnWeChatInvite()
	{
	}

	public static void showBBS()
	{
	}

	public static void ShowExit()
	{
	}

	public static bool isScreenRecordSupported()
	{
		return false;
	}

	/// <summary>
	/// Asks the SDK's recorder whether recording can start; the answer comes through SkyNetSDKController.
	/// </summary>
	public static void InitScreenRecord()
	{
		SkyNetSDKController.Instance.ScreenRecordState(isScreenRecordSupported());
	}

	public static void PlayScreenRecord()
	{
	}
}
