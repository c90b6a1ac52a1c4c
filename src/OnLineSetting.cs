using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The switches the game reads from its settings (Resources/Config/OnLineSetting, a JSON object of
/// these fields): social features, the daily event, the redeem code entry, the debug console, the
/// picture shared on Facebook.
/// </summary>
public class OnLineSetting
{
	private const string SETTINGS_PATH = "Config/OnLineSetting";

	private static OnLineSetting settings;

	public bool IosSettingShow;
	public bool DaillyState;
	public bool RedeemCode;
	public bool ShowDebugConsole;
	public string FacebookSharePicUrl;

	public static OnLineSetting instance
	{
		get
		{
			if (settings == null)
			{
				settings = new OnLineSetting();
				settings.ReadPlayData();
			}
			return settings;
		}
	}

	public void ReadPlayData()
	{
		var table = Resources.Load<TextAsset>(SETTINGS_PATH);
		JsonConvert.PopulateObject(table.text, this);
	}

	/// <summary>
	/// The settings of the user who logged in. They ship with the game, the same for every user.
	/// </summary>
	public void DownloadNow(string user)
	{
		ReadPlayData();
	}
}
