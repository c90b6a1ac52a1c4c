/*
 * Drives the map screen's overlay. It wires button clicks to popups and actions, shows either a
 * WeChat or a Facebook set of login and invite buttons depending on GameVersionController(), and
 * keeps energy, stars, achievement percentage and weapon counts on screen. Start registers click
 * handlers once, while OnEnable and OnDisable add and remove event subscriptions as a matched
 * pair, so a handler added in one must be removed in the other. Open shows the map and starts a
 * coroutine that waits for textures before refreshing missions, gates and game state, and UpdateUI
 * refreshes labels and shows any queued announcement. Map open and close events start and stop an
 * idle voiceover loop, and scroll events toggle the buttons that point back to the selected level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using System;
using UnityEngine.UI;
public class MapUI : BaseUI
{
    /// <summary>
    /// Distance along z, in world units, that the selected level entry may lie ahead of the camera
    /// root before the "up" return button appears; see UpdateReturnButtonState.
    /// </summary>
    private const float RETURN_DISTANCE = 30.0f; 

    [SerializeField]
    Button plusEnergyButton;
    [SerializeField]
    GameObject keysButton;
    [SerializeField]
    GameObject heroesButton;
    [SerializeField]
    GameObject settingsButton;
    [SerializeField]
    GameObject bbsButton;
    [SerializeField]
    GameObject gimmButton;
    [SerializeField]
    GameObject friendsButton;
    [SerializeField]
    GameObject loginBtn;
    [SerializeField]
    GameObject firstLogin;
    [SerializeField]
    GameObject normalLogin;
    [SerializeField]
    GameObject inivteFriednBtn;
    [SerializeField]
    GameObject achievementBtn;
    [SerializeField]
    GameObject events;
    [SerializeField]
    GameObject store;
    [SerializeField]
    GameObject returnToBuddyDown;
    [SerializeField]
    GameObject returnToBuddyUp;
    [SerializeField]
    GameObject weixinLogin;
    [SerializeField]
    GameObject weixinFirstLogin;
    [SerializeField]
    GameObject weixinNormalLogin;
    [SerializeField]
    GameObject weixinInviteFriend;
    [SerializeField]
    Text currentKeysCount;
    [SerializeField]
    Text completedAchievements;
    [SerializeField]
    Text currentInboxChallenges;
    [SerializeField]
    Text currentValeLabel;
    [SerializeField]
    Text maxValeLabel;
    [SerializeField]
    Text timerText;
    [SerializeField]
    GameObject waitEnergyObject;
    [SerializeField]
    Image activeBarSprite;
    [SerializeField]
    GameObject weaponsRoot;
    [SerializeField]
    Text weaponsText;
    [SerializeField]
    Image GetFriendInvite;//收到的邀请
    [SerializeField]
    GameObject buttonQuestionnaire;//调查
    [SerializeField]
    GameObject buttonFeedback;//反馈
    [SerializeField]
    GameObject buttonChallge;//挑战赛
    [SerializeField]
    GameObject uiDiamondsEff;

    /// <summary>
    /// Passed to UIManager.PlayStart by ChallgeRun.
    /// </summary>
    [SerializeField]
    ButtonTextWithObject buttonTextWithObject;
    [SerializeField]
    Image imageAchievement;
    [SerializeField]
    Image imageDailly_Default;
    [SerializeField]
    Image imageDailly_Olympic;


    int noFacebookOpenMapsCount = 0;
    //timer updates
    float lastUpdateTime;
    string TODAY_REWARD_KEY = "todayreward";

    /// <summary>
    /// Seconds PlayHeroSpeech has counted since its last "map-too-long" line; reset when the
    /// coroutine starts and after each such line.
    /// </summary>
    float mapIdleLongRepeatTimer = 0.0f;

    bool returnToBuddyShowed = false;

    /// <summary>
    /// Camera root whose z is compared with the selected entry for the return buttons and which is
    /// told where to scroll; set in Start and fetched again in UpdateReturnButtonState if still
    /// null.
    /// </summary>
    MapCameraRootController cameraRootReference;
    /// <summary>
    /// Static, so shared by all instances: set from the "ON_UPDATE_KEYS" notification and read by
    /// OpenUnlockScreen as a 1-based zone number.
    /// </summary>
    public static int CurrentZone
    {
        get;
        set;
    }
    /// <summary>
    /// Both start hidden; OpenQuestionaireButton later shows exactly one of them.
    /// </summary>
    void Awake()
    {
        buttonQuestionnaire.SetActive(false);
        buttonFeedback.gameObject.SetActive(false);
    }
    void Start()
    {
        cameraRootReference = GUIMapLevelsControllerNew.Instance.MapCameraControl;
        FacebookManager.facebookInit();
        // The current invite count is shown before subscribing, so the badge is right even if no
        // change event ever fires.
        ShowGetInivtedNum(LLparseMessageManager.Instance.NewDataCount);
        LLparseMessageManager.Instance.DataCountChange += ShowGetInivtedNum;//显示收到的邀请
        #region Adding Listeners
        UIEventListener.Get(store).onClick += OpenStore;
        UIEventListener.Get(heroesButton).onClick += OpenHeroesUI;
        UIEventListener.Get(returnToBuddyDown).onClick += ReturnToBuddyClicked;
        UIEventListener.Get(returnToBuddyUp).onClick += ReturnToBuddyClicked;
        UIEventListener.Get(keysButton).onClick += OpenUnlockScreen;
        UIEventListener.Get(events).onClick += OpenDailyBonusPopup;
        UIEventListener.Get(settingsButton).onClick += OpenSettingsClicked;
        UIEventListener.Get(bbsButton).onClick += OpenBBSClicked;
        UIEventListener.Get(gimmButton).onClick += GimmeFive;
        UIEventListener.Get(friendsButton).onClick += OpenFriendsList;
        UIEventListener.Get(loginBtn).onClick += LoginFacebook;
        UIEventListener.Get(inivteFriednBtn).onClick += InivteFriend;
        UIEventListener.Get(weixinInviteFriend).onClick += InivteFriend;
        // Assigned with = rather than +=, so this replaces any click handler already on the
        // achievement button.
        UIEventListener.Get(achievementBtn).onClick = OpenAchievement;
        UIEventListener.Get(plusEnergyButton.gameObject).onClick += Handler_PlusButton_OnClick;
        UIEventListener.Get(buttonQuestionnaire).onClick += OpenQuestionaire;
        UIEventListener.Get(buttonFeedback).onClick += FeedBack;
        UIEventListener.Get(buttonChallge).onClick += ChallgeRun;
        UIEventListener.Get(weixinLogin).onClick += LoginFacebook;

        // Null means no closing popup to detach from; see GetTodayFirstReward.
        GetTodayFirstReward(null);

        // With IosSettingShow off, the social, invite, forum and event entries are all hidden;
        // with it on, events are shown, friends follow closeGoogleFunction and the sort id is
        // requested.
        if (!OnLineSetting.instance.IosSettingShow)
        {
            firstLogin.gameObject.SetActive(false);
            normalLogin.gameObject.SetActive(false);
            inivteFriednBtn.gameObject.SetActive(false);
            friendsButton.gameObject.SetActive(false);
            weixinInviteFriend.gameObject.SetActive(false);
            gimmButton.SetActive(false);
            bbsButton.gameObject.SetActive(false);
            inivteFriednBtn.transform.parent.gameObject.SetActive(false);
            events.SetActive(false);
        }
        else
        {
            events.SetActive(true);
            friendsButton.gameObject.SetActive(!Profile.Instance.closeGoogleFunction);
            LLParseManagerOURS.Instance.GetSortID();
            gimmButton.SetActive(false);
        }
        // Whatever either branch set, the events button finally follows DaillyState.
        events.SetActive(OnLineSetting.instance.DaillyState);
        AutoLogin();
        // The button that opens GimmeFive is shown only when GameVersionController() returns
        // false, overriding the hides above.
        if (!LLParseManagerOURS.Instance.GameVersionController())
        {
            gimmButton.SetActive(true);
        }
        #endregion Adding Listeners
    }
    /// <summary>
    /// Acts only when GameVersionController() is true: tries a silent WeChat login and, if
    /// IsLoginWeChat is still false right after, requests recommended friends using the player's
    /// top score.
    /// </summary>
    public void AutoLogin()
    {
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            WeChatManager.AutoChatLogin();
            if (!WeChatManager.IsLoginWeChat)
            {
                LLParseFriendManager.Instance.GetRecommendFriend(Profile.Instance.TopScore.ToString(), "0", "30");
            }
        }
    }
    //问卷调查
    private void OpenQuestionaire(GameObject go)
    {
        UIManager.Get(UIScreens.QuestionnaireUI).Open(false);
    }
    //反馈
    private void FeedBack(GameObject go)
    {
        UIManager.Get(UIScreens.FeedbackPopup).Open(false);
    }
    /// <summary>
    /// Detaches itself first so it is never attached twice. With no userid yet it re-attaches to
    /// QuestionaireState2 and waits for the next event; otherwise it asks SkyNet for the
    /// questionnaire state, with OpenQuestionaireButton handling the reply.
    /// </summary>
    private void GetQuestionaireType()
    {
        SkyNetSDKController.QuestionaireState2 -= GetQuestionaireType;
        if (LLParseManagerOURS.Instance.userid != null)
        {
            SkyNetSDKController.QuestionaireState += OpenQuestionaireButton;
            SkyNet.GetQuestionaireState(OpenQuestionaireButton);
        }
        else
        {
            SkyNetSDKController.QuestionaireState2 += GetQuestionaireType;
        }
    }
    /// <summary>
    /// One-shot handler: it detaches itself, and on a non-empty reply grants 10 gems at most once
    /// per instance, then shows the feedback button in place of the questionnaire button.
    /// </summary>
    private void QuestionaireReward(string obj)
    {
        SkyNetSDKController.QuestionaireReward -= QuestionaireReward;
        if (!string.IsNullOrEmpty(obj))
        {
            if (!hasGQuestionaireReward)
            {
                UIManager.Instance.OpenReward(10, InGameCurrencyType.Gems);//地图界面-问卷奖励
                hasGQuestionaireReward = true;
            }
            OpenQuestionaireButton(false);
        }
    }
    private void OpenSettingsClicked(GameObject obj)
    {
        UIManager.Get(UIScreens.SettingsPopup).Open(false);
    }

    /// <summary>
    /// Set after the questionnaire gem reward so a later reply in the same instance gives nothing.
    /// </summary>
    bool hasGQuestionaireReward = false;
    /// <summary>
    /// Holds what PlayStart returned so repeated ChallgeRun clicks are ignored; UpdateUI sets it
    /// back to false.
    /// </summary>
    bool lockGame;
    //挑战赛
    public void ChallgeRun(GameObject obj)
    {
        // Switches to endless mode and, if energy covers one play, selects the entry before the
        // current node, clamped at 0: CurrentNode 0 or 1 picks entry 0, CurrentNode 5 picks entry
        // 4.
        if (!lockGame)
        {
            GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
            if (EnergyManager.Instance.EnergyAmount >= EnergyManager.Instance.EnergyAmountForPlay)
                GUIMapLevelsControllerNew.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].LevelSelected();
            lockGame = UIManager.Instance.PlayStart(FreeEnergysCallBack, "playChallge", buttonTextWithObject, true,false);
        }
    }
    /// <summary>
    /// Callback handed to PlayStart; on true it opens the free-energy reward UI for the Energy
    /// booster with the value 40 and MapUI as the screen to return to.
    /// </summary>
    void FreeEnergysCallBack(bool isOk)
    {
        if (isOk)
        {
            Profile.Instance.OpenFreeEnergysRewardUI(this, UIScreens.MapUI, BoosterType.Energy, 40);
        }
    }
    //BBS
    private void OpenBBSClicked(GameObject obj)
    {
        SkyNet.showBBS();
    }

    //Gimme   Five
    private void GimmeFive(GameObject obj)
    {
        Application.OpenURL("https://www.facebook.com/ExampleCommunityPage/");
    }
    /// <summary>
    /// Shows exactly one of the questionnaire and feedback buttons and drops both questionnaire
    /// subscriptions, so a state or reward reply is handled only once.
    /// </summary>
    void OpenQuestionaireButton(bool isOpen)
    {
        buttonQuestionnaire.SetActive(isOpen);
        buttonFeedback.gameObject.SetActive(!isOpen);
        SkyNetSDKController.QuestionaireReward -= QuestionaireReward;
        SkyNetSDKController.QuestionaireState -= OpenQuestionaireButton;
    }

    /// <summary>
    /// Static, usable without an instance; picks the entry at CurrentNode - 1, clamped at 0 as in
    /// ChallgeRun.
    /// </summary>
    public static void PlayButtonClicked(GameObject obj)
    {
        GUIMapLevelsControllerNew.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].LevelSelected();
    }

    /// <summary>
    /// This and the next three handlers only rebuild the login and invite buttons; OnEnable
    /// attaches them to the Facebook and WeChat login events.
    /// </summary>
    void FacebookFailLogin()
    {
        UpdateFacebookLoginButton();
    }

    void FacebookSuccessLogin()
    {
        UpdateFacebookLoginButton();
    }
    void FacebookLoginNetwork()
    {
        UpdateFacebookLoginButton();
    }
    void FacebookLogout()
    {
        UpdateFacebookLoginButton();
    }

    // Heroes UI
    void OpenHeroesUI(GameObject go)
    {
        // While LockHeroesUI is set the click does nothing.
        if (Profile.Instance.LockHeroesUI) return;

        HeroesUI ui = (HeroesUI)UIManager.Get(UIScreens.HeroesUI);
        // Opens the heroes screen in its non-store mode.
        ui.isStore = false;
        ui.Open(true);
    }

    void ShowGetInivtedNum(int count)
    {
        // Badge shows the count only above zero; zero or less hides it.
        if (count > 0)
        {
            GetFriendInvite.gameObject.SetActive(true);
            GetFriendInvite.GetComponentInChildren<Text>().text = count.ToString();
        }
        else
        {
            GetFriendInvite.gameObject.SetActive(false);
        }
    }

    void OpenUnlockScreen(GameObject obj)
    {
        // CurrentZone is 1-based and must be at least 1 for this index. The last zone is excluded
        // by the check below, so with 5 zones only zones 1 to 4 open their closed gate.
        GUIMapZoneController controller = GUIMapLevelsControllerNew.Instance.ZoneControllers[CurrentZone - 1];

        int countOfZone = GUIMapLevelsControllerNew.Instance.ZoneControllers.Count;

        if (!controller.IsGateOpened && CurrentZone <= countOfZone - 1)
        {
            controller.ClickWithoutDelay();
        }
    }

    void OpenStore(GameObject obj)
    {
        UIManager.Get(UIScreens.StoreUI).Open(true);
    }

    void OpenFriendsList(GameObject obj)
    {
        UIManager.Get(UIScreens.FriendPopupUI).Open(false);
    }

    void OpenChallengeBox(GameObject obj)
    {
        if (ChallengeManager.Instance.challenges.Count > 0)
        {
        }
    }

    void OpenDailyBonusPopup(GameObject obj)
    {
        UIManager.Get(UIScreens.DailyBonusPopup).Open(false);
    }
    void LoginFacebook(GameObject obj)
    {
        // Login goes to WeChat when GameVersionController() is true, otherwise to Facebook.
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            WeChatManager.WeChatLogin();
        }
        else
        {
            FacebookManager.Login(false);
        }
    }
    void InivteFriend(GameObject obj)
    {
        UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
    }
    void RateUsApp(GameObject obj)
    {
        DlogManager.dlogPauseInfo = false;
        Application.OpenURL("https://www.facebook.com/ExampleCommunityPage/");
    }

    void GoFansPage(GameObject obj)
    {
        FacebookManager.Login(false);
    }

    void OpenAchievement(GameObject obj)
    {
        UIManager.Get(UIScreens.AchievementsPopup).Open(false);
    }
    void OnClick(GameObject go)
    {
        Close();
    }
    /// <summary>
    /// Every login, invite and forum button is hidden first, then only the active path's set is
    /// turned on: on WeChat the forum button plus invite when logged in or login when not; on
    /// Facebook invite or login. The login variant is first-login when FirstLoginFacebook() returns
    /// false and normal-login otherwise, and the Facebook branch logs which button was shown.
    /// </summary>
    public void UpdateFacebookLoginButton()
    {
        weixinLogin.SetActive(false);
        loginBtn.SetActive(false);

        weixinInviteFriend.SetActive(false);
        inivteFriednBtn.SetActive(false);

        bbsButton.SetActive(false);

        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            bbsButton.SetActive(true);
            if (WeChatManager.IsLoginWeChat)
            {
                weixinLogin.SetActive(false);
                weixinInviteFriend.SetActive(true);
            }
            else
            {
                weixinLogin.SetActive(true);
                weixinInviteFriend.SetActive(false);
                if (!Profile.Instance.FirstLoginFacebook())
                {
                    weixinFirstLogin.SetActive(true);
                    weixinNormalLogin.SetActive(false);
                }
                else
                {
                    weixinFirstLogin.SetActive(false);
                    weixinNormalLogin.SetActive(true);
                }
            }
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                loginBtn.gameObject.SetActive(false);
                inivteFriednBtn.gameObject.SetActive(true);
                DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, UIScreens.MapUI.ToString(), "Inivte");
            }
            else
            {
                inivteFriednBtn.gameObject.SetActive(false);
                loginBtn.gameObject.SetActive(true);
                if (!Profile.Instance.FirstLoginFacebook())
                {
                    firstLogin.gameObject.SetActive(true);
                    normalLogin.gameObject.SetActive(false);
                    DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, UIScreens.MapUI.ToString(), "FirstFBLogin");
                }
                else
                {
                    firstLogin.gameObject.SetActive(false);
                    normalLogin.gameObject.SetActive(true);
                    DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, UIScreens.MapUI.ToString(), "NormalFBLogin");
                }
            }
        }
    }

    public override void UpdateUI()
    {
        // Re-allows ChallgeRun after a play attempt locked it.
        lockGame = false;
        //facebook
        if (OnLineSetting.instance.IosSettingShow)
        {
            UpdateFacebookLoginButton();
        }

        currentValeLabel.text = Mathf.FloorToInt(EnergyManager.Instance.EnergyAmount).ToString();
        maxValeLabel.text = MaxValueStringFromValue(Mathf.FloorToInt(EnergyManager.Instance.EnergyFullAmount).ToString());
        currentKeysCount.text = Profile.Instance.MapData.TotalNodeStarsCount.ToString();
        int completedCount = 0;

        Achievement[] tmp = MissionManager.Instance.achievements;
        foreach (Achievement x in tmp)
        {
            if (x.IsCompleted)
            {
                completedCount++;
            }
        }

        // Rounds up: 3 of 40 completed gives 7.5, shown as "8%".
        completedAchievements.text = string.Format("{0}%", Mathf.CeilToInt((1.0f * completedCount / tmp.Length) * 100f));
        FyberManager.Instance.IsVideoAvailable(VideoRequestFrom.RefillPopup);
        UIManager.mPreWindowStack.Clear();

        // A queued notice needs at least two entries; the third and fourth are passed when present
        // and null otherwise. The list is cleared and set to null so the popup shows once; with no
        // usable notice a new request is sent.
        if (LLParseManagerOURS.Instance.tempNotice != null && LLParseManagerOURS.Instance.tempNotice.Count > 1)
        {
            AnnouncementPopup popup = UIManager.Get<AnnouncementPopup>(UIScreens.AnnouncementPopup);
            int coutOfIndex = LLParseManagerOURS.Instance.tempNotice.Count;
            popup.SetInfo(LLParseManagerOURS.Instance.tempNotice[0], LLParseManagerOURS.Instance.tempNotice[1], coutOfIndex > 2 ? LLParseManagerOURS.Instance.tempNotice[2] : null, coutOfIndex > 3 ? LLParseManagerOURS.Instance.tempNotice[3] : null);
            popup.Open(true);
            LLParseManagerOURS.Instance.tempNotice.Clear();
            LLParseManagerOURS.Instance.tempNotice = null;
        }
        else
        {
            LLParseManagerOURS.Instance.SendNoticeRequest();
        }
        if (OnLineSetting.instance.ShowDebugConsole)
        {
            TinyConsoleController.Instance.Init();
        }

        // Exactly one of the two daily-button images is shown, chosen by OlympicGames.
        if (Profile.Instance.OlympicGames)
        {
            imageDailly_Olympic.gameObject.SetActive(true);
            imageDailly_Default.gameObject.SetActive(false);
        }
        else
        {
            imageDailly_Default.gameObject.SetActive(true);
            imageDailly_Olympic.gameObject.SetActive(false);
        }
        MissionUIEvent();
    }

    /// <summary>
    /// Prefixes a slash, so a full amount of 5 reads "/5" after the current value.
    /// </summary>
    string MaxValueStringFromValue(string maxValue)
    {
        return "/" + maxValue;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Mark mode is set on every enable, undoing the endless mode ChallgeRun may have set.
        GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;

        // The wait indicator shows only while energy is below full.
        if (EnergyManager.Instance.EnergyAmount >= EnergyManager.Instance.EnergyFullAmount)
        {
            waitEnergyObject.SetActive(false);
        }
        else
        {
            waitEnergyObject.SetActive(true);
        }

        UpdateBarInfo();

        // Each subscription from here has a matching removal in OnDisable, so a new one must be
        // added to both.
        EnergyManager.OnEnergyAmountWasChanged += Handler_EnergyManager_OnEnergyAmountWasChanged;
        EnergyManager.OnEnergyFullAmountWasRegenerate += Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
        EnergyTimer.OnTimerWasActivatedEvent += Handler_EnergyTimer_OnTimerWasActivatedEvent;
        EnergyTimer.OnTimerCallDownEvent += Handler_EnergyTimer_OnTimerCallDownEvent;
        BoosterManager.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged += Handler_BoosterShopItem_LevelChanged;

        NotificationCenter.Add<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
        GUIMapLevelsControllerNew.Instance.MapScroll.OnContentPositionChange += UpdateReturnButtonState;
        GUIMapLevelsControllerNew.OnMapStuffPositionChange += UpdateReturnButtonState;

        GUIMapLevelsControllerNew.OnMapOpen += ShowChallengesButton;
        GUIMapLevelsControllerNew.OnMapOpen += RecheckAchievements;
        GUIMapLevelsControllerNew.OnMapOpen += StartHeroSpeech;

        GUIMapLevelsControllerNew.OnMapClose += StopHeroSpeech;
        MissionManager.Instance.OnMissionUIEvent += MissionUIEvent;
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;
        FacebookLoading.FBLoginFail += FacebookLoginNetwork;
        FacebookLoading.FBLoginFail += FacebookLogout;

        WeChatManager.WeChatLoginSuccess += FacebookSuccessLogin;
        WeChatManager.WeChatLoginFail += FacebookFailLogin;
        FacebookManager.OnInitCompleteEvent += OnInitCompleteEvent;
        LLParseManagerOURS.LoginCallBack += LoginCallBack;

        // A new Action wrapping the same method on the same instance compares equal, so the -= in
        // OnDisable removes this one.
        LLParseManagerOURS.Instance.SetSortIdAction += new Action<bool>(OpenQuestionaireButton);
        UIManager.Instance.OnChangeCurrentScreen += OnChangeCurrentScreen;
    }

    /// <summary>
    /// Achievement badge follows HasReward().
    /// </summary>
    void MissionUIEvent()
    {
        imageAchievement.gameObject.SetActive(MissionManager.Instance.HasReward());
    }

    public override void OnDisable()
    {
        base.OnDisable();

        UIManager.Instance.OnChangeCurrentScreen -= OnChangeCurrentScreen;

        // Only this step checks the map controller's Instance for null; it is skipped when
        // Instance is null.
        if(GUIMapLevelsControllerNew.Instance != null)
            GUIMapLevelsControllerNew.Instance.MapScroll.OnContentPositionChange -= UpdateReturnButtonState;
        GUIMapLevelsControllerNew.OnMapStuffPositionChange -= UpdateReturnButtonState;

        EnergyManager.OnEnergyAmountWasChanged -= Handler_EnergyManager_OnEnergyAmountWasChanged;
        EnergyManager.OnEnergyFullAmountWasRegenerate -= Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
        EnergyTimer.OnTimerWasActivatedEvent -= Handler_EnergyTimer_OnTimerWasActivatedEvent;
        EnergyTimer.OnTimerCallDownEvent -= Handler_EnergyTimer_OnTimerCallDownEvent;
        BoosterManager.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged -= Handler_BoosterShopItem_LevelChanged;

        NotificationCenter.Remove<int>("ON_UPDATE_KEYS", UpdateGUIKeys);

        GUIMapLevelsControllerNew.OnMapOpen -= ShowChallengesButton;
        GUIMapLevelsControllerNew.OnMapOpen -= RecheckAchievements;
        GUIMapLevelsControllerNew.OnMapOpen -= StartHeroSpeech;

        GUIMapLevelsControllerNew.OnMapClose -= StopHeroSpeech;

        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;
        FacebookLoading.FBLoginFail -= FacebookLoginNetwork;
        FacebookLoading.FBLoginFail -= FacebookLogout;
        FacebookManager.OnInitCompleteEvent -= OnInitCompleteEvent;

        WeChatManager.WeChatLoginSuccess -= FacebookSuccessLogin;
        WeChatManager.WeChatLoginFail -= FacebookFailLogin;
        LLParseManagerOURS.LoginCallBack -= LoginCallBack;
        LLParseManagerOURS.Instance.SetSortIdAction -= new Action<bool>(OpenQuestionaireButton);
        MissionManager.Instance.OnMissionUIEvent -= MissionUIEvent;
    }

    /// <summary>
    /// After the Facebook SDK finishes init, a logged-in user goes through the login-success path;
    /// otherwise recommended friends are requested by top score.
    /// </summary>
    private void OnInitCompleteEvent()
    {
        if (FB.IsLoggedIn)
        {
            FacebookManager.OnLoginSuccess();
        }
        else
        {
            LLParseFriendManager.Instance.GetRecommendFriend(Profile.Instance.TopScore.ToString(), "0", "30");
        }
    }

    /// <summary>
    /// The diamonds effect and map shaders are on only while MapUI is current; any other screen
    /// switches to session shaders.
    /// </summary>
    void OnChangeCurrentScreen(UIScreens ui)
    {
        uiDiamondsEff.SetActive(ui == UIScreens.MapUI);
        if (ui == UIScreens.MapUI)
        {
            GUIMapLevelsControllerNew.Instance.ShadersControl.SetMapShaders();
        }
        else
        {
            GUIMapLevelsControllerNew.Instance.ShadersControl.SetSessionShaders(true);
        }
    }

    /// <summary>
    /// After a backend login both the login buttons and the achievement percentage are rebuilt.
    /// </summary>
    private void LoginCallBack()
    {
        UpdateFacebookLoginButton();
        RecheckAchievements();
    }

    public override void Open(bool isClosePreScreen)
    {
        // The map-load coroutine starts before ShowMap; it waits at least one frame, so ShowMap
        // runs before its body.
        base.Open(isClosePreScreen);
        AfterShowMap();
        GUIMapLevelsControllerNew.Instance.ShowMap();
        UIManager.Instance.RemoveStack();

        SetWeapons();
        // A saved OfferedGunId other than 0 takes that gun off sale when the map opens.
        if (CustomPlayerPrefs.GetInt("OfferedGunId") != 0)
        {
            Gun gun = GunViewController.Instance.GetGunByID((GunID)CustomPlayerPrefs.GetInt("OfferedGunId"));
            gun.SaleState = GunSaleState.NoneSale;
        }
        // The unlock-area popup is hidden; if it reported a paid unlock or FacebookInGameOverLogin
        // was set, both flags are cleared and the map is rebuilt once.
        UnlockAreaPopup popup = UIManager.Get(UIScreens.UnlockAreaPopup) as UnlockAreaPopup;
        popup.gameObject.SetActive(false);
        if (popup.isPayUnlock || FacebookManager.FacebookInGameOverLogin)
        {
            popup.isPayUnlock = false;
            FacebookManager.FacebookInGameOverLogin = false;
            GUIMapLevelsControllerNew.Instance.UpdateMap();
        }
        // Messages are fetched through the WeChat-path call when GameVersionController() is true,
        // otherwise through GetNetworkResult.
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            LLparseMessageManager.Instance.GetMessageInfo("1");
        }
        else
        {
            LLparseMessageManager.Instance.GetNetworkResult();
        }
    }
    /// <summary>
    /// Calls InitData on every shooting gun, then marks BuddyGun purchased, so it is owned after
    /// every init.
    /// </summary>
    public void InitWeaponse()
    {
        ShootingGun[] allGunsID = GunViewController.Instance.ShootingGuns;
        for (int i = 0; i < allGunsID.Length; ++i)
        {
            GunViewController.Instance.GetGunByID(allGunsID[i].GunId).InitData();
        }
        GunViewController.Instance.GetGunByID(GunID.BuddyGun).GunPurchased();
    }
    /// <summary>
    /// Acts only with IosSettingShow on and hands itself to CanOpenUI as a callback; when it runs
    /// with a popup, it detaches from that popup's OnClose. The first-open gift popup needs the
    /// player past zone 1 or at node 4 or more: zone 1 node 3 shows nothing, zone 1 node 4 or zone
    /// 2 node 1 shows it.
    /// </summary>
    public void GetTodayFirstReward(BaseUI uBI)
    {
        if (OnLineSetting.instance.IosSettingShow)
        {
            bool canOpen = UIRelationshipMaintenance.CanOpenUI(UIManager.Instance.CurrentScreen, UIScreens.FriendInvitGiftPopup, GetTodayFirstReward);
            if (canOpen && Profile.Instance.IsFirstOpenGame())
            {
                if (Profile.Instance.AvailableZone != 1 || Profile.Instance.AvailableNode >= 4)
                {
                    UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
                }
            }
            // The server's user data says the day's award is due.
            if (canOpen && LLParseManagerOURS.Instance.IsDayAward)
            {
                UIManager.Get(UIScreens.EveryAwardPopup).Open(false);
            }
            if (uBI != null)
            {
                uBI.OnClose -= this.GetTodayFirstReward;
            }
        }
    }



    /// <summary>
    /// Weapon badge is hidden when no gun is buyable and shows the count otherwise.
    /// </summary>
    void SetWeapons()
    {
        int count = GunViewController.Instance.BuyableGunsCount;

        if (count == 0)
        {
            weaponsRoot.SetActive(false);
        }
        else
        {
            weaponsRoot.SetActive(true);
            weaponsText.text = count.ToString();
        }
    }

    /// <summary>
    /// Closing without reopening a previous window also hides the map itself.
    /// </summary>
    public override void CloseAndNoOpenPreWind(bool isSetCurrent)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        GUIMapLevelsControllerNew.Instance.HideMap();
    }

    /// <summary>
    /// Handler for the "ON_UPDATE_KEYS" notification: refreshes the stars label and stores the zone
    /// for OpenUnlockScreen.
    /// </summary>
    public void UpdateGUIKeys(int currentZone)
    {

        currentKeysCount.text = Profile.Instance.MapData.TotalNodeStarsCount.ToString();
        CurrentZone = currentZone;

    }


    /// <summary>
    /// Started by name so AfterHideMap can stop it by the same name.
    /// </summary>
    void AfterShowMap()
    {
        StartCoroutine("WaitWhileMapLoad");
    }

    /// <summary>
    /// Waits one frame, then until no texture collections are pending, before refreshing missions,
    /// zone king avatars, gates and area kings, telling the state machine the map is open, saving
    /// statistics and checking the Game Center user.
    /// </summary>
    IEnumerator WaitWhileMapLoad()
    {
        yield return null;

        while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0)
        {
            yield return null;
        }

        MissionManager.Instance.UpdateMissionsProgress();
        GUIMapLevelsControllerNew.Instance.UpdateZoneKingsAvatars();
        GUIMapLevelsControllerNew.Instance.RecheckGates();
        MissionManager.Instance.RecheckTotalAreasKing();

        GameStateMachine.Instance.OpenMap();

        ParseStatistics.SaveAsync(); // Save statistics...
        GameCenterManager.Instance.CheckGameCenterUserState();
    }

    void AfterHideMap()
    {
        StopCoroutine("WaitWhileMapLoad");
    }

    /// <summary>
    /// Started by name on OnMapOpen and stopped by name on OnMapClose.
    /// </summary>
    void StartHeroSpeech()
    {
        StartCoroutine("PlayHeroSpeech");
    }

    void StopHeroSpeech()
    {
        StopCoroutine("PlayHeroSpeech");
    }

    /// <summary>
    /// Chooses the idle voiceover for the equipped gun; any gun not listed falls back to
    /// "map-idle".
    /// </summary>
    string GetMapIdleVoiceoverKey()
    {
        switch (GunViewController.Instance.CurrentGunID)
        {
            case GunID.BuddyGun:
                return "map-idle-solvilin";
            case GunID.Chicken:
                return "map-idle-chief";
            case GunID.M16:
                return "map-idle-commando";
            case GunID.PirateCannon:
                return "map-idle-pirate";
            case GunID.Railgun:
                return "map-idle-astronaut";
            case GunID.Rifle:
                return "map-idle-musician";
            case GunID.Stick:
                return "map-idle-wizzard";

            default:
                return "map-idle";
        }
    }

    /// <summary>
    /// Plays a line every repeat interval, swapping in "map-too-long" once the count reaches its
    /// own interval. With intervals 20 and 60: idle at 20 and 40, "map-too-long" at 60, then idle
    /// at 80 and 100.
    /// </summary>
    IEnumerator PlayHeroSpeech()
    {
        mapIdleLongRepeatTimer = 0.0f;

        string mapIdleEventKey = GetMapIdleVoiceoverKey();

        float mapIdleRepeatRate = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(mapIdleEventKey);
        float mapIdleLongRepeatRate = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent("map-too-long");

        while (true)
        {
            yield return new WaitForSeconds(mapIdleRepeatRate);

            mapIdleLongRepeatTimer += mapIdleRepeatRate;

            if (mapIdleLongRepeatTimer >= mapIdleLongRepeatRate)
            {
                mapIdleLongRepeatTimer = 0.0f;

                VoiceoverManager.Instance.Play("map-too-long", false);
            }
            else
            {
                VoiceoverManager.Instance.Play(mapIdleEventKey, false);
            }
        }
    }

    void ShowChallengesButton()
    {
    }

    /// <summary>
    /// Same rounded-up percentage as UpdateUI; run when the map opens and after a backend login.
    /// </summary>
    void RecheckAchievements()
    {
        int completedCount = 0;

        Achievement[] tmp = MissionManager.Instance.achievements;
        foreach (Achievement x in tmp)
        {
            if (x.IsCompleted)
            {
                completedCount++;
            }
        }

        completedAchievements.text = string.Format("{0}%", Mathf.CeilToInt((1.0f * completedCount / tmp.Length) * 100f));
    }

    /// <summary>
    /// Layout callback that refreshes the timer text from EnergyManager and the energy bar.
    /// </summary>
    public void RepositionForCell(LayoutCellInfo info)
    {
        UpdateTimerText(EnergyManager.Instance.TimerString);

        UpdateBarInfo();
    }
    public void UpdateReturnButtonState()
    {
        // With no selected entry both return buttons keep their current state.
        if (GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry == null)
        {
            return;
        }

        if (cameraRootReference == null)
        {
            cameraRootReference = GUIMapLevelsControllerNew.Instance.MapCameraControl;
        }

        // Entry z minus camera z above 30 shows "up"; entry behind the camera shows "down";
        // between 0 and 30 both hide. With camera at 60: entry 100 gives up, 50 gives down, 80
        // gives none.
        if (GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z - cameraRootReference.CachedTransform.position.z > RETURN_DISTANCE || GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z < cameraRootReference.CachedTransform.position.z)
        {

            if (GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z > cameraRootReference.CachedTransform.position.z)
            {
                returnToBuddyDown.SetActive(false);
                returnToBuddyUp.SetActive(true);
            }
            else
            {
                returnToBuddyDown.SetActive(true);
                returnToBuddyUp.SetActive(false);
            }
        }
        else
        {
            returnToBuddyDown.SetActive(false);
            returnToBuddyUp.SetActive(false);
        }
    }

    void ReturnToBuddyClicked(GameObject obj)
    {
        // Scrolls the camera root to the selected entry's local z.
        cameraRootReference.SetNextPosition(GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.localPosition.z, false);
    }

    void Handler_PlusButton_OnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.EnergyUI).Open(true);
    }

    void Handler_EnergyManager_OnEnergyAmountWasChanged()
    {
        UpdateBarInfo();
    }

    void Handler_EnergyManager_OnEnergyFullAmountWasRegenerate()
    {
        // Energy is full again, so the waiting indicator goes.
        waitEnergyObject.SetActive(false);
    }

    /// <summary>
    /// The regen timer starting means energy fell below full, so the indicator shows and the label
    /// is written directly.
    /// </summary>
    void Handler_EnergyTimer_OnTimerWasActivatedEvent()
    {
        waitEnergyObject.SetActive(true);
        currentValeLabel.text = Mathf.FloorToInt(EnergyManager.Instance.EnergyAmount).ToString();
    }

    void Handler_EnergyTimer_OnTimerCallDownEvent(string timerString)
    {
        timerText.text = timerString;
    }

    void Handler_BoosterShopItem_LevelChanged()
    {
        UpdateBarInfo();
    }

    void UpdateTimerText(string timerString)
    {
        timerText.text = timerString;
    }

    /// <summary>
    /// The label text acts as the last drawn value: only when the floored amount differs from it
    /// are the label and bar fill refreshed. Fill is amount over full amount, clamped to 0..1, so 3
    /// of 5 gives 0.6.
    /// </summary>
    void UpdateBarInfo()
    {
        int curValue = Mathf.FloorToInt(EnergyManager.Instance.EnergyAmount);

        if (curValue.ToString() != currentValeLabel.text)
        {
            currentValeLabel.text = curValue.ToString();

            activeBarSprite.fillAmount = Mathf.Clamp01(curValue / EnergyManager.Instance.EnergyFullAmount);
        }
    }
}
