/*
 * Shows the end-of-run results screen. Each open runs InitGameOverUI, which restarts the buddy
 * result scene and the friend list and then calls GameOver. GameOver adds the coin bonus, settles
 * any active challenge, updates mission, node score, daily bonus and profile state, and starts a
 * coroutine. That coroutine reveals stars and score improvements, may take a screenshot chosen by
 * the result, and then replays the screen recording. UpdateUI is separate: it resets offers and
 * the recording and schedules a free energy check half a second later, which is cancelled when the
 * component is disabled.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : BaseUI
{
    #region Public Fields

    /// <summary>
    /// Holds the OverStarUI that draws the earned stars; it is shown in story mode and hidden in
    /// endless mode.
    /// </summary>
    public Transform StarController;
    public Transform BigTitleShow;
    public Transform LittleTileShow;
    /// <summary>
    /// This text and CoinsRewardRed always get the same total in ShowLittleTitle.
    /// </summary>
    public Text CoinsRewardBlue;
    public Text CoinsRewardRed;
    public Transform Mission;
    public NewOfferButton newOfferBuffer;

    #region Replay Fight Cancel Button Fields
    public GameObject ButtonRoot, FightButton, portraitsRoot, starsRoot, PlayVideoButton;
    public Image MyAvatar, ChallengeAvatar;
    public UIResultScoreChallengeControl scoreChallengeControl;
    #endregion

    public bool IsFriendList;
    public string GOLD_TEXT_KEY = "gui.result.goldText";

    #endregion

    #region Private Fields

    /// <summary>
    /// Guards the setup that runs once in InitGameOverUI: hiding LittleTileShow and binding the
    /// fight button click.
    /// </summary>
    private bool FirstOpen = true;
    private const string LVL_TEXT_KEY = "gui.result.LvlText";

    #region Add Friends Fields

     [SerializeField]
     private GameOverFriendList overFriendList;
    #endregion

    /// <summary>
    /// Default wait before the reveal; story mode replaces it with the length of the star
    /// animation.
    /// </summary>
    private const float START_ANIMATION_DELAY = 0f;
    /// <summary>
    /// Captured in GameOver before Profile.GameOver runs, so UpdateImproveScore compares this run
    /// with the best score from before it.
    /// </summary>
    private int PreviousTopScore;
    /// <summary>
    /// Set by the first GameOver of a run and cleared only by the game reset event.
    /// </summary>
    private bool isGameOverShowed;
    #endregion


    [SerializeField]
    private float showConfettiWinEffectDelay;

    [SerializeField]
    private float showFlagDelay = 0.1f;

    [SerializeField]
    private float showConfettiIdleEffectDelay = 0.25f;

    /// <summary>
    /// Raised once per run from GameOver, after the mission and node score checks and before
    /// Profile.GameOver.
    /// </summary>
    public static event Action OnGameOverEvent;

    public bool IsGameOver;

    void Awake()
    {
        // Every open of this screen reruns the result setup through InitGameOverUI; GameOver
        // counts a run once.
        OnOpen += ShowThisScreen;
        // Clearing the flag on reset lets the next run award and show its results again.
        GameStateMachine.GameResetEvent += ResetGameOverShowed;
    }

    void ResetGameOverShowed()
    {
        isGameOverShowed = false;
    }

    void ShowThisScreen(BaseUI ui)
    {
        InitGameOverUI();
    }

    void OnDestroy()
    {
        if (OnOpen != null)
        {
            OnOpen -= ShowThisScreen;
        }
        // The reset event is accessed through the type, so without this step the destroyed screen
        // would still be called on every reset.
        GameStateMachine.GameResetEvent -= ResetGameOverShowed;
    }

    #region Replay Fight Cancel Button Fields

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        UIManager.Instance.excessiveBlack.PlayReverse();
        // The share popup needs all of these: FunctionSwitchByNode(3) returning true, the previous
        // screen being closed, a captured picture, full stars for the node and an old level
        // according to the screenshot manager.
        if (Profile.Instance.FunctionSwitchByNode(3) && isClosePreScreen
            && DRAROLIXScreenShotManager.Instance.HasCapturePicture()
            && MissionManager.Instance.CurrentMission.CurrentEarnStars >= MissionManager.STARS_PER_NODE
            && DRAROLIXScreenShotManager.Instance.IsOldLevel())
        {
            StartCoroutine(DelayShowSharePicturePopup());
        }

    }

    IEnumerator DelayShowSharePicturePopup()
    {
        // Waits one second after Open before stacking the share popup on top of this screen.
        yield return new WaitForSeconds(1f);
        UIManager.Get(UIScreens.SharePicturePopup).Open();
    }

    public void InitGameOverUI()
    {
        if (FirstOpen)
        {
            LittleTileShow.gameObject.SetActive(false);
            FirstOpen = false;
            UIEventListener.Get(FightButton).onClick = FightGame;
        }
        // Hiding before showing restarts the result scene, and Show returns the result type that
        // later picks the screenshot kind.
        BuddyGameOverRenderControl.Instance.Hide();
        ResultSceneType rsType = BuddyGameOverRenderControl.Instance.Show();

        IsFriendList = false;
        newOfferBuffer.gameObject.SetActive(true);

        overFriendList.IniteOverFriend();


        GameOver(rsType);

        // Rebound on every call, unlike the fight button, which is bound only on the first open.
        UIEventListener.Get(PlayVideoButton).onClick = StartPlayVideo;
    }

    void UpdateReplayOrFightBackButtonView()
    {
        // The button appears only when a challenge is active and its sender's id is not yet a key
        // in ChallengeSentToUsers.
        FightButton.SetActive(false);
        if (ChallengeManager.Instance.IsChallengeActivated)
        {
            if (!ChallengeManager.ChallengeSentToUsers.ContainsKey(ChallengeManager.Instance.ActiveChallenge.fromID))
            {
                FightButton.SetActive(true);
            }
        }
    }

    public void GameOver(ResultSceneType rsType)
    {
        // Opened again for the same run (the free energy reward returns to it), the results
        // stay as shown and nothing is awarded or counted twice.
        if (isGameOverShowed)
        {
            UpdateReplayOrFightBackButtonView();
            return;
        }
        isGameOverShowed = true;
        // Must happen before Profile.Instance.GameOver below, or the comparison would use the
        // post-run value.
        PreviousTopScore = Profile.Instance.TopScore;
        ShowLittleTitle();
        UpdateReplayOrFightBackButtonView();
        UpdateScoreChallengeView();
        CheckPlayTimesWithGun();
        // The coroutine runs at once up to its first wait, so the stars and score value are set
        // from profile values before the calls below. The improvement check and screenshot run
        // after those calls.
        StartCoroutine(RunShowResultAnimations(rsType));

        DailyBonusManager.Instance.CheckDailyReward(true);
        BoosterManager.Instance.ResetActiveBoosters();

        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.story)
        {
            MissionManager.Instance.CheckMisisonFailed();
        }

        // Called before Profile.GameOver so it still reads this run's node and score.
        CheckCurrentNodeScore();

        if (OnGameOverEvent != null)
        {
            OnGameOverEvent();
        }

        DailyBonusManager.Instance.IsCurrentDailyBonusUpdated();

        Profile.Instance.GameOver();
        Actor.Instance.ResetToStart(false);

        // Counts this run once toward the energy refill.
        EnergyRefillPopup.IncreaseRunsForRefill();

        // Submits only when logged in and at least one star was earned.
        if (LLParseManagerOURS.Instance.LoginSuccess && MissionManager.Instance.CurrentMission.CurrentEarnStars > 0) {
            LLParseManagerOURS.Instance.LoginSubmitToServerInfo(true);
        }

    }

    /// <summary>
    /// Story mode waits for the star animation. Endless mode hides the stars and shows the raw
    /// current score.
    /// </summary>
    private IEnumerator RunShowResultAnimations(ResultSceneType rsType)
    {
        float waitSeconds = START_ANIMATION_DELAY, afterLastStarDelay = 0f;
        
        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.story) 
        {
            StarController.gameObject.SetActive(true);
            waitSeconds = ShowOverStar(MissionManager.Instance.CurrentMission.CurrentEarnStars);
            if (MissionManager.Instance.CurrentMission.CurrentEarnStars > 0)
            {
                afterLastStarDelay = showFlagDelay;
            }
        }
        else if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
        {
            StarController.gameObject.SetActive(false);
            scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore;
        }
        // WaitForSeconds(0) still yields, so UpdateImproveScore always runs after the rest of
        // GameOver.
        yield return new WaitForSeconds(waitSeconds);
        
        bool isWillSwitchState = UpdateImproveScore();

        bool isChallengeWonState = (scoreChallengeControl.CurrentState == myScoreChallengeState.ChallengeWon);
        // Only the challenge-won case acts here, because a score improvement already played its
        // fireworks inside UpdateImproveScore.
        if (isWillSwitchState || isChallengeWonState)
        {
            if (isChallengeWonState)
            {
                scoreChallengeControl.ShowCurrentLabel();
                SoundsManager.Play("Fireworks");
            }
        }

        if (MissionManager.Instance.CurrentMission.CurrentEarnStars > 2)
        {
            // Amounts to taking the shot unless the level is old and already has a captured
            // picture. With two or fewer stars, only monster truck, bear or helicopter deaths get
            // a shot.
            if (!DRAROLIXScreenShotManager.Instance.IsOldLevel()
                || DRAROLIXScreenShotManager.Instance.IsOldLevel() && !DRAROLIXScreenShotManager.Instance.HasCapturePicture())
            {
                if (isChallengeWonState)
                {
                    DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.ChallengeWon, rsType, GunID.BuddyGun);
                }
                else
                {
                    DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.RunComplete, rsType, GunID.BuddyGun);
                }
            }
        }
        else if (rsType == ResultSceneType.MonsterTruckDeath
             || rsType == ResultSceneType.BearDeath)
        {
            DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.MonsterDeath, rsType, GunID.BuddyGun);
        }
        else if (rsType == ResultSceneType.HelicopterDeath)
        {
            DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.HelicopterDeath, rsType, GunID.BuddyGun);
        }


        // After two more seconds the recording is replayed, and the play button is shown only if
        // ScreenRecordManager allows it.
        yield return new WaitForSeconds(2f);
        ScreenRecordManager.Instance.PlayScreenRecord();
        PlayVideoButton.gameObject.SetActive(ScreenRecordManager.Instance.ShowPlayButton());
    }

    void UpdateScoreChallengeView()
    {
        // An active challenge shows portraits instead of stars and loads both avatars through
        // callbacks that may finish later.
        bool isChallengeActive = ChallengeManager.Instance.IsChallengeActivated;

        portraitsRoot.SetActive(isChallengeActive);
        starsRoot.SetActive(!isChallengeActive);

        if (isChallengeActive)
        {
            Challenge ac = ChallengeManager.Instance.ActiveChallenge;
            ChallengeManager.Instance.ActiveChallenge.UserTexture((Texture texture) =>
            {
                // The sprite takes its rect position from the current ChallengeAvatar sprite and
                // its size from the whole loaded texture.
                Sprite sp = Sprite.Create((Texture2D)texture, new Rect(ChallengeAvatar.sprite.textureRect.position, new Vector2(texture.width, texture.height)), new Vector2(0.5f, 0.5f));

                ChallengeAvatar.sprite = sp;
            });

            LeaderboardManager.Instance.Player.LoadAvatar((Texture texture) =>
            {
                Sprite sp = Sprite.Create((Texture2D)texture, new Rect(ChallengeAvatar.sprite.textureRect.position, new Vector2(texture.width, texture.height)), new Vector2(0.5f, 0.5f));

                MyAvatar.sprite = sp;
            });

            // Settles the challenge: completing its mission in this session gives a win
            // notification, the reward, the ChallengeWon state and a mission event; otherwise a
            // loss notification and the loose reward.
            if (ac.AttachedMission.CompletedInCurrentSesion)
            {
                Challenge.SendOurChallengeCallbackNotification(ac.uniqueID, true);
                DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
                ac.PickReward();
                scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeWon;
                scoreChallengeControl.UpdateChallengeReward(ac.Reward);
                MissionManager.Instance.LogEvent(MissionEventType.Complete, 1f, MissionEventKey.Challenge);
            }
            else
            {
                Challenge.SendOurChallengeCallbackNotification(ac.uniqueID, false);
                ac.PickLooseReward();
                DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
                scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeLost;
            }
        }
        else
        {
            // Without a challenge, endless starts at ImproveHighScore and other modes at
            // ScoreDefault; UpdateImproveScore may later switch the story state.
            scoreChallengeControl.CurrentState =(GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless) ?
                myScoreChallengeState.ImproveHighScore
                    : myScoreChallengeState.ScoreDefault;
        }
    }

    void CheckCurrentNodeScore()
    {
        Profile p = Profile.Instance;
        int savedNodeScore = p.MapData.GetScoreForNode(p.CurrentNode);
        // Keeps the maximum score per node. Saved 1200 and run 1500 stores 1500; run 900 or 1200
        // leaves it unchanged.
        if (savedNodeScore < p.FullCurrentScore)
        {
            p.MapData.SetScoreForNode(p.CurrentNode, p.FullCurrentScore);
        }
    }

    /// <summary>
    /// Story mode only; returns true when the score control was switched to an improvement state.
    /// </summary>
    bool UpdateImproveScore()
    {
        bool isWillSwitchState = false;

        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.story)
        {
            myScoreChallengeState Imstate = myScoreChallengeState.ScoreDefault;

            // A previous top of 0 never counts, so the first scored run is no improvement. With a
            // previous top of 800, a run of 950 gives ImproveHighScore.
            bool bNewHighScore = Profile.Instance.FullCurrentScore > PreviousTopScore &&
                                 PreviousTopScore != 0;
            if (bNewHighScore)
            {
                if (Profile.Instance.TopScore > 0)
                {
                    RateMeManager.Instance.IncreaseSuccessfulRuns();
                }
                Imstate = myScoreChallengeState.ImproveHighScore;
                DlogManager.DlogGameEvent(DlogManager.NEW_HIGHSCORE + "-" + Profile.Instance.TopScore);
            }
            else
            {
                Mission m = MissionManager.Instance.CurrentMission;
                if (m != null)
                {
                    // Without a new high score, full stars give ImproveLevelComplete. Otherwise
                    // beating the stars held before the run, after more than one attempt, gives
                    // ImproveStarResult.
                    if (m.CurrentEarnStars == MissionManager.STARS_PER_NODE)
                        Imstate = myScoreChallengeState.ImproveLevelComplete;
                    else if (m.CompleteAttempts > 1 && m.CurrentEarnStars > m.EarnStarsBeforRun)
                        Imstate = myScoreChallengeState.ImproveStarResult;
                }
            }

            if (Imstate != myScoreChallengeState.ScoreDefault)
            {
                scoreChallengeControl.SwitchState(Imstate, true);
                isWillSwitchState = true;
                SoundsManager.Play("Fireworks");
            }
        }
        return isWillSwitchState;
    }

    void CheckPlayTimesWithGun()
    {
        // The prefs key is the constant plus the gun id, so each gun has its own count; BuddyGun
        // is read but never incremented.
        int playedTimes = CustomPlayerPrefs.GetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, DEFAULT: 0);
        if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun)
        {
            // Pre-incremented, so playedTimes holds the new count. The first run with a gun goes
            // from 0 to 1 and counts as a successful run below.
            CustomPlayerPrefs.SetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, ++playedTimes, true);
        }

        if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun && playedTimes == 1)
        {
            RateMeManager.Instance.IncreaseSuccessfulRuns();
        }
    }

    public float ShowOverStar(int _starNum)
    {
        OverStarUI overStarUI = StarController.GetComponent<OverStarUI>();
        // The returned value is the star animation time that RunShowResultAnimations waits for.
        float result = overStarUI.UpdateStarUI(_starNum);

        SetCurrentScore(_starNum);

        return result;
    }

    public void SetCurrentScore(int stars)
    {
        // Shown score is the current score times the stars, for example 500 with 3 stars shows
        // 1500 and 0 stars shows 0.
        scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore * stars;
    }

    #endregion

    public void ShowLittleTitle()
    {
        int coinsEarned = Profile.Instance.CurrentCoins;
        // Bonus is the coins earned times the node number as a percent, rounded up: 150 coins on
        // node 5 gives ceil(7.5) = 8, shown as 158. Only the bonus is added to Coins here.
        int coinsBonus = Mathf.CeilToInt(coinsEarned * (Profile.Instance.CurrentNode * 0.01f));
        Profile.Instance.Coins += coinsBonus;
        CoinsRewardBlue.text = (coinsEarned + coinsBonus).ToString() + string.Empty;
        CoinsRewardRed.text = (coinsEarned + coinsBonus).ToString() + string.Empty;
    }

    public void ShowMission(Sprite _missionicon, string _missioncontent, string _price)
    {
        // Looks up children of Mission by the names Icon, TextPrice and TextContent.
        Mission.FindChild("Icon").GetComponent<Image>().sprite = _missionicon;
        Mission.FindChild("TextPrice").GetComponent<Text>().text = _price;
        Mission.FindChild("TextContent").GetComponent<Text>().text = _missioncontent;
    }

    private void StartPlayVideo(GameObject obj)
    {
        ScreenRecordManager.Instance.PlayScreenRecord();
    }

    private void FightGame(GameObject obj)
    {
        // Opens the challenge screen for the first friend whose object id matches the challenge
        // sender; does nothing if none matches.
        foreach (User user in LeaderboardManager.Instance.FriendBoard)
        {
            if (user is LeaderboardUser && (user as LeaderboardUser).ParseUser.ObjectId == ChallengeManager.Instance.ActiveChallenge.fromID)
            {
                GUIChallengeScreenControl.ShowScreenWithUser(user as LeaderboardUser, true);
                break;
            }
        }
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        // Also hides the buddy result scene so it does not stay behind other screens.
        BuddyGameOverRenderControl.Instance.Hide();
        BuyPushManager.Instance.SetPushNumber();
    }

    public override void UpdateUI()
    {
        MultiplierManager.Instance.InitMultiplierInit();
        IsGameOver = false;
        newOfferBuffer.ClearOfferList();
        ScreenRecordManager.Instance.OverScreenRecord();
        Profile.Instance.JustStartGame = true;
        // Offers are rebuilt from the current mission's star count after the list is cleared.
        newOfferBuffer.StarNum = MissionManager.Instance.CurrentMission.CurrentEarnStars;
        newOfferBuffer.StartInitOffer();

        CheckFreeEnergy();

    }

    void CheckFreeEnergy(bool isOpen = true)
    {
        // Cancelling first keeps repeated UpdateUI calls from stacking checks. With isOpen false
        // it only cancels, which OnDisable uses so no check fires on a hidden screen.
        CancelInvoke("GetFreeEnergys");
        if (isOpen)
        {
            Invoke("GetFreeEnergys", 0.5f);
        }
    }

    public override void OnDisable()
    {
        CheckFreeEnergy(false);
        base.OnDisable();
    }

    void GetFreeEnergys()
    {
        Profile.Instance.CheckFreeEnergys(FreeEnergysCallBack);
    }

    void FreeEnergysCallBack(bool isOk)
    {
        if (isOk)
        {
            // On success, opens the reward UI for energy with the amount 40 and returns to
            // GameOverUI afterwards.
            Profile.Instance.OpenFreeEnergysRewardUI(this, UIScreens.GameOverUI, BoosterType.Energy, 40);
        }
    }
}
