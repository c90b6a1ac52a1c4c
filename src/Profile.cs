/*
 * Keeps the player's saved profile and the state of the current run in one Unity singleton. Saved
 * values such as coins, gems, ammo, top score, session count and play time sit in fields, and
 * their setters copy them to CustomPlayerPrefs. Per-run score, coins and counters sit in a
 * ProfileRunData object, which ResetState replaces when the game restarts. LoadData reads the
 * saved values, loads map and mission data and opens the start screen, and only then sets the flag
 * that lets currency changes count as spending or earnings. During a run, Update turns speed and
 * multiplier into score and coin pickups add run coins; GameOver banks those coins, updates the
 * top score, raises the save event and sends analytics.
 */
using System;
using UnityEngine;
using System.Linq;

#pragma warning disable 67

/// <summary>
/// Reached through SingletonMonoBehaviour&lt;Profile&gt;.Instance; other code here uses the same
/// accessor for this class too.
/// </summary>
public class Profile : SingletonMonoBehaviour<Profile>
{
	/// <summary>
	/// These strings are CustomPlayerPrefs keys for saved data, so changing one leaves values saved
	/// under the old key unread.
	/// </summary>
	private const string FIRST_LAUNCH_PROGRESS_KEY = "FirstLaunch";
	private const string COINS_KEY = "Coins";
	private const string GEMS_KEY = "Gems";
	private const string FREE_ENERGY_KEY = "Free_Energys";
	private const string RAMBO_REWARD = "Rambo_Reward";
    private const string FIRST_OPEN_GAME="First_Open_Game";
	private const string EARNED_COINS_KEY = "EarnedCoins";
	private const string EARNED_GEMS_KEY = "EarnedGems";
	private const string CURRENT_GUN_GRADE_KEY = "CurrentGunGrade";

	private const string GUN_AMMO_KEY = "GunAmmo";
	private const string TOP_SCORE_KEY = "TopScore";
	private const string LAST_TOP_SCORE_KEY = "LastTopScore";
	private const string MISSION_POINTS_KEY = "MissionPointsKey";
	private const string GUNS_INFO_PREFIX = "Gun_";
	private const string TUTORIAL_COMPLETED_KEY = "TutorialCompleted";
	private const string DASH_HINTS_COUNT_KEY = "DashHintsCount";
	private const string CHICKEN_GUN_HINTS_COUNT_KEY = "ChickenGunHintsCount";
	private const string EXPL_AMMO_POWER_UP_HINTS_COUNT_KEY = "ExplAmmoPowerUpHintsCount";
	private const string SESSIONS_COUNT_KEY = "sessions_count";
	private const string TOTAL_RUNNING_TIME_KEY = "TotalRunningTime";
	private const string TOTAL_GAME_ACTIVE_TIME_KEY = "TotalGameActiveTime";
	private const string STATISTICS_NUMBER = "StatiscticsNumber";
	private const string LOCAL_NOTIFICATIONS_ENABLE_KEY = "LocalNotificationsEnable";
	private const string PUSH_NOTIFICATIONS_REQUEST_COUNT_KEY = "PushNotificationsRequestCount";
    public static event Action OnCurrentCoinsChanged;
	public static event Action OnCurrentScoreChanged;
	
	public static event Action OnCoinsChanged;
	public static event Action OnGemsChanged;
	
	public static event Action OnCurrentGunGradeChanged;
	public static event Action OnGunAmmoChanged;
	public static event Action OnTopScoreChanged;
	
	public static event Action OnCurrentNodeChanged;
	public static event Action OnCurrentZoneChanged;
	public static event Action OnAvailibleNodeChanged;
	public static event Action OnProgressShouldBeSaved;

	public static event Action<bool> OnLocalNotificationsEnabled;
	
	private const float SCORE_UPDATE_TIME = 1;
	private const int PUSH_NOTIFICATIONS_REQUEST_COUNT = 3;
	
	/// <summary>
	/// Serialized, so the value set in the Unity inspector replaces the initializer; it is the
	/// score each run coin is worth in CurrentCoins.
	/// </summary>
	[SerializeField]
	private int coinsToScoreFactor = 12;

	private int defaultTopScore;
	private int defaultGunAmmo = 100;
	

	/// <summary>
	/// Cached copy of the first-launch stage; the FirstLaunchState setter writes every change to
	/// prefs as well.
	/// </summary>
	private FirstLaunchStates firstLaunchState;
    
	/// <summary>
	/// While true, ChangeCoinsAmountToValue and ChangeGemsAmountToValue update values without
	/// raising their change events.
	/// </summary>
	private bool currencyChangeEventDelayed = false;
	
    public bool CurrencyChangeEventDelayed
    {
        get { return currencyChangeEventDelayed; }
        // Clearing the flag raises both currency events once, so listeners catch up on every
        // change made while events were held back.
        set { currencyChangeEventDelayed = value;
            if (!currencyChangeEventDelayed) {
                if (OnCoinsChanged != null) OnCoinsChanged();
                if (OnGemsChanged != null) OnGemsChanged();
            }   
        }
    }
    private bool firstLoginFacebook;
    public bool FirstLoginFacebook()
    {
        if (CustomPlayerPrefs.GetInt("FirstLogin") > 0)
            return true;
        return false;
    }
	/// <summary>
	/// Map progress (current and available node and zone, stars per node) is kept here; the node
	/// and zone properties below read and write through it.
	/// </summary>
	private MapData mapData = new MapData();

	public int StatisticsNumber {
		get {
			return CustomPlayerPrefs.GetInt (STATISTICS_NUMBER);		
		}
	}

	public MapData MapData {
		get {
			return mapData;
		}
	}
	
	public FirstLaunchStates FirstLaunchState
	{
		get { return firstLaunchState; }
		set
		{
			firstLaunchState = value;
			CustomPlayerPrefs.SetEnumValue(FIRST_LAUNCH_PROGRESS_KEY, firstLaunchState);
		}
	}

	/// <summary>
	/// Stays false until LoadData or FirstLoadData finishes, so currency values set while loading
	/// are not logged as spending or added to the earned totals.
	/// </summary>
	private bool isProfileDataLoaded = false;

	private int coins = 0;
	private int gems = 0;

	private int gunAmmo = 0;
	private int topScore = 0;
	private int lastTopScore = 0;

	/// <summary>
	/// Time.time of the last move from the score buffer into CurrentScore; UpdateScore compares
	/// against it to do that at most once per SCORE_UPDATE_TIME.
	/// </summary>
	private float scoreLastUpdateTime = 0;

	private int totalRunSessions = 0;

	private float totalRunningTime = 0;
	private float totalGameActiveTime = 0;
	/// <summary>
	/// Holds data for the current run only; ResetState swaps in a new instance, which discards
	/// score, buffers and counters together.
	/// </summary>
	private ProfileRunData runData = new ProfileRunData();

	public int LastTopScore
	{
		get { return lastTopScore; }
	}

	public int CoinsToScoreFactor
	{
		get
		{
			return coinsToScoreFactor;
		}
	}

	
	public int Coins
	{
		get { return coins; }
		set
		{
			// Setting the same value does nothing; any real change, up or down, goes to
			// ChangeCoinsAmountToValue.
			if (coins != value)
			{
				if (value < coins)
				{
					ChangeCoinsAmountToValue(value);
				}
				else
				{
					ChangeCoinsAmountToValue(value);
				}
			}
		}
	}
    /// <summary>
    /// Can be called directly to bypass the equality check in the Coins setter. Before loading
    /// ends, only the field, the event, the server save and the prefs write happen. After that, a
    /// drop logs a coin Spend mission event and plays the purchase sound, while a rise adds the
    /// difference to the earned-coins total, e.g. 100 to 130 adds 30.
    /// </summary>
    public void ChangeCoinsAmountToValue(int value)
    {
        int oldCoins = coins;
        coins = value;
        if (OnCoinsChanged != null && !CurrencyChangeEventDelayed)
        {
            OnCoinsChanged();
        }
        if (isProfileDataLoaded)
        {
            if (oldCoins > value)
            {
                SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Spend, MissionEventKey.Coin);
                SoundsManager.Play("Purchase");
            }
            else
            {
                int earnedCoins = CustomPlayerPrefs.GetInt(EARNED_COINS_KEY);
                int incomeCoins = value - oldCoins;
                earnedCoins += incomeCoins;
                CustomPlayerPrefs.SetInt(EARNED_COINS_KEY, earnedCoins);
            }
        }
        // The server-side coin save is skipped while the game-over screen is showing and whenever
        // no screen is current.
        if (UIManager.Instance.CurrentScreen != null)
        {
            if (UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI)
            {
                LLParseManagerOURS.Instance.SaveCoinsNum();
	        }
        }
		// The value is written to prefs last, on every call, whatever the screen or loaded state.
		CustomPlayerPrefs.SetInt(COINS_KEY, Coins);
    }
	
	/// <summary>
	/// Banked coins plus coins picked up in the current run; IsEnoughCoins uses this sum to decide
	/// whether a price can be paid.
	/// </summary>
	public int TotalCoins
	{
		get { return Coins + CurrentCoins; }
	}

	public int Gems
	{
		get { return gems; }
		set
		{
			if (gems != value)
			{
				if (value < gems)
				{
					ChangeGemsAmountToValue(value);
				}
				else
				{
					ChangeGemsAmountToValue(value);
				}
			}
		}
	}

    /// <summary>
    /// Energy amount offered by the free-energy dialog; CheckFreeEnergys puts it in place of the
    /// "&amp;" in the localized text.
    /// </summary>
    private int freeEngrgys = 40;

    //===============FREE_ENERGY===================
    public bool HasFreeEnergys
    {
        // True only when the free-energy key has never been written and the parse manager reports
        // no new award; once the key exists this stays false.
        get {
            bool b = CustomPlayerPrefs.HasKey(FREE_ENERGY_KEY);
            return !b && !LLParseManagerOURS.Instance.IsNewAward;
        }
        // The assigned value is ignored: any set writes 1, which marks the free energy as used.
        set { CustomPlayerPrefs.SetInt(FREE_ENERGY_KEY, 1); }
    }
	
	//===============Rambo_Reward===================
	public bool HasRamboReward
	{
		get { return CustomPlayerPrefs.GetBool(RAMBO_REWARD); }
		set { CustomPlayerPrefs.SetInt(RAMBO_REWARD, value ? 1 : 0); }
	}
    public bool IsFirstOpenGame()
    {
        // Compares the saved day stamp with today's yyyyMMdd string. The first call on a new day
        // returns true and saves today, and later calls that day return false.
        bool firstOepn= CustomPlayerPrefs.GetString(FIRST_OPEN_GAME, string.Empty) == System.DateTime.Now.ToString("yyyyMMdd");
        if (!firstOepn)
        {
            CustomPlayerPrefs.SetString(FIRST_OPEN_GAME, System.DateTime.Now.ToString("yyyyMMdd"));
        }
        return !firstOepn;
    }
    // Save energy time data
    public string FreeEnergysSaveData
    {
        // Shares FREE_ENERGY_KEY with HasFreeEnergys, so saving any string here also makes
        // HasFreeEnergys return false.
        get { return CustomPlayerPrefs.GetString(FREE_ENERGY_KEY, string.Empty); }
        set { CustomPlayerPrefs.SetString(FREE_ENERGY_KEY, value); }
    }
    /// <summary>
    /// 保存免费能量数据
    /// </summary>
    /// <param name="sValue">S value.</param>
    public void SaveFreeEnergys(string sValue)
    {
        CustomPlayerPrefs.SetString(FREE_ENERGY_KEY, sValue);
    }

    /// <summary>
    /// 重置保单数据
    /// </summary>
    public void RestBaseData()
    {
        // Only the earned totals are written to prefs here; coins, gems, ammo, score and timers
        // are cleared in memory without saving or raising events.
        CustomPlayerPrefs.SetInt(EARNED_GEMS_KEY, 0);
        CustomPlayerPrefs.SetInt(EARNED_COINS_KEY, 0);
        
        coins = 0;
        gems = 0;
        gunAmmo = 0;
        topScore = 0;
       
        totalRunSessions = 0;
        totalRunningTime = 0;
        totalGameActiveTime = 0;

    }

    public void SetGemsNum(int _Num)
    {
        CustomPlayerPrefs.SetInt(EARNED_GEMS_KEY, _Num);
    }

    public void SetCoinsNum(int _Num)
    {
        CustomPlayerPrefs.SetInt(EARNED_COINS_KEY, _Num);
    }
    /// <summary>
    /// 打开免费能量奖励界面
    /// </summary>
    /// <param name="oldUI"></param>
    /// <param name="currentUI"></param>
    public void OpenFreeEnergysRewardUI(BaseUI oldUI, UIScreens currentUI, BoosterType bType = BoosterType.Energy, int ammCount = 40)
    {
        UIManager.Instance.ClearSceneById(UIScreens.DialogPopup);
        if (oldUI != null)
        {
            oldUI.CloseAndNoOpenPreWind();
        }
        GiftRewardScreenUI rewardUI = UIManager.Get(UIScreens.GiftRewardScreenUI) as GiftRewardScreenUI;
        // The reward screen comes from UIManager.Get and is set up with a booster of the given
        // type and amount before Open is called.
        rewardUI.RewardControl.bonusReward = new OfferRewardBooster(1f, bType, ammCount);
        rewardUI.freeEnergy = true;
        rewardUI.oldUI = currentUI;
        rewardUI.Open(false);
    }

	public void OpenSystemRewardUI(BaseUI oldUI, UIScreens currentUI)
	{
        UIManager.Instance.ClearSceneById(UIScreens.DialogPopup);
        if (oldUI != null)
        {
            oldUI.CloseAndNoOpenPreWind();
        }
        GiftRewardScreenUI rewardUI = UIManager.Get(UIScreens.GiftRewardScreenUI) as GiftRewardScreenUI;

        rewardUI.oldUI = currentUI;
        rewardUI.Open(false);
	}

    public int FreeEngrgys
    {
        get
        {
            return freeEngrgys;
        }
        set
        {
            freeEngrgys = value;
        }
    }

    public bool FreeEnergysValue
    {
        get {
            if (SingletonMonoBehaviour<EnergyManager>.Instance == null)
            {
                return false;
            }
			// Free energy is offered only when the energy manager exists and its energy is below
			// 5.
			return SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < 5;
        }        
    }

    private bool InfiniteResurrection = true;
    int videoResurrectionNum = 3;
    /// <summary>
    /// Works like ChangeCoinsAmountToValue for gems: holds back the event when delayed, logs a gem
    /// Spend or adds to the earned-gems total after loading, asks for a server save unless on the
    /// game-over screen, then writes to prefs.
    /// </summary>
    public void ChangeGemsAmountToValue(int value)
    {
		int oldGems = gems;
		gems = value;
		if (OnGemsChanged != null && !CurrencyChangeEventDelayed)
		{
			OnGemsChanged();
		}
		if (isProfileDataLoaded)
		{
			if (oldGems > value)
			{
				SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Spend, MissionEventKey.Gem);
				SoundsManager.Play("Purchase");
			}
			else
			{
				int earnedGems = CustomPlayerPrefs.GetInt(EARNED_GEMS_KEY);
				int incomeGems = value - oldGems;
				earnedGems += incomeGems;
				CustomPlayerPrefs.SetInt(EARNED_GEMS_KEY, earnedGems);
			}
		}

        if (UIManager.Instance.CurrentScreen != null)
        {
            if (UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI)
            {
                LLParseManagerOURS.Instance.SaveGemsNum();
            }
        }
		
		CustomPlayerPrefs.SetInt(GEMS_KEY, Gems);
    }
    [Button]
    public string Btnw = "LoadData";

    [Button]
    public string Btn = "ResetPrefs";
    // 视频重生次数
    public int VideoResurrectionNum
    {
        get
        {
            // Keyed by the day index, so each day starts with a new count that defaults to
            // videoResurrectionNum (3) until a value is written.
            return CustomPlayerPrefs.GetInt(CurrentDay, videoResurrectionNum);
        }
        set
        {
            int oldNum = CustomPlayerPrefs.GetInt(CurrentDay, videoResurrectionNum);
            if (oldNum != value)
            {
                // Writes only when the value differs from what is stored for today.
                CustomPlayerPrefs.SetInt(CurrentDay, value);
            }
        }
    }

    public string CurrentDay
    {
        get
        {
            // Integer division by 86400 turns the time value into a whole-day index; for example
            // 200000 gives "2". The string is also used as the prefs key.
            return ((int)(SystemTime.time / 86400)).ToString();
        }
    }

    // 是否出现重生按钮
    public bool HasVideoRE
    {
        get
        {
            // Checks run in order: no free resurrection is left, the video path is allowed by
            // cost, a video count is left, then the run, video and network checks. Any failed
            // check returns false.
            bool isNonPaidRe = SingletonMonoBehaviour<ResurrectionManager>.Instance != null && SingletonMonoBehaviour<ResurrectionManager>.Instance.IsNonPaidResurrectionAvailable;
            if(!isNonPaidRe)
            {
                bool isVideoRE = SingletonMonoBehaviour<ResurrectionManager>.Instance != null && VideoByCost();
                if (isVideoRE)
                {
                    // With InfiniteResurrection set, both the daily count and the
                    // one-video-per-run flag are passed over.
                    bool hasVideoNum = VideoResurrectionNum > 0 || InfiniteResurrection;
                    if (hasVideoNum)
                    {
                        // Also needs the video manager to report a video ready for the save-me
                        // slot and a network connection.
                        return (!HasVideoSaveMeInRun || InfiniteResurrection) && SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.SaveMe)
                            && Application.internetReachability != NetworkReachability.NotReachable;
                    }
                }
            }
            return false;
        }
    }

    private bool VideoByCost()
    {
        if (SingletonMonoBehaviour<ResurrectionManager>.Instance != null)
        {
            // A current cost of 3 allows the video option; any other cost depends on
            // InfiniteResurrection.
            int cost = SingletonMonoBehaviour<ResurrectionManager>.Instance.CurrentUseCost;
            if (cost == 3)
            {
                return true;
            }
            return InfiniteResurrection;
        }
        return false;
    }

    public UIScreens SaveMeUIScreens
    {
        get
        {
            // Chooses which save-me popup to show; IsSaveMeUI accepts either one.
            return HasVideoRE ? UIScreens.SecondChanceVideoPopup : UIScreens.SecondChancePopup;
        }
    }

    public bool IsSaveMeUI(UIScreens id)
    {
        return id == UIScreens.SecondChanceVideoPopup || id == UIScreens.SecondChancePopup;
    }
    
    public bool HasVideoSaveMeInRun
    {
        get; set;
    }

	public int GunAmmo
	{
		get { return gunAmmo; }
		set
		{
			// The event fires only on a real change, but the value is written to prefs on every
			// set.
			bool dataChanged = gunAmmo != value;
			gunAmmo = value;
			if(dataChanged && OnGunAmmoChanged != null) OnGunAmmoChanged();
			CustomPlayerPrefs.SetInt(GUN_AMMO_KEY, GunAmmo);
		}
	}

	public int TopScore
	{
		get { return topScore; }
		set
		{
			bool dataChanged = topScore != value;
			topScore = value;
			// Same pattern as GunAmmo: notify on change, always save. InitTopScore sets the field
			// directly and skips both.
			if (dataChanged && OnTopScoreChanged != null) OnTopScoreChanged();
			CustomPlayerPrefs.SetInt(TOP_SCORE_KEY, TopScore);
		}
	}
	public int GlobalScore
	{
		get { return mapData.GlobalScore; }
	}
	public int TotalRunSessions
	{
		get { return totalRunSessions; }
		private set
		{
			totalRunSessions = value;
			// Counter is saved on every change; only GameOver increments it from outside load.
			CustomPlayerPrefs.SetInt(SESSIONS_COUNT_KEY, totalRunSessions);
		}
	}

	public float TotalRunningTime
	{
		get { return totalRunningTime; }
		set
		{
			totalRunningTime = value;
			CustomPlayerPrefs.SetFloat(TOTAL_RUNNING_TIME_KEY, totalRunningTime);
		}
	}

	public float TotalGameActiveTime
	{
		get { return totalGameActiveTime; }
		private set
		{
			totalGameActiveTime = value;
			CustomPlayerPrefs.SetFloat(TOTAL_GAME_ACTIVE_TIME_KEY, totalGameActiveTime);
		}
	}

	public int CurrentNode
	{
		get { return mapData.CurrentNode; }
		// The UI scene lock is released on every set, even when the node stays the same; the event
		// fires only on a change.
		set {
            bool dataChanged = mapData.CurrentNode != value;
            mapData.CurrentNode = value;
            UIManager.Instance.lockScene(false);
			if(dataChanged && OnCurrentNodeChanged != null) OnCurrentNodeChanged();
		}
	}

	public int AvailableNode
	{
		get { return mapData.AvailableNode; }
		set {
			// Unchanged values are ignored; a real change notifies the analytics manager and then
			// raises OnAvailibleNodeChanged.
			if(mapData.AvailableNode != value)
			{
				mapData.AvailableNode = value;
				AppsFlyerManager.Instance.OnAvailibleNodeChanged();
				if(OnAvailibleNodeChanged != null) OnAvailibleNodeChanged();
			}
		}
	}	
    
	public int CurrentZone
	{
		get { return mapData.CurrentZone; }
		set {
			bool dataChanged = mapData.CurrentZone != value;
			mapData.CurrentZone = value;
			if(dataChanged && OnCurrentZoneChanged != null) OnCurrentZoneChanged();
		}
	}
	public int AvailableZone
	{
		get { return mapData.AvailableZone; }
		set
		{
			// Unlike the other map properties, this raises no event.
			mapData.AvailableZone = value;
		}
	}

	public int TotalSessionFrags { get; set; }

	public int CurrentMaxMultiplier
	{
		get { return runData.currentMaxMultiplier; }
		set
		{
			if (runData.currentMaxMultiplier != value)
			{
				runData.currentMaxMultiplier = value;
			}
		}
	}

	public int CurrentCoins
	{
		get { return runData.currentCoins; }
		set
		{
			// A rise in run coins adds score: going from 5 to 8 coins with factor 12 adds 36 to
			// CurrentScore. A drop, as in SpendCoinsWithAmount, lowers coins but leaves score
			// alone.
			if (runData.currentCoins != value)
			{
				if (value > runData.currentCoins)
				{
					CurrentScore +=(value - runData.currentCoins) * coinsToScoreFactor;
				}
				runData.currentCoins = value;

				if (OnCurrentCoinsChanged != null) OnCurrentCoinsChanged();
			}
		}
	}

	public int CurrentChallgeRun { get; set; }

	public int FullCurrentScore
	{
        // Run score multiplied by the stars earned in the current mission, or 0 when there is no
        // current mission; GameOver uses the same product as the final score.
        get { return CurrentScore * (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission != null ? SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars : 0); }
	}
	
    public int CurrentScore
	{
		get { return runData.currentScore; }
		set
		{
			if (runData.currentScore != value)
			{
				// Only increases log mission events, for the point-collect and high-score goals,
				// using the amount gained; decreases such as the reset to 0 log nothing.
				int scoreChange = value - runData.currentScore;
				if (scoreChange > 0)
				{
					SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Collect, scoreChange, MissionEventKey.Point);
					SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.HighScore, scoreChange, MissionEventKey.Bot);
				}
				runData.currentScore = value;

				if (OnCurrentScoreChanged != null) OnCurrentScoreChanged();
			}
		}
	}

	public float SessionBonusScore
	{
		get { return runData.sessionBonusScore; }
		set { runData.sessionBonusScore = value; }
	}

	private float ScoreBuffer
	{
		get { return runData.scoreBuffer; }
		set { runData.scoreBuffer = value; }
	}

	public int SuperCrashCount
	{
		get { return runData.superCrashCount; }
		set { runData.superCrashCount = value; }
	}

	public int GunShootCount
	{
		get { return runData.gunShootCount; }
		set { runData.gunShootCount = value; }
	}

	public int ActionsCount
	{
		get { return runData.actionsCount; }
		set { runData.actionsCount = value; }
	}
	 
	public int AmmoButtonVisibleCount
	{
		get { return runData.ammoButtonVisibleCount; }
		set { runData.ammoButtonVisibleCount = value; }
	}

	public int AmmoButtonClickedCount
	{
		get { return runData.ammoButtonClickedCount; }
		set { runData.ammoButtonClickedCount = value; }
	}

	public bool IsLastRunWasPositive {
		get {
			bool isLastRunWasPositive = false;
			// Mark mode counts as positive only with the full STARS_PER_NODE stars, endless mode
			// never does, and challenge mode follows its attached mission's completion in this
			// session.
			switch (GameModeManager.Instance.gameMode) {
			case GameModeManager.GameMode.mark:
                if (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission != null && SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars == MissionManager.STARS_PER_NODE) {
					isLastRunWasPositive = true;
				}
				break;
			case GameModeManager.GameMode.endless:        
				break;
			case GameModeManager.GameMode.challenge:
				Challenge ch = ChallengeManager.Instance.ActiveChallenge;
				if (ch != null) {
					isLastRunWasPositive = ch.AttachedMission.CompletedInCurrentSesion;
				}
				break;
			default:
				break;
			}
			return isLastRunWasPositive;
		}
	}

	public int PushNotificationsRequestCount { 
		get { return CustomPlayerPrefs.GetInt(PUSH_NOTIFICATIONS_REQUEST_COUNT_KEY); } 
		set { CustomPlayerPrefs.SetInt(PUSH_NOTIFICATIONS_REQUEST_COUNT_KEY, value); }
	}

	public bool IsLocalNotificationsEnable {
		get { return CustomPlayerPrefs.GetBool(LOCAL_NOTIFICATIONS_ENABLE_KEY); }
		set {
			if(value != IsLocalNotificationsEnable) {
				CustomPlayerPrefs.SetBool(LOCAL_NOTIFICATIONS_ENABLE_KEY, value);
				if (OnLocalNotificationsEnabled != null) OnLocalNotificationsEnabled (value);
			}
		}
	}

	public bool IsTutorialCompleted {
		get {
			return CustomPlayerPrefs.GetBool(TUTORIAL_COMPLETED_KEY);
		}
		set {
			CustomPlayerPrefs.SetBool(TUTORIAL_COMPLETED_KEY, value);
		}
	}

	public bool IsNotificationsRequestEnable()
	{
		// Offered while local notifications are off and the stored request count is at most 3, so
		// counts 0 to 3 all qualify.
		return !IsLocalNotificationsEnable && PushNotificationsRequestCount <= PUSH_NOTIFICATIONS_REQUEST_COUNT;
	}

	public void SetNodeCompletedStarsForNodeNumber(int nodeKey, int nodeNumber)
	{
		this.MapData.SetNodeCompletedStarsForNodeNumber(nodeKey, nodeNumber);
	}

	public int GetNodeCompletedStarsForNode(int nodeNumber)
	{
		return MapData.GetNodeCompletedStarsForNode (nodeNumber);
	}

	public void IncreaseDashHintsCount()
	{
		// Reads, increments and writes back; each call raises the stored count by one.
		int value = GetDashHintsCount() + 1;
		CustomPlayerPrefs.SetInt(DASH_HINTS_COUNT_KEY, value);
	}

	public int GetDashHintsCount()
	{
		return CustomPlayerPrefs.GetInt(DASH_HINTS_COUNT_KEY);
	}

	public void IncreaseChickenGunHintsCount()
	{
		int value = GetChickenGunHintsCount() + 1;
		CustomPlayerPrefs.SetInt(CHICKEN_GUN_HINTS_COUNT_KEY, value);
	}

	public int GetChickenGunHintsCount()
	{
		return CustomPlayerPrefs.GetInt(CHICKEN_GUN_HINTS_COUNT_KEY);
	}
    
	private void OnEnable()
	{
		// Each subscription has a matching removal in OnDisable, so a disabled profile stops
		// getting coin hits and reset events.
		Coin.CoinHitEvent += Coin_CoinHitEventHandler;
		GameStateMachine.GameResetEvent += ResetSessionFrags;
	}
	
	private void OnDisable()
	{
		Coin.CoinHitEvent -= Coin_CoinHitEventHandler;
		GameStateMachine.GameResetEvent -= ResetSessionFrags;
	}
    
	private void BufferSuccess()
	{
	}

	/// <summary>
	/// Static, so the ten-second play-time counter is shared by every Profile instance.
	/// </summary>
	private static float postTimeStep = 0;
	private void Update()
	{
		// Score only builds while the game is running and the actor exists and has not fully
		// collided; active play time builds every frame.
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning && Actor.InstanceIfExist && !SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
		{
			UpdateScore();
		}
		UpdateTotalGameActiveTime();
	}
    
	private void OnApplicationQuit()
	{
		// Flushes pending pref writes when the application quits.
		CustomPlayerPrefs.Save();
	}
   
	public void SetCurrentGunID(GunID gunID)
	{
		CustomPlayerPrefs.SetEnumValue(CURRENT_GUN_GRADE_KEY, gunID);

		// Notifies listeners each time, even if the same gun is set again; LoadData relies on this
		// to announce the loaded gun.
		if (OnCurrentGunGradeChanged != null) OnCurrentGunGradeChanged();
	}

	public GunID GetCurrentGunID()	//return ID of current gun
	{
		// Falls back to BuddyGun when no gun is stored, and also when the stored gun is found but
		// not bought. An ID the view controller cannot find is returned as it is.
		GunID id = CustomPlayerPrefs.GetEnumValue(CURRENT_GUN_GRADE_KEY, GunID.BuddyGun);
		var tmpGun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(id);
		if (tmpGun != null && !tmpGun.IsBought)
		{
			id = GunID.BuddyGun;
		}
		return id;
	}

	public bool IsEnoughCoins(int cost)
	{
		return TotalCoins >= cost;
	}

	public void SpendCoinsWithAmount(int coinsAmount)
	{
		// The shortfall is only logged; the spend below still runs.
		if (!IsEnoughCoins(coinsAmount)) CustomDebug.LogError("Purchase error: you are trying to spend more than the coins have");

		// Banked coins are spent first and run coins cover the rest. With 30 banked, 50 in the run
		// and a cost of 40, rest is -10, so banked coins go to 0 and run coins to 40.
		int rest = Coins - coinsAmount;
		if(rest >= 0) ChangeCoinsAmountToValue(Coins - coinsAmount);
		else
		{
			ChangeCoinsAmountToValue(0);
			CurrentCoins += rest;
		}
	}

	public bool IsEnoughGems(int cost)
	{
		// Only banked gems count; there is no run-gem pool.
		return gems >= cost;
	}

	public void ResetState()					//Call when the game restarts
	{
		// The run data is replaced before the setters run, so they compare against the new object
		// and raise change events only where the new values differ from 0.
		runData = new ProfileRunData();
		CurrentScore = 0;
		CurrentCoins = 0;

		CurrentMaxMultiplier = 0;
	}

	public void GameOver()
	{
		// Adds the actor's running time for this run to the saved total.
		TotalRunningTime += SingletonMonoBehaviour<Actor>.Instance.RunningTime;	//заносим в файл Actor.Instance.RunningTime
		// Banks run coins through the Coins setter; after loading this counts as earnings.
		// CurrentCoins itself is not cleared, so the analytics below still see the run amount.
		Coins += CurrentCoins;										//Get coins from the game into Profile.Coins
        // Expects a current mission, because its earned stars are read here with no null check.
        // Score 500 with 2 stars gives 1000, which replaces TopScore only if it is higher.
        if(CurrentScore*SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars > TopScore)
        {
            TopScore = CurrentScore * SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars;
            SingletonMonoBehaviour<GameCenterManager>.Instance.ReportLeaderboardScore(TopScore);
        }
        // lastTopScore follows TopScore upward only; each rise logs one high-score point event and
        // saves the value.
        if (lastTopScore < TopScore)
        {
            lastTopScore = TopScore;
            SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.HighScore, 1, MissionEventKey.Point);
            CustomPlayerPrefs.SetInt(LAST_TOP_SCORE_KEY, LastTopScore);
        }

        TotalRunSessions++;
        if (OnProgressShouldBeSaved != null) OnProgressShouldBeSaved();

		// Analytics coins add a node bonus of one percent per node, rounded up: 50 coins at node
		// 12 give 50 + ceil(6.0) = 56.
		var adjustedCurrentCoin = CurrentCoins + Mathf.CeilToInt(CurrentCoins*(SingletonMonoBehaviour<Profile>.Instance.CurrentNode*0.01f));
		DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, adjustedCurrentCoin, Coins, 0, 2, DlogManager.CurrentSceneName);
		DlogManager.DlogRoundFlow(CurrentNode, CurrentScore*SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars, (int)SingletonMonoBehaviour<Actor>.Instance.RunningTime, SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars, adjustedCurrentCoin, LLParseManagerOURS.Instance.userid);
		// Logs the bullets used, total shots minus shots left, followed by the shots left, both
		// tagged with the current node.
		DlogManager.DlogGameEvent(string.Format("CurrentNode:{0}-{1}.{2}", CurrentNode, DlogManager.USE_BULLET, SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.TotalShots - SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ShotsLeft));
		DlogManager.DlogGameEvent(string.Format("CurrentNode:{0}-{1}.{2}", CurrentNode, DlogManager.SURPLUS_BULLET, SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ShotsLeft));
	}

	public void InitTopScore(int score)
	{
		// Sets the field only, with no event and no prefs write.
		topScore = score;
	}

	public void UnlockNextNode()
	{
		int nextNode = CurrentNode + 1;
		// Advances only when the next node is past the available one and belongs to the same zone;
		// the zone change itself is handled by UnlockNextZone.
		if (AvailableNode < nextNode && !GUIMapLevelsControllerNew.Instance.IsNextNodeFromAnotherZone(nextNode, AvailableZone))
		{
			AvailableNode = nextNode;
            // Marks that a node has just been unlocked; the flag stays set until another caller
            // clears it through LockNewNode.
            LockNewNode = true;
		}
	}

	public void UnlockNextZone(int nextZone, int nextZoneFirstNodeIndex)
	{
		// AvailableNode is set first and raises its event, AvailableZone is set with no event,
		// then CurrentZone raises the zone event.
		AvailableNode = nextZoneFirstNodeIndex;
		AvailableZone = nextZone;
		CurrentZone = nextZone;
    }

    private bool lockNewNode = false;

    public bool LockNewNode
    {
        get
        {
            return lockNewNode;
        }
        set
        {
            lockNewNode = value;
        }
    }

	public int GetWeaponLevel(GunID weaponID)
	{
		// One key per gun, the prefix plus the enum name; -1 means no level has been saved yet.
		return CustomPlayerPrefs.GetInt(GUNS_INFO_PREFIX + weaponID, -1);
	}

	public void SetWeaponLevel(int grade, GunID gunID)
	{
		CustomPlayerPrefs.SetInt(GUNS_INFO_PREFIX + gunID, grade);
	}

	public void LoadData()
    {
		// The stored stage is read through the property setter, so it is written back to prefs at
		// once.
		FirstLaunchState = CustomPlayerPrefs.GetEnumValue(FIRST_LAUNCH_PROGRESS_KEY, FirstLaunchStates.Started);

		// Currency amounts

		Coins = CustomPlayerPrefs.GetInt(COINS_KEY,  GameSettings.DefaultCoinsAmount);
		Gems = CustomPlayerPrefs.GetInt(GEMS_KEY, GameSettings.DefaultGemsAmount);

        // Other data
		GunAmmo = CustomPlayerPrefs.GetInt(GUN_AMMO_KEY, defaultGunAmmo);
		TopScore = CustomPlayerPrefs.GetInt(TOP_SCORE_KEY, defaultTopScore);
		lastTopScore  = CustomPlayerPrefs.GetInt(LAST_TOP_SCORE_KEY, defaultTopScore);
		totalRunSessions = CustomPlayerPrefs.GetInt(SESSIONS_COUNT_KEY, 0);
		totalRunningTime = CustomPlayerPrefs.GetFloat(TOTAL_RUNNING_TIME_KEY, 0);
		totalGameActiveTime = CustomPlayerPrefs.GetFloat(TOTAL_GAME_ACTIVE_TIME_KEY, 0);
	
		// GUNS SET UP
		SetWeaponLevel(Mathf.Clamp(GetWeaponLevel(GetCurrentGunID()), 0, 5), GetCurrentGunID());

		SingletonMonoBehaviour<BoosterManager>.Instance.OnLoad ();

		// The first-launch flow is marked fully complete if it never left Started but the tutorial
		// is done, or if it reached MissionComplete while AvailableNode is 2 or less.
		if ((FirstLaunchState == FirstLaunchStates.Started && GameSettings.IsTutorialCompleted ) || (FirstLaunchState == FirstLaunchStates.MissionComplete && AvailableNode <= 2))
		{
			FirstLaunchState = FirstLaunchStates.FullyComplete;
		}

		mapData.LoadMapData();

        // The actor is initialized after map data loads, and the start screen opens only after the
        // gun and missions are set up.
        SingletonMonoBehaviour<Actor>.Instance.Initialize();
		
		SetCurrentGunID(GetCurrentGunID ());
		UpdateGame ();

		UIManager.Instance.StartScreen();
		// The loaded flag is set before RevampData and the gun sync, so currency changes from here
		// on are counted.
		isProfileDataLoaded = true;
		RevampData();
        // Sends every shooting gun's current level to the server save, passing false as the second
        // argument.
        foreach (var gun in GunViewController.Instance.ShootingGuns)
        {
            gun.SaveServerLevelData(gun.Level, false);
        }
	}

	public void FirstLoadData()
	{
		// Lighter load path: reads the stage and map, starts the actor and missions, and opens the
		// start screen, without reading currency, scores or guns and without calling RevampData.
		FirstLaunchState = CustomPlayerPrefs.GetEnumValue(FIRST_LAUNCH_PROGRESS_KEY, FirstLaunchStates.Started);
		
		mapData.LoadMapData();
		
		SingletonMonoBehaviour<Actor>.Instance.Initialize();
		
		UpdateGame();

		UIManager.Instance.StartScreen();
		isProfileDataLoaded = true;
	}

	public void ClearData()
	{
		// Writes the prefs only; the coins and gems fields in memory keep their values until
		// loaded again.
		CustomPlayerPrefs.SetInt(COINS_KEY, 0);
		CustomPlayerPrefs.SetInt(GEMS_KEY, GameSettings.DefaultGemsAmount);
	}

	public void RevampData()
	{
		// If the available node is below the map maximum and already has stars, the next node is
		// opened with zero stars and zero score.
		if (AvailableNode < MapData.MAX_NODE && mapData.GetNodeCompletedStarsForNode(AvailableNode) > 0) {
			// These node and zone pairs stop the advance: for example, AvailableNode 17 with
			// AvailableZone 2 returns with nothing changed.
			if ((AvailableNode == 17 && AvailableZone != 3) || (AvailableNode == 30 && AvailableZone != 4) || (AvailableNode ==38 && AvailableZone != 5)) {
				return;
			}
			AvailableNode++;
			mapData.SetNodeCompletedStarsForNodeNumber(0, AvailableNode);
			mapData.SetScoreForNode(AvailableNode, 0);
		}
	}

	public void UpdateGame()
	{
		SingletonMonoBehaviour<MissionManager>.Instance.OnLoad();
	}

	public void ResetPrefs()
	{
        // The statistics number is read before DeleteAll wipes every pref and is then stored again
        // one higher, so it survives the reset.
        int  stastisticNum  = CustomPlayerPrefs.GetInt(STATISTICS_NUMBER);
        CustomPlayerPrefs.DeleteAll();
        stastisticNum++;
        int introScenePlayed = CustomPlayerPrefs.GetInt("IntroScenePlayed");
        CustomPlayerPrefs.SetInt("IntroScenePlayed", introScenePlayed + 1);
        CustomPlayerPrefs.SetBool("IntroSceneWasPlayedNow", true);
		CustomPlayerPrefs.SetInt (STATISTICS_NUMBER, stastisticNum);
	}

	void ResetSessionFrags()
	{
		TotalSessionFrags = 0;
	}


	void Coin_CoinHitEventHandler(Coin coin)
	{
		UpdateCoins(coin);
	}

	void UpdateCoins(Coin coin)
	{
		// The coin's type sets its value; a mission collect event is logged before the run coins,
		// and with them the score, go up.
		int coinAmount = CoinTypeControl.ValueByType(coin.CurrentCoinType);
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Collect, coinAmount, MissionEventKey.Coin);
		CurrentCoins += coinAmount;
	}

	void UpdateScore()
	{
		// Each frame adds multiplier times speed times frame time to a fractional buffer;
		// SessionBonusScore builds the same amount but is not drained here.
		ScoreBuffer += SingletonMonoBehaviour<MultiplierManager>.Instance.CurrentMultiplier *	//Get Score every second in bonus values
				 SingletonMonoBehaviour<	Actor>.Instance.SpeedController.CurrentSpeed * Time.deltaTime;
		SessionBonusScore += SingletonMonoBehaviour<MultiplierManager>.Instance.CurrentMultiplier * SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed * Time.deltaTime;

		if (Time.time - scoreLastUpdateTime >= SCORE_UPDATE_TIME)
		{
			scoreLastUpdateTime = Time.time;
			// Only the whole part moves into CurrentScore and the fraction carries over: a buffer
			// of 7.6 adds 7 and leaves 0.6.
			int tmp = (int)ScoreBuffer;

			ScoreBuffer -= tmp;
			CurrentScore += tmp;
		}
	}

	void UpdateTotalGameActiveTime()
	{
		postTimeStep += Time.deltaTime;
		// Play time is added in ten-second steps and any extra is kept: 10.3 seconds adds 10 and
		// leaves 0.3 for the next step.
		if (postTimeStep >= 10) {
			postTimeStep -= 10;
			TotalGameActiveTime += 10;
		}
	}
    internal bool CheckFreeEnergys(System.Action<bool> callback)
    {
        // Shows the free-energy dialog only when the reward is unused and energy is low. Returning
        // true tells the caller the dialog now owns the flow and will answer through the callback.
        if (HasFreeEnergys && FreeEnergysValue)
        {
            string freeTextStr = LocalisationManager.Instance.GetTextByKey("free.battery.dialog.dev");
            UIManager.Instance.OpenDialog(freeTextStr.Replace("&", SingletonMonoBehaviour<Profile>.Instance.FreeEngrgys.ToString()), LocalisationManager.Instance.GetTextByKey("free.battery.dialog.title"), "gui.heroes.button.get", callback, DialogMood.Common, DialogType.energy);
            return true;
        }
        return false;
    }

	bool hasSendNotice;
	public bool HasSendNotice
	{
		get { return hasSendNotice; }
		set { hasSendNotice = value; }
	}

	public int SendNoticeRequestCount {
		// Keyed per day like VideoResurrectionNum, and defaults to 1 when nothing is stored for
		// today.
		get { return CustomPlayerPrefs.GetInt(NOTICE_KEY+CurrentDay, 1); }
		set { CustomPlayerPrefs.SetInt(NOTICE_KEY+CurrentDay, value); }
	}

	private const string NOTICE_KEY = "notice";

    public void InitShopItemData()
    {
        var purchases = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
        // Clears the double-coins purchase flag, then resets every upgradable shop item to level
        // 0.
        DoubleCoinsShopItem.IsBought = false;
        for (int i = 0; i < purchases.Count; i++)
        {
            string itemPrefsKey = i.ToString();
            var item = purchases[i];
            if (item is UpgradableShopItem)
            {
                var abilityItem = item as UpgradableShopItem;
                // An item tied to an ability resets that ability's level. Otherwise its linked
                // booster, if found, is reset and saved through the booster manager.
                if (abilityItem.ConnectedAbility != null)
                {
                    abilityItem.ConnectedAbility.Level = 0;
                }
                else
                {
                    var booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(abilityItem.ConnectedBooster);
                    if (booster != null)
                    {
                        booster.BoosterLevel = 0;
                        SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster(booster);
                    }
                }
                abilityItem.UpdateDescriptions();
            }
        }
    }

    public bool LockHeroesUI { get; set; }

    public bool closeGoogleFunction
    {
        get
        {
            return LLParseManagerOURS.Instance.GameVersionController();
        }
    }

    public bool FunctionSwitchByNode(int targetNode = 3)
    {
        // Both the available and the current node must be past the target; with the default 3,
        // that means node 4 or later.
        if (AvailableNode> targetNode && CurrentNode > targetNode)
        {
            return true;
        } 
        return false;
    }

    private bool justStartGame = true;

    public bool JustStartGame {
        get
        {
            return justStartGame;
        }
        set
        {
            justStartGame = value;
        }
    }

    public long CurrentDailyTime { get; set; }

    public bool OlympicGames
    {
        get
        {
            var now = System.DateTime.Now;
            if (now.Year == 2016 && now.Month == 8 && now.Day > 5 && now.Day < 23)
                return true;
            return false;
        }
    }

    public bool FirstOpen(bool open = true)
    {
        var KEY = "firstOpen";
        // With open true this only checks whether the marker key is missing. Calling it with false
        // writes the marker, after which checks return false.
        if (open)
        {
            bool first = !CustomPlayerPrefs.HasKey(KEY);
            return first;
        }
        else
        {
            CustomPlayerPrefs.SetBool(KEY, true);
            return false;
        }
    }
}

/// <summary>
/// Ordered stages of the first-launch flow, saved by name-independent enum value through
/// SetEnumValue; LoadData promotes Started or MissionComplete to FullyComplete under its
/// conditions.
/// </summary>
public enum FirstLaunchStates
{
	Started,
	NodeLaunched,
	FragCollected,
	GoldCollected,
	SecondNodeLaunched,
	GunUpgradeAvailable,
	GunUpgraded,
	GunExplained,
	ShopShowed,
	MissionComplete,
	ShowMap,
	MapOpened,
	MapFirstHint,
	MapSecondHint,
	FullyComplete
}
