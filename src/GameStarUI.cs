/*
 * Runs the pre-game lobby screen: the current gun's name, play and upgrade buttons, a
 * screen-record toggle and friend slots for the current map node. Start wires the buttons, Open
 * sets the 3D camera to a reduced viewport, resets the lobby scene and fills the friend slots, and
 * CloseAndNoOpenPreWind restores the full viewport. The flags lockScene, IsPlay and
 * enableVideoLock are shared across handlers: a successful play blocks the upgrade button and
 * keeps the recording on close, while the record button is debounced. UpdateUI re-applies feature
 * switches and, when ContinueGame was set beforehand, returns to the map and defers map and
 * mission updates until map textures finish loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class GameStarUI : BaseUI
{
    #region SerializeField
    [SerializeField]
    GameObject buttonPlay;
    [SerializeField]
    GameObject buttonUpgrade;
    [SerializeField]
    Text textGunName;

    [SerializeField]
    QuickPurchasesController quickPurchasesController;
    [SerializeField]
    PlayerData[] playerData;
    #endregion

    #region Private

    [SerializeField]
    GameObject enableVideo;

    [SerializeField]
    GameObject RedDotImage;

    [SerializeField]
    GameObject VideoImage;

    bool lockScene = false;
    bool enableVideoLock;
    bool IsPlay = false;
    bool continueGame = false;
    #endregion

    #region Mono
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Handlers are added with +=, so the same listener must not be wired twice; Start runs
        // once per component, which keeps each click to a single call.
        UIEventListener.Get(buttonPlay).onClick += PlayStart;
        UIEventListener.Get(buttonUpgrade).onClick += PlayUpgrade;

        textGunName.text = LocalisationManager.Instance.GetTextByKey(GunViewController.Instance.CurrentWeapon.GunName);


        UIEventListener.Get(enableVideo).onClick += EnableVideo;

       RedDotImage.gameObject.SetActive(false);

        ShowVideoButton();

    }

    /// <summary>
    /// Debounces the record button: the first tap locks it and starts screen-record setup. Later
    /// taps while locked do nothing except schedule another unlock. The lock is released either by
    /// the SDK callback or by the delayed reset below, whichever comes first.
    /// </summary>
    void EnableVideo(GameObject obj)
    {

        Debug.LogError("EnableVideo 1.0 enableVideoLock:" + enableVideoLock);
        if (!enableVideoLock)
        {
            Debug.LogError("EnableVideo 2.0");
            enableVideoLock = true;

            RedDotImage.gameObject.SetActive(false);
            VideoImage.gameObject.SetActive(true);





            // Removing before adding keeps exactly one subscription even if an earlier request
            // never received its callback.
            SkyNetSDKController.EnableScreenRecordState -= EnableScreenRecordState;
            SkyNetSDKController.EnableScreenRecordState += EnableScreenRecordState;

            ScreenRecordManager.Instance.IniteScreenRecord();
        }


        // The delayed reset runs on every tap, so a lost SDK callback cannot leave the button
        // locked for more than 2 seconds.
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            enableVideoLock = false;
        }, 2f);




    }

    /// <summary>
    /// One-shot SDK result for a record request; it unsubscribes itself so the next tap
    /// re-subscribes fresh. true marks recording as started and shows the red dot; false restores
    /// the plain video icon.
    /// </summary>
    void EnableScreenRecordState(bool state)
    {

        Debug.LogError("EnableVideo 1.0 EnableScreenRecordState:" + state);

        enableVideoLock = false;

        SkyNetSDKController.EnableScreenRecordState -= EnableScreenRecordState;
        if (state)
        {
            Debug.LogError("EnableVideo 2.0 EnableScreenRecordState:" + state);

            ScreenRecordManager.Instance.CurrentState =  RecordState.startRecord;

            RedDotImage.gameObject.SetActive(true);
            VideoImage.gameObject.SetActive(false);


        }
        else
        {
            Debug.LogError("EnableVideo 3.0 EnableScreenRecordState:" + state);

            RedDotImage.gameObject.SetActive(false);
            VideoImage.gameObject.SetActive(true);

        }

    }

    /// <summary>
    /// Only touches the button while no recording is in progress, so an active recording keeps its
    /// red-dot state.
    /// </summary>
    void ShowVideoButton()
    {


        if(ScreenRecordManager.Instance.CurrentState == RecordState.stop)
        {
            enableVideo.gameObject.SetActive(ScreenRecordManager.Instance.ShowScreenRecordButton);

            RedDotImage.gameObject.SetActive(false);
            VideoImage.gameObject.SetActive(true);
        }
 
    }

    /// <summary>
    /// The PlayStart result feeds both flags: true locks the upgrade button until UpdateUI clears
    /// it, and tells CloseAndNoOpenPreWind to keep the recording.
    /// </summary>
    void PlayStart(GameObject obj)
    {
        lockScene = IsPlay = UIManager.Instance.PlayStart(FreeEnergysCallBack, "play",this.GetComponentInChildren<ButtonTextWithObject>());
    }

    /// <summary>
    /// Fills the title template with the current node number, e.g. node 12 turns "%tag_target%"
    /// into "12".
    /// </summary>
    public override string GetNavigationbarTitle()
    {
        string titleTemplate = base.GetNavigationbarTitle();
        titleTemplate = titleTemplate.Replace("%tag_target%", Profile.Instance.CurrentNode.ToString());
        return titleTemplate;
    }

    /// <summary>
    /// Called back from PlayStart; a true result opens the free-energy reward flow with an amount
    /// of 40.
    /// </summary>
    void FreeEnergysCallBack(bool isOk)
    {
        if (isOk)
        {
            Profile.Instance.OpenFreeEnergysRewardUI(this, UIScreens.GameStarUI, BoosterType.Energy, 40);
        }
    }

    /// <summary>
    /// Ignored while a play start is pending (lockScene), so the heroes screen cannot open over a
    /// starting game.
    /// </summary>
    void PlayUpgrade(GameObject obj)
    {
        if (!lockScene)
        {
            HeroesUI heroesUI = (HeroesUI)UIManager.Get(UIScreens.HeroesUI);
            heroesUI.isStore = false;
            heroesUI.Open(true);
        }
    }

    public override void UpdateUI()
    {
        // Feature switch 3 gates both the record button and the upgrade button.
        enableVideo.SetActive(Profile.Instance.FunctionSwitchByNode(3));

        buttonUpgrade.SetActive(Profile.Instance.FunctionSwitchByNode(3));

        lockScene = false;
        // continueGame is set only through the ContinueGame setter; when set, this refresh also
        // switches to mark mode and brings the map back.
        if (continueGame)
        {
            GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
            AfterShowMap();
            GUIMapLevelsControllerNew.Instance.ShowMap();

            // The unlock popup is hidden here, and map updates run only if a paid unlock or a
            // game-over login happened; both flags are cleared so the refresh runs once.
            UnlockAreaPopup popup = (UnlockAreaPopup)UIManager.Get(UIScreens.UnlockAreaPopup);
            popup.gameObject.SetActive(false);
            if (popup.isPayUnlock || FacebookManager.FacebookInGameOverLogin )
            {
                popup.isPayUnlock = false;
                FacebookManager.FacebookInGameOverLogin = false;
                GUIMapLevelsControllerNew.Instance.UpdateMap();
                GUIMapLevelsControllerNew.Instance.ShowBuddyOut();
            }
        }
        textGunName.text = LocalisationManager.Instance.GetTextByKey(GunViewController.Instance.CurrentWeapon.GunName);
    }

    void AfterShowMap()
    {
        // Started by name, so the coroutine is looked up by the string "WaitWhileMapLoad".
        StartCoroutine("WaitWhileMapLoad");
    }

    IEnumerator WaitWhileMapLoad()
    {
        yield return null; //Wait while all repositioning and recalculating if positions were made.

        // Polls once per frame until no texture collection is still waiting, so the king avatars
        // and gates below see loaded map textures.
        while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0){ yield return null; }

        MissionManager.Instance.UpdateMissionsProgress();
        GUIMapLevelsControllerNew.Instance.UpdateZoneKingsAvatars();
        GUIMapLevelsControllerNew.Instance.RecheckGates();
        MissionManager.Instance.RecheckTotalAreasKing();
        GameStateMachine.Instance.OpenMap();

        ParseStatistics.SaveAsync();
        GameCenterManager.Instance.CheckGameCenterUserState();
        
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        // Restores the full-screen camera viewport that Open narrowed to 92% height.
        ThirdPersonCameraControl.Instance.GetCamera().rect = new Rect(0.0f,0.0f,1f,1f);
        UIManager.Instance.OnScrollToLastSelectedWeapon();
        // If play was not started from this screen, the pending screen recording is discarded;
        // IsPlay is then reset for the next opening.
        if (!IsPlay)
        {
            ScreenRecordManager.Instance.DiscardScreenRecording();
        }
        IsPlay = false;
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        // Clears any record-button lock left over from a previous visit.
        enableVideoLock = false;
        ThirdPersonCameraControl.Instance.GetCamera().rect = new Rect(0.0f, 0.0f, 1f, 0.92f);
        GUIMapLevelsControllerNew.Instance.TeleportBuddyToLobby();
        GameLayerController.Instance.Reset();
        StartCoroutine(OpenBuyPushIEnumerator());
        GUIMapLevelsControllerNew.Instance.ShowDecor(false);
        BuddyHomeAnimationController.Instance.UpdateAnimationForWeapon(GunViewController.Instance.CurrentWeapon);
        // All friend slots are hidden first; FriendsCallBack then assigns players to as many slots
        // as it has data for.
        for (int i = 0, n = playerData.Length; i < n; ++i)
        {
            playerData[i].gameObject.SetActive(false);
        }
        FriendsCallBack(NewFriendManager.Instance.GetGameStarFriends(Profile.Instance.CurrentNode, 4));
        // With no friends on this node, recommended players are requested and delivered through
        // the same FriendsCallBack.
        if (!NewFriendManager.Instance.HasNodefriends(Profile.Instance.CurrentNode))
        {
            LLParseFriendManager.Instance.GetRecommendNodeFriend(Profile.Instance.CurrentNode, FriendsCallBack);
        }

        enableVideo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills slots in order up to the smaller of the two counts; e.g. 6 players and 4 slots fill
    /// slots 0 to 3, and 2 players fill only slots 0 and 1.
    /// </summary>
    public void FriendsCallBack(List<PlayerInfo> players)
    {
        for (int i = 0, j = 0, max = players.Count, n = playerData.Length; i < max && j < n; ++i, ++j)
        {
            playerData[i].Player = players[i];
        }
    }

    /// <summary>
    /// Waits 0.3 seconds after opening before showing the buy push.
    /// </summary>
    IEnumerator OpenBuyPushIEnumerator()
    {
        yield return new WaitForSeconds(0.3f);
        BuyPushManager.Instance.OpenBuyPush();
    }

    public bool ContinueGame
    {
        set { continueGame = value; }
    }

    #endregion
}
