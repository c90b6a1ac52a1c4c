// Plain stand-in for the Dlog analytics service: each event is recorded in memory (Events), nothing is sent or printed.
using System;
using System.Collections.Generic;

/// <summary>
/// Every call turns its arguments into one line of text appended to Events, prefixed with its kind:
/// button, game, custom, money or round.
/// </summary>
public static class DlogManager
{
	/// <summary>
	/// Money kinds for DlogMoneyFlow, printed by member name in the line.
	/// </summary>
	public enum MoneyType
	{
		Coins,
		Gems,
		Energy,
	}

	public enum CurrencySources
	{
		LevelReward,
	}

	public enum CoinsTransactionType
	{
		ADS,
	}

	public enum CoinsSourceType
	{
		SAVE_ME,
	}

	/// <summary>
	/// Each constant's text is what gets recorded, so renaming a constant is harmless but editing
	/// its string changes the logged event.
	/// </summary>
	public const string BUTTON_OCCURRENCES = "ButtonOccurrences";
	public const string BUY_CHARACTER = "BuyCharacter";
	public const string CHALLENGE_SUCCESS = "ChallengeSuccess";
	public const string CLICK_LEFT = "ClickLeft";
	public const string CLICK_RIGHT = "ClickRight";
	public const string DOWN_BACK = "DownBack";
	public const string UP_BACK = "UpBack";
	public const string ENERGY_NO_SUFFICIENT_PLAY = "EnergyNoSufficientPlay";
	public const string ENERGY_SUFFICIENT_PLAY = "EnergySufficientPlay";
	public const string FIRST_GUN_SHOOT = "FirstGunShoot";
	public const string LOGIN_FACEBOOK = "LoginFacebook";
	public const string MUSIC_OFF = "MusicOff";
	public const string MUSIC_ON = "MusicOn";
	public const string SOUND_OFF = "SoundOff";
	public const string SOUND_ON = "SoundOn";
	public const string NEW_HIGHSCORE = "NewHighscore";
	public const string PLAY_NUMBER = "PlayNumber";
	public const string PLUS_COINS = "PlusCoins";
	public const string PLUS_ENERGY = "PlusEnergy";
	public const string PLUS_GEMS = "PlusGems";
	public const string RESURRECT = "Resurrect";
	public const string SCROLL_LEFT = "ScrollLeft";
	public const string SCROLL_RIGHT = "ScrollRight";
	public const string SELECT_CHARACTER = "SelectCharacter";
	public const string SHOW_VIDEO_AD = "ShowVideoAd";
	public const string SURPLUS_BULLET = "SurplusBullet";
	public const string UPGRADE_OUTFIT = "UpgradeOutfit";
	public const string USE_BULLET = "UseBullet";
	public const string USE_CHARACTER_NAME = "UseCharacterName";
	public const string USE_PROPS_TYPE = "UsePropsType";

	/// <summary>
	/// Grows with each call and is never cleared in this class; the one list is shared across the
	/// whole app.
	/// </summary>
	public static readonly List<string> Events = new List<string>();

	/// <summary>
	/// Cleared before the game leaves for another app (a link, a log-in) so that pause is not logged as a quit.
	/// </summary>
	public static bool dlogPauseInfo = true;

	/// <summary>
	/// Local date in year-month-day form, recomputed on each read.
	/// </summary>
	public static string CurrentDate
	{
		get { return DateTime.Now.ToString("yyyy-MM-dd"); }
	}

	/// <summary>
	/// Where the player is, as the screens set it.
	/// </summary>
	public static string CurrentSceneName = string.Empty;

	public static void DlogButtonOnClick(string button)
	{
		Events.Add("button " + button);
	}

	public static void DlogButtonOnClick(UIScreens screen, string button)
	{
		// Joins screen and button with a dot, so TakePictureEffectPopup with "Close" is recorded
		// as "button TakePictureEffectPopup.Close".
		DlogButtonOnClick(screen + "." + button);
	}

	public static void DlogGameEvent(string gameEvent)
	{
		Events.Add("game " + gameEvent);
	}

	public static void DlogCustomEvent(string eventName, string key, string value)
	{
		Events.Add("custom " + eventName + " " + key + "=" + value);
	}

	public static void DlogMoneyFlow(MoneyType type, int amount, int balance, int flowType, int reason, string scene)
	{
		// flowType and reason go in as raw ints while type prints by name, e.g. "money Gems 5
		// balance 20 flow 1 reason 0 at Shop".
		Events.Add(string.Format("money {0} {1} balance {2} flow {3} reason {4} at {5}", type, amount, balance, flowType, reason, scene));
	}

	public static void DlogRoundFlow(int node, int score, int seconds, int stars, int coins, string userId)
	{
		// All six values go into one line in this fixed order; seconds appears under the label
		// time.
		Events.Add(string.Format("round node {0} score {1} time {2} stars {3} coins {4} user {5}", node, score, seconds, stars, coins, userId));
	}
}
