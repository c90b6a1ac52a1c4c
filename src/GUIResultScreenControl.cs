/// <summary>
/// GUI result screen control.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScoreChallengeState = myScoreChallengeState;

public class GUIResultScreenControl : GUIScreenControl
{
	#region CONST

	/// <summary>
	/// Localisation key for the coin bonus label; UpdateScore fills its %tag_number% placeholder
	/// with the coins earned this run.
	/// </summary>
	private const string GOLD_TEXT_KEY = "gui.result.goldText";
	/// <summary>
	/// Localisation key for the level label; UpdateScore fills both %tag_target% and %tag_number%
	/// with the current node number.
	/// </summary>
	private const string LVL_TEXT_KEY = "gui.result.LvlText";
	private const string GUI_OFFER_REWARD_PATH = "GUIOfferReward";

	// shows the count of result screens popup game must be shown from one to another
	private const string RESULT_SCREEN_OPENED = "gameOverShouldOpened";
	/// <summary>
	/// Stores how many result screens have opened since the last forced purchase popup; it is
	/// compared against the threshold stored under RESULT_SCREEN_OPENED.
	/// </summary>
	private const string CURRENT_RESULT_SCREEN_OPENED_TIMES = "gameoverOpendTimed";

	/// <summary>
	/// The stored threshold is kept in the range MIN to MAX, and MIN is also its default when
	/// nothing has been stored yet.
	/// </summary>
	private const int MIN_GAMEOVERS_TO_OPEN = 2;
	private const int MAX_GAMEOVERS_TO_OPEN = 6;

	private const float START_ANIMATION_DELAY = 1f;
	/// <summary>
	/// Negative on purpose: RunShowShowOffersAnimations waits Mathf.Max(-OFFER_SHOW_DELAY, 0), so
	/// -0.5 gives a 0.5 second wait, and any positive value gives no wait.
	/// </summary>
	private const float OFFER_SHOW_DELAY = -0.5f;

	#endregion

	#region PUBLIC_MEMBERS

	/// <summary>
	/// Gets the game over opened times.
	/// </summary>
	public static int GameOverOpenedTimes
	{
		get
		{
			// Read with MIN_GAMEOVERS_TO_OPEN as the default, so before the first save the
			// threshold is 2.
			return CustomPlayerPrefs.GetInt(RESULT_SCREEN_OPENED, MIN_GAMEOVERS_TO_OPEN);
		}
	}

	private static int CurrentGameOverOpenedTimes
	{
		get
		{
			// Counter of result screens opened since the last reset; GameOver increments it, and
			// CheckForcePurchasesPopups or UpdateOpenedResultScreensCount set it back to 0.
			return CustomPlayerPrefs.GetInt(CURRENT_RESULT_SCREEN_OPENED_TIMES, 0);
		}
		set
		{
			CustomPlayerPrefs.SetInt(CURRENT_RESULT_SCREEN_OPENED_TIMES, value);
		}
	}

	#endregion

	#region INSPECTOR

	[SerializeField]
	private UIScreenIDEnum screenID;

	[SerializeField]
	float showFlagDelay = 0.6f;

	[SerializeField]
	float showConfettiIdleEffectDelay;

	[SerializeField]
	float showConfettiWinEffectDelay;

	[SerializeField]
	GUILeaderboardControl leaderboardControl;

	[SerializeField]
	GUIResultScoreChallengeControl scoreChallengeControl;

	[SerializeField]
	GUIResultStarsControl starsControl;

	[SerializeField]
	GUICameraCell renderScene3DCell;

	[SerializeField]
	GUICustomizableButton replayButton;

	[SerializeField]
	GUICustomizableButton fightBackButton;

	[SerializeField]
	GUICustomizableButton nextButton;

	[SerializeField]
	GUICustomizableButton shareButton;

	[SerializeField]
	GUIControl topScoreList;

	[SerializeField]
	GUIControl offerButtonsList;

	[SerializeField]
	GUIPriceWithIcon coinsLabel;

	[SerializeField]
	GameObject starsRoot;

	[SerializeField]
	GameObject portraitsRoot;

	[SerializeField]
	GUIUserAvatar myAvatar;

	[SerializeField]
	GUIUserAvatar opponentAvatar;

	/// <summary>
	/// Tween positions.
	/// </summary>
	[SerializeField]
	TweenPosition[] offerTweenPositions;

	/// <summary>
	/// Scroll View with grid with top contetn.
	/// </summary>
	[SerializeField]
	GUIScrollViewWithGrid topScrollViewWithGrid;

	/// <summary>
	/// The top content setter.
	/// </summary>
	[SerializeField]
	GUIScrollViewConterSetter topContentSetter;

	/// <summary>
	/// The offer top list cell.
	/// </summary>
	[SerializeField]
	GUILayoutCell offerTopListCell;

	/// <summary>
	/// The betweens the offers delay.
	/// </summary>
	[SerializeField]
	float betweenOffersDelay = 0.1f;

	/// <summary>
	/// The gradients layouter.
	/// </summary>
	[SerializeField]
	GUILayouter gradientsLayouter;

	/// <summary>
	/// The full stars idle effect parent.
	/// </summary>
	[SerializeField]
	private GameObject fullStarsIdleEffectParent;

	/// <summary>
	/// The cofetti Wn parent.
	/// </summary>
	[SerializeField]
	private GameObject cofettiWnParent;

	/// <summary>
	/// The lvl with bonus.
	/// </summary>
	[SerializeField]
	tk2dTextMesh lvlWithBonus;

	/// <summary>
	/// The coinsBonus.
	/// </summary>
	[SerializeField]
	tk2dTextMesh coinsBonus;

	#endregion

	#region EVENTS

	public static event Action OnGameOverEvent;

	#endregion

	#region PROPERTY

	public bool IsScreenMoveAnimationsBlocked
	{
		get;
		set;
	}

	public bool IsOffersVisible { get; private set; }
	private bool isResultShared;

	private bool IsResultAnimationDisabled
	{
		get
		{
			// Also true whenever the UI manager's current screen is not GameOverUI, so the stored
			// flag alone does not decide this value.
			return isResultAnimationDisabled || UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI;
		}
		set
		{
			if(isResultAnimationDisabled != value)
			{
				isResultAnimationDisabled = value;
			}
		}
	}

	private bool isResultAnimationDisabled = false;

	private float RetinaFactor
	{
        get
        {
            // Used by UpdateTopRunners to double the panel's unused space on retina displays
            // before subtracting it from the cell height.
            return tk2dSystem.IsRetina ? 2.0f : 1.0f;
        }
	}

	private EffectControl FullStarsIdleEffectControl
	{
		get
		{
			// The effect is created lazily under fullStarsIdleEffectParent on first access and
			// reused afterwards, so repeated wins do not spawn extra copies.
			if(fullStarsIdleEffectControl == null)
			{
				fullStarsIdleEffectControl = FullScreenFXManager.CreateEffectControl(FullScreenFXManager.CONFETTI_IDLE_EFFECT_PATH, fullStarsIdleEffectParent);
			}
			return fullStarsIdleEffectControl;
		}
	}

	private EffectControl fullStarsIdleEffectControl;

	private EffectControl ConfettiWinEffectControl
	{
		get
		{
			// Same lazy creation as the idle effect, parented to cofettiWnParent.
			if(confettiWinEffectControl == null)
			{
				confettiWinEffectControl = FullScreenFXManager.CreateEffectControl(FullScreenFXManager.CONFETTI_WIN_EFFECT_PATH, cofettiWnParent);
			}
			return confettiWinEffectControl;
		}
	}

	private EffectControl confettiWinEffectControl;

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

	private int PreviousTopScore
	{
		get;
		set;
	}

	#endregion

	#region UNITY

	protected override void OnEnable()
	{
		base.OnEnable();

		// Every subscription made here has a matching unsubscription in OnDisable; because several
		// events are static or live on singletons, a missing removal would keep calling into this
		// control after it is disabled.
		fightBackButton.Button.OnClick += Handler_FightBackButton_OnClick;
		nextButton.Button.OnClick += Handler_NextButton_OnClick;
		shareButton.Button.OnClick += Handler_ShareButton_OnClick;

		TapToReplayControl.OnReplayEvent += Handler_TapToReplayControl_OnReplayEvent;
		LLParseManager.OnLoginSuccessEvent += Handler_ParseManager_OnLoginSuccessEvent;
		LLParseManager.OnLogoutEvent += Handler_ParseManager_OnLogoutEvent;
        UIManager.Instance.OnChangeScreenTransitionStarted += Handler_GUIScreenManager_OnChangeScreenTransitionStarted;
        Offer.OnApplyOfferRewardEvent += Handler_Offer_OnApplyOfferRewardEvent;

        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += GiveOfferReward;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		nextButton.Button.OnClick -= Handler_NextButton_OnClick;
		fightBackButton.Button.OnClick -= Handler_FightBackButton_OnClick;
		shareButton.Button.OnClick -= Handler_ShareButton_OnClick;

		TapToReplayControl.OnReplayEvent -= Handler_TapToReplayControl_OnReplayEvent;
		LLParseManager.OnLoginSuccessEvent -= Handler_ParseManager_OnLoginSuccessEvent;
		LLParseManager.OnLogoutEvent -= Handler_ParseManager_OnLogoutEvent;
		UIManager.Instance.OnChangeScreenTransitionStarted -= Handler_GUIScreenManager_OnChangeScreenTransitionStarted;
        Offer.OnApplyOfferRewardEvent -= Handler_Offer_OnApplyOfferRewardEvent;

        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= GiveOfferReward;
	}

	private void Start()
	{
		// Runs once, so the gradients are sized to the screen width as it is at startup.
		UpdateGradients();
	}

	#endregion

	#region PUBLIC

	/// <summary>
	/// Updates the count of opened result screens.
	/// </summary>
	/// <param name="isIncrease">If set to <c>true</c> is increase.</param>
	public static void UpdateOpenedResultScreensCount(bool isIncrease)
	{
		// The session counter is cleared whichever way the threshold moves.
		CurrentGameOverOpenedTimes = 0;
		// Example: with a stored threshold of 3, passing true stores Clamp(4, 2, 6) = 4, and at 6
		// it stays at 6; passing false always stores 2.
		int count = isIncrease?Mathf.Clamp(GameOverOpenedTimes + 1, MIN_GAMEOVERS_TO_OPEN, MAX_GAMEOVERS_TO_OPEN):MIN_GAMEOVERS_TO_OPEN;
		CustomPlayerPrefs.SetInt(RESULT_SCREEN_OPENED, count);
	}

	public void BeforHideResultScreen()
	{
		// Snaps an offer button straight back to its tween start when it has no linked offer, or
		// when its offer is invalid and is not a gift; buttons with valid offers or gifts keep
		// their shown position.
		for(int i = 0; i < offerTweenPositions.Length; i++)
		{
			TweenPosition tweenPosition = offerTweenPositions[i];
			GUIOfferButton offerControl = tweenPosition.gameObject.GetComponentInChildren<GUIOfferButton>();
			// Tween slots without a GUIOfferButton child are left untouched.
			if(offerControl != null)
			{
				if(offerControl.LinkedOffer != null)
				{
					if(!offerControl.LinkedOffer.IsValid && offerControl.LinkedOffer.OfferType != OfferType.Gift)
					{
						tweenPosition.SetBeginStateImmediately();
					}
				}
				else
				{
					tweenPosition.SetBeginStateImmediately();
				}
			}
		}
	}

	public void AfterShowResultScreen()
	{
		// While this flag is true, ShowResultScreenRenderCamera and HideResultScreenRenderCamera
		// do nothing; the next button and the replay event clear it.
		IsScreenMoveAnimationsBlocked = true;
	}
	
	public void GameOver()
	{
		// A repeat call while the result is already shown only refreshes the buttons and shows
		// valid offers without stagger; scores, rewards and counters are not processed twice.
		if(IsGameOverShowed)
		{
			UpdateReplayOrFightBackButtonView();
            UpdateOfferButtons(false);

			return;
		}

		// Captured before Profile.Instance.GameOver runs further down, so UpdateImproveScore later
		// compares this run against the top score from before the run.
		PreviousTopScore = Profile.Instance.TopScore;
		UpdateTopRunners();

		IsGameOverShowed = true;

		// Incremented before ShowGameOverScore because CheckForcePurchasesPopups, called from it,
		// reads this counter.
		CurrentGameOverOpenedTimes++;

		ShowGameOverScore();

		DailyBonusManager.Instance.IsCurrentDailyBonusUpdated();

        Profile.Instance.GameOver();
        Actor.Instance.ResetToStart(false);

        //hides offers and top list
        topScoreList.HideImmediately();
        // Both lists start hidden; the first press of the next button reveals them.
        offerButtonsList.HideImmediately();

        if(OnGameOverEvent != null)
        {
            OnGameOverEvent();
        }

        EnergyRefillPopup.IncreaseRunsForRefill();

        // The 3D cell on this screen renders through the camera owned by the game-over render
        // control.
        this.renderScene3DCell.RenderCamera = BuddyGameOverRenderControl.Instance.renderCamera;
        
        ParseStatistics.SaveAsync(true);
	}

	#endregion

	#region OVERRIDE

	public override void OnScreenShow(GUIScreen screen)
	{
		// Any other screen opening on top disables the result animations, and hiding such a screen
		// enables them again.
		if(screen.ScreenID != screenID)
		{
			IsResultAnimationDisabled = true;
		}
	}

	public override void OnScreenHide(GUIScreen screen)
	{
		if(screen.ScreenID != screenID)
		{
			IsResultAnimationDisabled = false;
		}
	}

	public override void OnPopupShow(GUIPopup popup)
	{		
		// Popups disable result animations regardless of which popup it is, and hiding any popup
		// enables them again.
		this.IsResultAnimationDisabled = true;
	}

	public override void OnPopupHide(GUIPopup popup)
	{		
		this.IsResultAnimationDisabled = false;
	}

	#endregion

	public void SetCurrentScore(int stars)
	{
	 	// Example: a current score of 1200 with 3 stars shows 3600.
	 	scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore * stars;
	}

    private void GiveOfferReward(bool finished)
    {
        // Only a fully watched video that was requested for an offer logs the offer video event;
        // other finished videos are ignored here.
        if(finished && FyberManager.Instance.VideoFrom == VideoRequestFrom.Offer)
        {
            OfferManager.Instance.LogEvent(OfferEventType.Video, true);
        }
    }

	private void Handler_ParseManager_OnLoginSuccessEvent()
	{
		// Login and logout both recompute how many leaderboard rows fit, because the number of
		// leaderboard cells can change.
		UpdateTopRunners();		
	}

	private void Handler_ParseManager_OnLogoutEvent()
	{
		UpdateTopRunners();		
	}

	#region Handle_BUTTONS

	private void Handler_ShareButton_OnClick()
	{
	}

	private void Handler_FightBackButton_OnClick()
	{
        IsOffersVisible = false;

        // Finds the friend-board entry whose user id matches the sender of the active challenge
        // and opens the challenge screen for that user; when no entry matches, nothing opens.
        foreach(User user in SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendBoard)
        {
            if(user is LeaderboardUser && (user as LeaderboardUser).ParseUser.ObjectId == SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.fromID)
            {                
                GUIChallengeScreenControl.ShowScreenWithUser(user as LeaderboardUser, true);
                break;
            }
        }
	}

	private void LogOfferToTapJoy()
	{
	}

	private void Handler_NextButton_OnClick()
	{
        IsOffersVisible = false;

		// Two-step button: the first press reveals the top list and offers and returns, and a
		// later press leaves the result screen.
		if(!topScoreList.IsShown)
		{
			topScoreList.Show();
			offerButtonsList.Show();

			LogOfferToTapJoy();
			return;
		}

		IsScreenMoveAnimationsBlocked = false;

		ThirdPersonCameraControl.Instance.PlayIntroIdleAnimation();

		// Players still in the first-launch tutorial at MissionComplete have their tutorial
		// session marked complete on leaving.
		if(Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
		{
			GUIFirstLaunchControl.SessionTutorialComplete();
		}

		// The active challenge is cleared before the actor resets, so the next run starts outside
		// challenge mode.
		SingletonMonoBehaviour<ChallengeManager>.Instance.SetActiveChallenge(null);

		Actor.Instance.ResetToStart();
	}

	#endregion

	#region TapToReplayControl

	private void Handler_TapToReplayControl_OnReplayEvent(GameObject button)
	{
		IsScreenMoveAnimationsBlocked = false;
	}

	#endregion

	#region GUIScreenManager


	/// <summary>
	/// Handles the start of screen transition.
	/// </summary>
	/// <param name="screen">The screen.</param>
	private void Handler_GUIScreenManager_OnChangeScreenTransitionStarted(UIScreens screen)
	{
	}

    /// <summary>
    /// Fires when screen was changed, old and new both are passed in
    /// </summary>
	private void Handler_GUIScreenManager_OnScreenWasChangedOldNew(UIScreenIDEnum oldScreen, UIScreenIDEnum newScreen)
	{
        // Runs only when the gift reward screen closes and this result screen becomes current;
        // gift offer buttons are snapped to their start and then tweened back in with a 0.5 second
        // delay.
        if(oldScreen == UIScreenIDEnum.GiftReward && screenID == newScreen)
        {
            for(int i = 0; i < offerTweenPositions.Length; i++)
            {
                // Slots are walked from last to first, in the same order as UpdateOfferButtons.
                TweenPosition tweenPosition = offerTweenPositions[offerTweenPositions.Length - 1 - i];
                GUIOfferButton offerControl = tweenPosition.gameObject.GetComponentInChildren<GUIOfferButton>();
                if(offerControl != null && offerControl.LinkedOffer != null && offerControl.LinkedOffer.OfferType == OfferType.Gift)
                {
                    tweenPosition.SetBeginStateImmediately();
                    tweenPosition.SetEndState(0.5f);
                }
            }
        }
	}

	#endregion

    private GUIOfferRewardControl CreateOfferRewardControl()
    {
        // The prefab is loaded from Resources on every call, and each call makes a new instance.
        GameObject offerRewardControlPrefab = Resources.Load(GUI_OFFER_REWARD_PATH, typeof(GameObject)) as GameObject;
        GameObject offerCampaignGameObject = MonoBehaviour.Instantiate(offerRewardControlPrefab);
        // Assigning transform.parent keeps the world transform, so the local position and scale
        // are set again afterwards to place the instance at this control's origin at z -600 with
        // unit scale.
        offerCampaignGameObject.transform.parent = gameObject.transform;
        offerCampaignGameObject.transform.localPosition = new Vector3(0f, 0f, -600f);
        offerCampaignGameObject.transform.localScale = Vector3.one;
        return offerCampaignGameObject.GetComponent<GUIOfferRewardControl>();
    }
        
	private void Handler_Offer_OnApplyOfferRewardEvent(OfferReward reward)
    {
        // Each applied offer reward gets its own reward control instance, created under this
        // screen.
        GUIOfferRewardControl offerRewardControl = CreateOfferRewardControl();
        offerRewardControl.ShowResultScreenReward(reward);


    }

    #region PRIVATE

    /// <summary>
	/// Shows the game over score.
	/// </summary>
	private void ShowGameOverScore()
	{
		// Must run before RunShowResultAnimations starts, because that coroutine checks for the
		// ChallengeWon state set here.
		UpdateScoreChallengeView();

		UpdateReplayOrFightBackButtonView();

		UpdateScore();

		CheckPlayTimesWithGun();

        // Both coroutines start in the same frame; offers appear after 0.5 seconds, while the
        // result effects wait for the stars to fill.
        StartCoroutine(RunShowShowOffersAnimations());
        StartCoroutine(RunShowResultAnimations());
   
		CheckForcePurchasesPopups();

        DailyBonusManager.Instance.CheckDailyReward(true);
		BoosterManager.Instance.ResetActiveBoosters();

        // The failed-mission check is made only in story mode.
        if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.story)
        {
            MissionManager.Instance.CheckMisisonFailed();
        }

		// Runs last, after UpdateScore has granted the node bonus.
		CheckCurrentNodeScore();
	}

    private IEnumerator RunShowShowOffersAnimations()
    {
        yield return new WaitForSeconds(Mathf.Max(-OFFER_SHOW_DELAY, 0f));
        // Passing true staggers the offer buttons one after another.
        UpdateOfferButtons(true);
    }

	private IEnumerator RunShowResultAnimations()
	{
        float waitSeconds = 0;
        float afterLastStarDelay = 0f;
        if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.story)
        {
		    // The star-fill call returns its animation length, and the wait below starts only
		    // after that.
		    waitSeconds = starsControl.FillStarsWithAnimation(MissionManager.Instance.CurrentMission.CurrentEarnStars, 1f);
            if (MissionManager.Instance.CurrentMission.CurrentEarnStars > 0)
            {
                // The flag delay is added only when at least one star was earned.
                afterLastStarDelay = showFlagDelay;
            }
        }

		// Example: a fill time of 1.5 s with 2 stars waits 1 + 1.5 + 0.6 = 3.1 s using the default
		// flag delay.
		yield return new WaitForSeconds(START_ANIMATION_DELAY + waitSeconds + afterLastStarDelay);

		// Called only after the wait so the improvement state switches once the stars are shown;
		// outside story mode it returns false.
		bool isWillSwitchState = UpdateImproveScore();

		bool isChallengeWonState = scoreChallengeControl.CurrentState == ScoreChallengeState.ChallengeWon;

		// Both confetti effects play if the score improved or the challenge was won, each after
		// its own inspector delay.
		if(isWillSwitchState || isChallengeWonState)
		{
			if(isChallengeWonState)
			{
				scoreChallengeControl.ShowCurrentLabel();			
				SoundsManager.Play("Fireworks");
			}
			
			StartCoroutine(ShowConfettiWinEffeft(showConfettiWinEffectDelay));
			StartCoroutine(ShowIdleStarsUpEffeft(showConfettiIdleEffectDelay));
		}
	}

	/// <summary>
	/// Updates the top list count.
	/// </summary>
	private void UpdateTopRunners()
	{
		// The space left for rows is the cell height minus the panel's unused space, which is
		// doubled on retina displays.
		float allowedSpace = offerTopListCell.RecievedRect.height - topContentSetter.PanelUnusedSpace * RetinaFactor;
		if(allowedSpace < topScrollViewWithGrid.CellHeight)
		{
			// The method still continues after logging, and the row count can then come out as 0.
			CustomDebug.LogError("Small size of topLisd cell");
		}
		float count = allowedSpace / topScrollViewWithGrid.CellHeight;
		// Example: 420 units of space with 100-unit rows gives count 4.2, so 4 rows.
		topContentSetter.ShowEntries = Mathf.FloorToInt(count);

		topContentSetter.TotalEntries = leaderboardControl.GetCellsCount();

		if(topContentSetter.ShowEntries < topContentSetter.TotalEntries)
		{
            // When more entries exist than fit, a row is dropped if the fractional remainder is at
            // most half a row: 4.2 gives 3 rows and 4.7 keeps 4. A single row is never reduced.
            if(topContentSetter.ShowEntries > 1 && count - topContentSetter.ShowEntries <= 0.5)
            {
			    topContentSetter.ShowEntries--;
            }
		}
		else if(topContentSetter.ShowEntries > topContentSetter.TotalEntries)
		{
			// When fewer entries exist than fit, the view shrinks to the entry count.
			topContentSetter.ShowEntries = topContentSetter.TotalEntries;
		}

		topContentSetter.ResizeScrollView();
	}

	/// <summary>
	/// Checks the current node score value.
	/// </summary>
	private void CheckCurrentNodeScore()
	{
		Profile profile = Profile.Instance;
		int nodeScore = profile.MapData.GetScoreForNode(profile.CurrentNode);
		// The node keeps only its best score; a lower run never overwrites it.
		if(nodeScore < profile.FullCurrentScore)
		{
			profile.MapData.SetScoreForNode(profile.CurrentNode, profile.FullCurrentScore);
		}
	}

	/// <summary>
	/// Updates the replay or fight back button view.
	/// </summary>
	private void UpdateReplayOrFightBackButtonView()
	{
		// The default state is replay visible and fight-back hidden; the checks below can only
		// hide replay or swap it for fight-back.
		replayButton.gameObject.SetActive(true);
		fightBackButton.gameObject.SetActive(false);

		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless ||
			ChallengeManager.Instance.IsChallengeActivated ||
			IsGunsScreenPrevious ||
			Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
		{
			replayButton.gameObject.SetActive(false);
		}
		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless ||
			ChallengeManager.Instance.IsChallengeActivated)
		{
			// Fight-back replaces replay only when the active challenge's sender is not a key in
			// ChallengeSentToUsers.
			if(!ChallengeManager.ChallengeSentToUsers.ContainsKey(ChallengeManager.Instance.ActiveChallenge.fromID))
            {
                replayButton.gameObject.SetActive(false);
                fightBackButton.gameObject.SetActive(true);
            }
		}
	}

	/// <summary>
	/// Shows the result screen render camera.
	/// </summary>
	private void ShowResultScreenRenderCamera()
	{
		// Shows the game-over render camera only while screen move animations are not blocked.
		if(!IsScreenMoveAnimationsBlocked)
		{
			BuddyGameOverRenderControl.Instance.Show();
		}
	}

	/// <summary>
	/// Hides the result screen render camera.
	/// </summary>
	private void HideResultScreenRenderCamera()
	{
		// Hides the game-over render camera only while screen move animations are not blocked, the
		// same check as showing it.
		if(!IsScreenMoveAnimationsBlocked)
		{
			BuddyGameOverRenderControl.Instance.Hide();
		}
	}

	/// <summary>
	/// Updates the score challenge view.
	/// </summary>
	private void UpdateScoreChallengeView()
	{
		// Challenges and endless mode show the two player portraits, and every other mode shows
		// the stars instead.
		bool isPortraitViewMode = ChallengeManager.Instance.IsChallengeActivated || GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless;
		portraitsRoot.SetActive(isPortraitViewMode);
		starsRoot.SetActive(!isPortraitViewMode);

		if(isPortraitViewMode)
		{
			Challenge challenge = ChallengeManager.Instance.ActiveChallenge;

			ChallengeManager.Instance.ActiveChallenge.UserTexture
				(
					(texture)
					=>
					{
						// The avatar textures arrive through callbacks; the Unity null check skips
						// updating an avatar that was destroyed before the texture came back.
						if(opponentAvatar)
						{
							opponentAvatar.UpdateAvatarTexture(texture);
						}
					}
				);

			LeaderboardManager.Instance.Player.LoadAvatar
				(
					(texture) =>
					{

						if(myAvatar)
						{
							myAvatar.UpdateAvatarTexture(texture);
						}
					}
				);



			// Completing the attached mission this session decides the outcome: a win picks the
			// reward and sets ChallengeWon, otherwise the loss reward is picked and ChallengeLost
			// is set.
			if(challenge.AttachedMission.CompletedInCurrentSesion)
			{
				Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, true);
				DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
				challenge.PickReward();
				scoreChallengeControl.CurrentState = ScoreChallengeState.ChallengeWon;
				scoreChallengeControl.UpdateChallengeReward(challenge.Reward);

				MissionManager.Instance.LogEvent(MissionEventType.Complete, 1f, MissionEventKey.Challenge);
			}
			else
			{
				Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, false);
				challenge.PickLooseReward();
				DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
				scoreChallengeControl.CurrentState = ScoreChallengeState.ChallengeLost;
			}
		}
		else
		{
			scoreChallengeControl.CurrentState = ScoreChallengeState.ScoreDefault;
		}
	}

	/// <summary>
	/// Updates the score.
	/// </summary>
	private void UpdateScore()
	{
		int coinsEarned = Profile.Instance.CurrentCoins;
		// The bonus is one percent of the earned coins per node number, rounded up. Example: 150
		// coins at node 7 gives 150 * 0.07 = 10.5, so 11, and the label shows 161.
		int coinsBunus = Mathf.CeilToInt(coinsEarned * (Profile.Instance.CurrentNode * 0.01f));
        coinsLabel.SetPrice((coinsEarned + coinsBunus).ToString(), false);
		lvlWithBonus.text = LocalisationManager.Instance.GetTextByKey(LVL_TEXT_KEY).
			Replace("%tag_target%", Profile.Instance.CurrentNode.ToString()).
			Replace("%tag_number%", Profile.Instance.CurrentNode.ToString());
		coinsBonus.text = LocalisationManager.Instance.GetTextByKey(GOLD_TEXT_KEY).
			Replace("%tag_number%", coinsEarned.ToString());

		// Only the bonus is added to the profile here; the label shows the earned coins plus the
		// bonus.
		Profile.Instance.Coins+= coinsBunus;
	}

	private bool UpdateImproveScore()
	{
		bool isWillSwitch = false;

		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.story)
		{
			ScoreChallengeState challlengeState = ScoreChallengeState.ScoreDefault;
			// A PreviousTopScore of 0 never counts as beaten, so the first scored run gives no
			// new-highscore state.
			bool isNewHighscore = Profile.Instance.FullCurrentScore > PreviousTopScore && PreviousTopScore != 0;
			if(isNewHighscore)
			{
				DlogManager.DlogGameEvent(DlogManager.NEW_HIGHSCORE);
				if(Profile.Instance.TopScore > 0)
				{
					RateMeManager.Instance.IncreaseSuccessfulRuns();
				}
				challlengeState = ScoreChallengeState.ImproveHighScore;
			}
			else
			{
				Mission mission = MissionManager.Instance.CurrentMission;
				if(mission != null)
				{						
					// Without a new highscore, full stars on the node give LevelComplete;
					// otherwise a repeat attempt that earned more stars than before the run gives
					// StarResult.
					if(mission.CurrentEarnStars == MissionManager.STARS_PER_NODE)
					{					
						challlengeState = ScoreChallengeState.ImproveLevelComplete;
					}
					else if(mission.CompleteAttempts > 1 && mission.CurrentEarnStars > mission.EarnStarsBeforRun)
					{
						challlengeState = ScoreChallengeState.ImproveStarResult;
					}
				}
			}

			// The state switches and fireworks play only if one of the improvement cases matched.
			if(challlengeState != ScoreChallengeState.ScoreDefault)
			{
				scoreChallengeControl.SwitchState(challlengeState);
				isWillSwitch = true;
				SoundsManager.Play("Fireworks");
			}
		}

		return isWillSwitch;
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

    /// <summary>
    /// Shows every offer button whose linked offer is valid or a gift, walking the slots from last
    /// to first, and returns the delay given to the last button shown.
    /// </summary>
    private float UpdateOfferButtons(bool isWithDelay)
    {
        IsOffersVisible = true;
        float finishedDelay = 0;

        for(int i = 0; i < offerTweenPositions.Length; i++)
        {
            TweenPosition tweenPosition = offerTweenPositions[offerTweenPositions.Length - 1 - i];
            GUIOfferButton offerControl = tweenPosition.gameObject.GetComponentInChildren<GUIOfferButton>();
            if(offerControl != null)
            {
                if(offerControl.LinkedOffer != null)
                {
                    if(offerControl.LinkedOffer.IsValid || offerControl.LinkedOffer.OfferType == OfferType.Gift)
                    {
                        if(isWithDelay)
                        {
                            // The delay builds up, so with the 0.1 default and four shown buttons
                            // they start after 0, 0.1, 0.3 and 0.6 seconds; skipped slots add
                            // nothing.
                            finishedDelay += i*betweenOffersDelay;
                        }
                        tweenPosition.SetEndState(finishedDelay);
                    }
                }
            }
        }

        return finishedDelay;
    }

	/// <summary>
	/// Updates the gradients scale.
	/// </summary>
	private void UpdateGradients()
	{
		tk2dSprite[] backgroundSprites = gradientsLayouter.GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite sprite in backgroundSprites)
		{
			// Stretches each sprite horizontally to the screen width. Example: a screen width of
			// 1024 and a sprite bounds width of 512 gives an x scale of 2.
			sprite.transform.localScale = new Vector3(ScreenDimentions.Width / sprite.GetBounds().size.x, 1, 1);
		}
	}

	/// <summary>
	/// Checks the play times with gun.
	/// </summary>
	private void CheckPlayTimesWithGun()
	{
		// The counter key joins the play-times constant with the current gun id, so each gun keeps
		// its own count.
		int numberOfPlayTimes = CustomPlayerPrefs.GetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, 0);
		if(GunViewController.Instance.CurrentGunID != GunID.BuddyGun)
		{
			CustomPlayerPrefs.SetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, ++numberOfPlayTimes);
		}

		// The successful-run counter goes up only on the first run with a gun other than BuddyGun;
		// BuddyGun is never counted.
		if(GunViewController.Instance.CurrentGunID != GunID.BuddyGun && numberOfPlayTimes == 1)
		{
			RateMeManager.Instance.IncreaseSuccessfulRuns();
		}
	}

	/// <summary>
	/// Forcees the purchases popups.
	/// </summary>
	private void CheckForcePurchasesPopups()
	{
		// Example: with the default threshold of 2, the third game over since the last reset makes
		// the counter 3, which is greater than 2, so a popup is forced and the counter is reset.
		if(CurrentGameOverOpenedTimes > GameOverOpenedTimes)
		{
			AbilityType passiveAbilityForMission = MissionManager.Instance.CurrentMission.PowerupForMission;
			ShootingGun currentGun = GunViewController.Instance.CurrentWeapon;
			PriceAmount upgradeToNextLevelPrice = currentGun.NextUpgradePriceAmount;

            if(currentGun.Level < 5)
            {
				// && binds tighter than ||, so this is true when the next upgrade costs coins and
				// enough coins are held, or when it costs gems and enough gems are held.
				if(upgradeToNextLevelPrice.Currency == InGameCurrencyType.Coins && Profile.Instance.Coins >= upgradeToNextLevelPrice.CurrencyAmoount ||
							upgradeToNextLevelPrice.Currency == InGameCurrencyType.Gems && Profile.Instance.Gems >= upgradeToNextLevelPrice.CurrencyAmoount)
                {
                    this.ForcePerkUpgrade();
                    CurrentGameOverOpenedTimes = 0;
                    // Returns early so that no second popup is chosen in the same pass.
                    return;
                }
			}

			// If the perk upgrade is skipped, only one option runs: the mission's passive ability
			// if it can still be upgraded, then boosters if any is active, else a random shop
			// item.
			if(passiveAbilityForMission != AbilityType.None && AbilityManager.Instance.GetAbilityOfType(passiveAbilityForMission).CanMakeUpgrade)
			{
				ForcePowerUp();
			}
			else 
			if(BoosterManager.Instance.IsAnyBoosterActive())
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

	private void ForceShopItemToUpgrade()
	{
		List<ShopItem> items = ShopManager.Instance.ItemsPurchases;
		List<UpgradableShopItem> upgradableItems = new List<UpgradableShopItem>();

        foreach(ShopItem item in items)
		{
			// Only upgradable items that have not reached their maximum level are candidates.
			if(item is UpgradableShopItem && !((item as UpgradableShopItem).IsMaxLevelReached))
			{
				upgradableItems.Add(item as UpgradableShopItem);
			}
		}

		if(upgradableItems.Count > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so every candidate index
			// is possible; an empty list picks nothing.
			ForceUpgrade(upgradableItems[UnityEngine.Random.Range(0, upgradableItems.Count)]);
		}
	}

	private void ForcePerkUpgrade()
	{
		Debug.Log("perk upgrade forced");
	}

	private void ForceUpgrade(UpgradableShopItem currentItem)
	{
		if(currentItem != null)
		{
			if(currentItem.ConnectedAbility != null)
			{
				if(currentItem.ConnectedAbility.MaxLevel != currentItem.ConnectedAbility.Level)
				{
				}
			}
			else if(currentItem.ConnectedBooster != BoosterType.None && !BoosterManager.Instance.IsBoosterUpgradedToMax(currentItem.ConnectedBooster))
			{
			}
		}
	}

	private void ForcePowerUp()
	{
		ShopItem currentItem = ShopManager.Instance.GetShopItemForAbility(MissionManager.Instance.CurrentMission.PowerupForMission);
		if(currentItem is UpgradableShopItem)
		{
			UpgradableShopItem item = currentItem as UpgradableShopItem;

			if(item.ConnectedAbility != null && item.ConnectedAbility.MaxLevel != item.ConnectedAbility.Level)
			{
			}
		}
	}

	private void ForceBooster(BoosterType forceBooster = BoosterType.None)
	{
		BoosterType toBuymBooster = BoosterType.None;

		// Active boosters are checked in a fixed order, BonusMultiplier, then Headstart, then
		// AmmoBonus, and the first one not yet at maximum upgrade is taken.
		if(BoosterManager.Instance.IsBoosterActive(BoosterType.BonusMultiplier) &&
			!BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.BonusMultiplier))
		{
			toBuymBooster = BoosterType.BonusMultiplier;
		}
		else if(BoosterManager.Instance.IsBoosterActive(BoosterType.Headstart) && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.Headstart))
		{
			toBuymBooster = BoosterType.Headstart;
		}
		else
		if(BoosterManager.Instance.IsBoosterActive(BoosterType.AmmoBonus) && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.AmmoBonus))
		{
			toBuymBooster = BoosterType.AmmoBonus;
		}

		if(toBuymBooster != BoosterType.None)
		{
			ShopItem currentItem = ShopManager.Instance.GetShopItemForBooster(toBuymBooster);
		}
		else
        if(forceBooster != BoosterType.None && !BoosterManager.Instance.IsBoosterUpgradedToMax(forceBooster))
		{
			ShopItem currentItem = ShopManager.Instance.GetShopItemForBooster(forceBooster);
		}
		else
		{
			ForceShopItemToUpgrade();
		}
	}

	#endregion
}
