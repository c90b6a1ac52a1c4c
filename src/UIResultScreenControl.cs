/*
 * Drives the result screen shown after a run. Awake calls GameOver, which is guarded to run its
 * full sequence only once per instance: it snapshots the top score, bumps the persisted game-over
 * counter and fires OnGameOverEvent. Through ShowGameOverScore it sets the challenge or score
 * state, pays out the node-based coin bonus, counts runs per gun and starts the timed result
 * animations. Two PlayerPrefs counters work together: CurrentGameOverOpenedTimes counts game overs
 * since the last forced purchase offer, and GameOverOpenedTimes is the threshold it must exceed,
 * kept between 2 and 6 by UpdateOpenedResultScreensCount. Event subscriptions are added in
 * OnEnable and removed in OnDisable in matching pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIResultScreenControl : BaseUI
{
    #region Consts.

    private const string GOLD_TEXT_KEY = "gui.result.goldText";
    private const string LVL_TEXT_KEY = "gui.result.LvlText";
    private const string GUI_OFFER_REWARD_PATH = "GUIOfferReward";
    private const string RESULT_SCREEN_OPENED = "gameOverShouldOpened";
    private const string CURRENT_RESULT_SCREEN_OPENED_TIMES = "gameoverOpendTimed";
    private const int MIN_GAMEOVERS_TO_OPEN = 2;
    private const int MAX_GAMEOVERS_TO_OPEN = 6;
    private const float START_ANIMATION_DELAY = 1.0f;
    /// <summary>
    /// Negative on purpose: RunShowShowOffersAnimations negates it and clamps at zero, giving a
    /// wait of 0.5 seconds.
    /// </summary>
    private const float OFFER_SHOW_DELAY = -0.5f;
    #endregion


    #region Static fields

    public static event System.Action OnGameOverEvent;
    /// <summary>
    /// The threshold that CurrentGameOverOpenedTimes must exceed before a forced offer is chosen;
    /// it reads as 2 when nothing has been stored yet.
    /// </summary>
    public static int GameOverOpenedTimes
    {
        get
        {
            return CustomPlayerPrefs.GetInt(RESULT_SCREEN_OPENED, MIN_GAMEOVERS_TO_OPEN);
        }
    }

    /// <summary>
    /// Game overs since the last forced offer. Every write goes to CustomPlayerPrefs with the extra
    /// true flag, and it is reset to 0 after an offer and in UpdateOpenedResultScreensCount.
    /// </summary>
    private static int CurrentGameOverOpenedTimes
    {
        get
        {
            return CustomPlayerPrefs.GetInt(CURRENT_RESULT_SCREEN_OPENED_TIMES, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(CURRENT_RESULT_SCREEN_OPENED_TIMES, value, true);
        }
    }
    #endregion


    #region Serialized fields.

    [SerializeField]
    private float showConfettiIdleEffectDelay;

    [SerializeField]
    private float showConfettiWinEffectDelay;

    [SerializeField]
    private float showFlagDelay = 0.6f;

    [SerializeField] 
    private float betweenOffersDelay = 0.1f;

    [SerializeField] 
    private UIScreenIDEnum screenID;

    [SerializeField] 
    private UIResultScoreChallengeControl scoreChallengeControl;

    [SerializeField] 
    private GUICameraCell renderScene3DCell;

    [SerializeField]
    private GameObject offerButtonsList;
    #endregion


    #region Fields

    private bool isResultShared;

    private bool isResultAnimationDisabled;

    private EffectControl fullStarsIdleEffectControl;

    private EffectControl confettiWinEffectControl;

    #endregion


    #region Properties

    /// <summary>
    /// Set by AfterShowResultScreen and cleared on replay; while true, the render camera show and
    /// hide calls are skipped.
    /// </summary>
    public bool IsScreenMoveAnimationsBlocked
    {
        get;
        set;
    }

    public bool IsOffersVisible { get; private set; }

    /// <summary>
    /// The setter writes only when the value changes.
    /// </summary>
    private bool IsResultAnimationDisabled
    {
        get
        {
            return this.isResultAnimationDisabled;
        }
        set
        {
            if (this.isResultAnimationDisabled != value)
            {
                this.isResultAnimationDisabled = value;
            }
        }
    }

    /// <summary>
    /// Scale factor of 2 on retina displays, 1 otherwise.
    /// </summary>
    private float RetinaFactor
    {
        get
        {
            return tk2dSystem.IsRetina ? 2.0f : 1.0f;
        }
    }

    private EffectControl FullStarsIdleEffectControl
    {
        get
        {
            if (fullStarsIdleEffectControl == null)
            {
            }
            return fullStarsIdleEffectControl;
        }
    }

    private EffectControl ConfettiWinEffectControl
    {
        get
        {
            if (confettiWinEffectControl == null)
            {
            }
            return confettiWinEffectControl;
        }
    }

    private bool IsGunsScreenPrevious
    {
        get;
        set;
    }

    private bool IsGameOverShowed
    {
        get;
        set;
    }

    private int PreviousTopScore { get; set; }

    #endregion


    #region Unity lifecycle.
	
	/// <summary>
	/// Each subscription here has a matching removal in OnDisable, so a disabled screen no longer
	/// reacts to logins, replays, offers or ad results.
	/// </summary>
	private void OnEnable()
    {
        TapToReplayControl.OnReplayEvent += Handler_TapToReplayControl_OnReplayEvent;

        LLParseManager.OnLoginSuccessEvent += Handler_ParseManager_OnLoginSuccessEvent;
        LLParseManager.OnLogoutEvent += Handler_ParseManager_OnLogoutEvent;
        UIManager.Instance.OnChangeScreenTransitionStarted += Handler_GUIScreenManager_OnChangeScreenTransitionStarted;

        Offer.OnApplyOfferRewardEvent += Handler_Offer_OnApplyOfferRewardEvent;

        FyberManager.Instance.OnVideoAdFinished += GiveOfferReward;
    }

    private void OnDisable()
    {
        base.OnDisable ();
        TapToReplayControl.OnReplayEvent -= Handler_TapToReplayControl_OnReplayEvent;

        LLParseManager.OnLoginSuccessEvent -= Handler_ParseManager_OnLoginSuccessEvent;
        LLParseManager.OnLogoutEvent -= Handler_ParseManager_OnLogoutEvent;
        UIManager.Instance.OnChangeScreenTransitionStarted -= Handler_GUIScreenManager_OnChangeScreenTransitionStarted;

        Offer.OnApplyOfferRewardEvent -= Handler_Offer_OnApplyOfferRewardEvent;

        FyberManager.Instance.OnVideoAdFinished -= GiveOfferReward;
    }

    private void Start()
    {
        UpdateGradients ();
    }
    #endregion


    #region Public methods

    /// <summary>
    /// Resets the since-last-offer counter and moves the threshold: an increase adds one within 2
    /// to 6, anything else drops it back to 2. E.g. a stored 3 becomes 4, a stored 6 stays 6, and
    /// isIncrease false always gives 2.
    /// </summary>
    public static void UpdateOpenedResultScreensCount(bool isIncrease)
    {
        CurrentGameOverOpenedTimes = 0;

        int updatedCount = isIncrease
                ? Mathf.Clamp(GameOverOpenedTimes + 1, MIN_GAMEOVERS_TO_OPEN, MAX_GAMEOVERS_TO_OPEN)
                : MIN_GAMEOVERS_TO_OPEN;

        CustomPlayerPrefs.SetInt(RESULT_SCREEN_OPENED, updatedCount, true);
    }

    public void BeforHideResultScreen()
    {
    }

    public void AfterShowResultScreen()
    {
        IsScreenMoveAnimationsBlocked = true;
    }
    #endregion


   
    #region Protected methods

    private void Awake()
    {
        // The result sequence starts as soon as this screen object awakes.
        GameOver();
    }

    /// <summary>
    /// Only this method sets IsGameOverShowed, so after the first run later calls just refresh the
    /// replay/fight-back button view. PreviousTopScore is read before Profile.Instance.GameOver()
    /// runs further down, so UpdateImproveScore compares against the score as it stood at the start
    /// of this game over.
    /// </summary>
    public void GameOver()
    {   Debug.Log("------------------GameOver----------------");
        if (this.IsGameOverShowed)
        {
            UpdateReplayOrFightBackButtonView();

            return;
        }

        PreviousTopScore = Profile.Instance.TopScore;

        UpdateTopRunners();

        this.IsGameOverShowed = true;
        // Counted before ShowGameOverScore, because CheckForcePurchasesPopups inside it compares
        // this counter with the threshold.
        CurrentGameOverOpenedTimes++;
        ShowGameOverScore();

        

        DailyBonusManager.Instance.IsCurrentDailyBonusUpdated();

        Profile.Instance.GameOver();

        Actor.Instance.ResetToStart(false);

        offerButtonsList.SetActive(false);

        if (UIResultScreenControl.OnGameOverEvent != null)
        {
            UIResultScreenControl.OnGameOverEvent();
        }
        
        EnergyRefillPopup.IncreaseRunsForRefill();


        // The 3D result cell renders through the buddy game-over camera.
        renderScene3DCell.RenderCamera = BuddyGameOverRenderControl.Instance.renderCamera;
        ParseStatistics.SaveAsync();
        
    }
    

    /// <summary>
    /// The displayed score is the current run score multiplied by stars, e.g. 250 points and 3
    /// stars show 750.
    /// </summary>
    public void SetCurrentScore(int stars)
    {
        scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore * stars;
    }

    /// <summary>
    /// Logs an offer video event only for a finished ad that was requested from an offer.
    /// </summary>
    private void GiveOfferReward(bool finished)
    {
        if (finished && FyberManager.Instance.VideoFrom == VideoRequestFrom.Offer)
        {
            OfferManager.Instance.LogEvent(OfferEventType.Video, true);
        }
    }

    #endregion


    #region Handlers

    private void Handler_ParseManager_OnLoginSuccessEvent()
    {
        UpdateTopRunners();
    }

    private void Handler_ParseManager_OnLogoutEvent()
    {
        UpdateTopRunners();
    }

    private void Handler_ShareButton_OnClick()
    {
        ShareResultManager.Instance.ShareResult();
    }

    /// <summary>
    /// Finds the first friend-board entry that is a LeaderboardUser whose Parse object id matches
    /// the active challenge's sender, and opens the challenge screen for that user; non-leaderboard
    /// entries are skipped.
    /// </summary>
    private void Handler_FightBackButton_OnClick()
    {
        IsOffersVisible = false;

        foreach (User user in LeaderboardManager.Instance.FriendBoard)
        {
            if (((user as LeaderboardUser) != null) && (user as LeaderboardUser).ParseUser.ObjectId == ChallengeManager.Instance.ActiveChallenge.fromID)
            {
                GUIChallengeScreenControl.ShowScreenWithUser((user as LeaderboardUser), true);
                break;
            }
        }
    }

    private void Handler_NextButton_OnClick()
    {
    }

    private void Handler_TapToReplayControl_OnReplayEvent(GameObject button)
    {
        IsScreenMoveAnimationsBlocked = false;
    }

    /// <summary>
    /// Any screen transition marks the guns screen as previous, whatever screen is passed in, then
    /// refreshes the button view.
    /// </summary>
    private void Handler_GUIScreenManager_OnChangeScreenTransitionStarted(UIScreens screen)
    {
        IsGunsScreenPrevious = true;
        UpdateReplayOrFightBackButtonView();
    }

    private void Handler_GUIScreenManager_OnScreenWasChangedOldNew(UIScreenIDEnum oldScreen, UIScreenIDEnum newScreen)
    {
        if (oldScreen == UIScreenIDEnum.GiftReward && screenID == newScreen)
        {
        }
    }

    /// <summary>
    /// Each call loads the GUIOfferReward prefab from Resources and creates a new instance under
    /// this screen, placed at local z -600 with unit scale.
    /// </summary>
    private GUIOfferRewardControl CreateOfferRewardControl()
    {
        GameObject guiOfferRewardPrefab = Resources.Load(GUI_OFFER_REWARD_PATH, typeof(GameObject)) as GameObject;
        GameObject newOfferReward = GameObject.Instantiate(guiOfferRewardPrefab);

        newOfferReward.transform.parent = this.gameObject.transform;
        newOfferReward.transform.localPosition = new Vector3(0.0f, 0.0f, -600.0f);
        newOfferReward.transform.localScale = Vector3.one;

        return newOfferReward.GetComponent<GUIOfferRewardControl>();
    }

    /// <summary>
    /// Every applied offer reward gets its own newly created reward view.
    /// </summary>
    private void Handler_Offer_OnApplyOfferRewardEvent(OfferReward reward)
    {
        GUIOfferRewardControl resultScreenOfferReward = CreateOfferRewardControl();
        resultScreenOfferReward.ShowResultScreenReward(reward);
    }
    #endregion


    #region Private methods.
    /// <summary>
    /// The two coroutines run side by side: the offers wait is 0.5 s, while the result animation
    /// waits 1 s or more. CheckForcePurchasesPopups runs right after they start, without waiting
    /// for either.
    /// </summary>
    private void ShowGameOverScore()
    {
        UpdateScoreChallengeView();
        UpdateReplayOrFightBackButtonView();

        if (Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
        {
        }

        UpdateScore();
        CheckPlayTimesWithGun();

        StartCoroutine(RunShowShowOffersAnimations());
        StartCoroutine(RunShowResultAnimations());
        CheckForcePurchasesPopups();

        DailyBonusManager.Instance.CheckDailyReward(true);

        BoosterManager.Instance.ResetActiveBoosters();

        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark)
        {
            MissionManager.Instance.CheckMisisonFailed();
        }
        CheckCurrentNodeScore();
    }

    private IEnumerator RunShowShowOffersAnimations()
    {
        // Negating -0.5 gives 0.5, so this waits half a second; Max keeps the wait from going
        // below zero.
        yield return new WaitForSeconds(Mathf.Max(-OFFER_SHOW_DELAY, 0.0f));
    }

    /// <summary>
    /// Waits START_ANIMATION_DELAY, plus showFlagDelay when stars were earned in mark mode, e.g.
    /// 1.0 + 0.6 = 1.6 s. It then plays the win effects if the score state improved or the
    /// challenge was won.
    /// </summary>
    private IEnumerator RunShowResultAnimations()
    {
        var waitSeconds = 0.0f;
        var afterLastStarDelay = 0.0f; 
        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark)
        {
            Debug.LogError("=============="+MissionManager.Instance.CurrentMission.CurrentEarnStars);
            if (MissionManager.Instance.CurrentMission.CurrentEarnStars > 0)
            {
                afterLastStarDelay = showFlagDelay;
            }
        }

        yield return new WaitForSeconds(UIResultScreenControl.START_ANIMATION_DELAY + waitSeconds + afterLastStarDelay);

        bool isWillSwitchState = UpdateImproveScore();
        bool isChallengeWonState = scoreChallengeControl.CurrentState == myScoreChallengeState.ChallengeWon;

        if (isWillSwitchState || isChallengeWonState)
        {
            if (isChallengeWonState)
            {
                scoreChallengeControl.ShowCurrentLabel();

                SoundsManager.Play("Fireworks");
            }


            StartCoroutine(ShowConfettiWinEffeft(showConfettiWinEffectDelay));
            StartCoroutine(ShowIdleStarsUpEffeft(showConfettiIdleEffectDelay));
        }
    }

    /// <summary>
    /// Called on game over and on every Parse login or logout.
    /// </summary>
    private void UpdateTopRunners()
    {
    }

    /// <summary>
    /// Keeps the best score per node: a saved 1200 with a full score of 1500 is raised to 1500,
    /// while a full score of 900 leaves it at 1200.
    /// </summary>
    private void CheckCurrentNodeScore()
    {
        Profile profile = Profile.Instance;
        int savedScore = profile.MapData.GetScoreForNode(profile.CurrentNode);
        if (savedScore < profile.FullCurrentScore)
        {
            profile.MapData.SetScoreForNode(profile.CurrentNode, profile.FullCurrentScore);
        }
    }

    private void UpdateReplayOrFightBackButtonView()
    {
        if (!ChallengeManager.Instance.IsChallengeActivated &&
            !IsGunsScreenPrevious &&
            Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
        {
        }

        if (ChallengeManager.Instance.IsChallengeActivated &&
            !ChallengeManager.ChallengeSentToUsers.ContainsKey(ChallengeManager.Instance.ActiveChallenge.fromID))
        {
        }
    }

    /// <summary>
    /// Both render-camera calls are skipped while screen move animations are blocked.
    /// </summary>
    private void ShowResultScreenRenderCamera()
    {
        if (IsScreenMoveAnimationsBlocked)
        {
            return;
        }

        BuddyGameOverRenderControl.Instance.Show();
    }

    private void HideResultScreenRenderCamera()
    {
        if (IsScreenMoveAnimationsBlocked)
        {
            return;
        }

        BuddyGameOverRenderControl.Instance.Hide();
    }

    /// <summary>
    /// Endless mode is treated as a challenge even without an activated challenge, so
    /// ActiveChallenge is read in both cases. A win sends a success notification, picks the reward
    /// and logs mission completion; a loss picks the loser's reward.
    /// </summary>
    private void UpdateScoreChallengeView()
    {
        bool isChallenge = ChallengeManager.Instance.IsChallengeActivated ||
                           GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless;
        if (isChallenge)
        {
            Challenge challenge = ChallengeManager.Instance.ActiveChallenge;
            if (challenge.AttachedMission.CompletedInCurrentSesion)
            {
                Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, true);
                DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
                challenge.PickReward();
                scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeWon;
                scoreChallengeControl.UpdateChallengeReward(challenge.Reward);
                MissionManager.Instance.LogEvent(MissionEventType.Complete, 1, MissionEventKey.Challenge);
            }
            else
            {
                Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, false);
                challenge.PickLooseReward();
                DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
                scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeLost;
            }
        }
        else
        {
            scoreChallengeControl.CurrentState = myScoreChallengeState.ScoreDefault;
        }
    }

    /// <summary>
    /// Adds a bonus of the run's coins times node percent, rounded up; e.g. 150 coins at node 7
    /// gives 150 * 0.07 = 10.5, which rounds up to 11 added coins. At node 0 the bonus is 0.
    /// </summary>
    private void UpdateScore()
    {
        int wastedCoins = Profile.Instance.CurrentCoins;
        int picledCoins = Mathf.CeilToInt(wastedCoins * (Profile.Instance.CurrentNode*0.01f));
        Profile.Instance.Coins += picledCoins;
        
    }

    /// <summary>
    /// Only mark mode can switch state. A new high score wins first, but only when a non-zero
    /// previous top score existed, so a first-ever score does not count. Otherwise a full set of
    /// stars gives level complete, and more stars than before the run on a repeat attempt gives
    /// star improvement. It returns true only when a state was switched.
    /// </summary>
    private bool UpdateImproveScore()
    {
        bool resultValue = false;
        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark)
        {
            myScoreChallengeState state = myScoreChallengeState.ScoreDefault;

            bool isHigh = Profile.Instance.FullCurrentScore > PreviousTopScore && PreviousTopScore != 0;
            if (isHigh)
            {
                DlogManager.DlogGameEvent(DlogManager.NEW_HIGHSCORE);
                if (Profile.Instance.TopScore > 0)
                {
                    RateMeManager.Instance.IncreaseSuccessfulRuns();
                }

                state = myScoreChallengeState.ImproveHighScore;
            }
            else
            {
                Mission mission = MissionManager.Instance.CurrentMission;
                if (mission != null)
                {
                    if (mission.CurrentEarnStars == MissionManager.STARS_PER_NODE)
                    {
                        state = myScoreChallengeState.ImproveLevelComplete;
                    }
                    else if (mission.CompleteAttempts > 1 && mission.CurrentEarnStars > mission.EarnStarsBeforRun)
                    {
                        state = myScoreChallengeState.ImproveStarResult;
                    }
                }
            }

            if (state != myScoreChallengeState.ScoreDefault)
            {
                scoreChallengeControl.SwitchState(state);
                resultValue = true;
                SoundsManager.Play("Fireworks");
            }

        }

        return resultValue;
    }
    

    private IEnumerator ShowIdleStarsUpEffeft(float delay)
    {
        
        yield return new WaitForSeconds(delay);
        FullStarsIdleEffectControl.Play();
    }

    private IEnumerator ShowConfettiWinEffeft(float delay)
    {
        yield return new WaitForSeconds(delay);
        ConfettiWinEffectControl.Play();
    }

    private void UpdateGradients()
    {
    }

    /// <summary>
    /// The per-gun counter key is the prefix plus the gun id. BuddyGun is never counted. For other
    /// guns the stored value is incremented, and a result of exactly 1 (the first run with that
    /// gun) adds one successful run for rate-me.
    /// </summary>
    private void CheckPlayTimesWithGun()
    {
        int playTimes = CustomPlayerPrefs.GetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, 0);

        if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun)
        {
            CustomPlayerPrefs.SetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, ++playTimes, true);
        }

        if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun && playTimes == 1)
        {
            RateMeManager.Instance.IncreaseSuccessfulRuns();
        }
    }

    /// <summary>
    /// Runs only when game overs since the last offer exceed the threshold; e.g. with the default
    /// threshold of 2, the third game over triggers it. The priority is: affordable weapon upgrade
    /// below level 5 in its own currency, then an upgradable mission power-up, then boosters if any
    /// is active, then a random shop item. The counter resets afterwards.
    /// </summary>
    private void CheckForcePurchasesPopups()
    {
        if (CurrentGameOverOpenedTimes > GameOverOpenedTimes)
        {
            AbilityType missionPowerUp = MissionManager.Instance.CurrentMission.PowerupForMission;

            ShootingGun currentWeapon = GunViewController.Instance.CurrentWeapon;
            PriceAmount weaponPrice = currentWeapon.NextUpgradePriceAmount;

            
            bool isEnoughToUpgradePerk = 
                (currentWeapon.Level < 5)&&((weaponPrice.Currency == InGameCurrencyType.Coins && Profile.Instance.Coins >= weaponPrice.CurrencyAmoount)
                || (weaponPrice.Currency == InGameCurrencyType.Gems && Profile.Instance.Gems >= weaponPrice.CurrencyAmoount));
            if (isEnoughToUpgradePerk)
            {
                ForcePerkUpgrade();
            }
            else if (missionPowerUp != AbilityType.None && AbilityManager.Instance.GetAbilityOfType(missionPowerUp).CanMakeUpgrade)
            {
                ForcePowerUp();
            }
            else if(BoosterManager.Instance.IsAnyBoosterActive())
            {
                ForceBooster(BoosterType.BonusMultiplier);
            }
            else
            {
                ForceShopItemToUpgrade();
            }

            CurrentGameOverOpenedTimes = 0;
        }
    }

    /// <summary>
    /// Collects every upgradable shop item not yet at max level and picks one uniformly; the int
    /// Range excludes its upper bound, so the index stays within 0 to Count - 1. With no such items
    /// nothing happens.
    /// </summary>
    private void ForceShopItemToUpgrade()
    {
        List<ShopItem> items = ShopManager.Instance.ItemsPurchases;
        List<UpgradableShopItem> notMaxedItems = new List<UpgradableShopItem>();
        foreach (ShopItem item in items)
        {
            bool isUpgradableItem = (item as UpgradableShopItem) != null;
            if (isUpgradableItem && !(item as UpgradableShopItem).IsMaxLevelReached)
            {
                notMaxedItems.Add(item as UpgradableShopItem);
            }
        }

        if (notMaxedItems.Count > 0)
        {
            ForceUpgrade(notMaxedItems[UnityEngine.Random.Range(0, notMaxedItems.Count)]);
        }
    }

    private void ForcePerkUpgrade()
    {
        Debug.Log("perk upgrade forced");
    }

    private void ForceUpgrade(UpgradableShopItem currentItem)
    {
        if (currentItem != null)
        {
            if (currentItem.ConnectedAbility != null)
            {
                if (currentItem.ConnectedAbility.MaxLevel != currentItem.ConnectedAbility.Level)
                {
                }
            }
            else if (currentItem.ConnectedBooster != BoosterType.None)
            {
                if (!BoosterManager.Instance.IsBoosterUpgradedToMax(currentItem.ConnectedBooster))
                {
                }
            }
        }
    }

    private void ForcePowerUp()
    {
        ShopItem shopitem = ShopManager.Instance.GetShopItemForAbility(MissionManager.Instance.CurrentMission.PowerupForMission);
        if (shopitem is UpgradableShopItem)
        {
            UpgradableShopItem item = (UpgradableShopItem)shopitem;
            if (item.ConnectedAbility != null)
            {
                if (item.ConnectedAbility.MaxLevel != item.ConnectedAbility.Level)
                {
                }
            }
        }
    }
    /// <summary>
    /// Picks the first active, not-maxed booster in the order BonusMultiplier, Headstart,
    /// AmmoBonus. Failing that it uses the passed booster if it is not maxed, and otherwise falls
    /// back to a random shop item upgrade.
    /// </summary>
    private void ForceBooster(BoosterType forceBooster = BoosterType.None)
    {
        BoosterType foorcedBooster = BoosterType.None;
        if (BoosterManager.Instance.IsBoosterActive(BoosterType.BonusMultiplier) && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.BonusMultiplier))
        {
            foorcedBooster = BoosterType.BonusMultiplier;
        }
        else if (BoosterManager.Instance.IsBoosterActive(BoosterType.Headstart) && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.Headstart))
        {
            foorcedBooster = BoosterType.Headstart;
        }
        else if (BoosterManager.Instance.IsBoosterActive(BoosterType.AmmoBonus) && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.AmmoBonus))
        {
            foorcedBooster = BoosterType.AmmoBonus;
        }
        if (foorcedBooster != BoosterType.None)
        {
            ShopItem item = ShopManager.Instance.GetShopItemForBooster(foorcedBooster);
        }
        else
            if (forceBooster != BoosterType.None && !BoosterManager.Instance.IsBoosterUpgradedToMax(forceBooster))
        {
            ShopItem item = ShopManager.Instance.GetShopItemForBooster(forceBooster);
        }
        else
        {
            ForceShopItemToUpgrade();
        }
    }

    #endregion

    public override void UpdateUI()
    {}
}
