/*
 * Drives the buttons of the game-over screen: it assigns button roles, decides which slots of
 * functionButtons are shown after a run, and routes taps to replay, return-to-map or next-level
 * flows. StartInitOffer hides every slot and then calls UpdateOfferButton, which builds the layout
 * only once per hasInitButton cycle (ClearOfferList resets it). Outside endless mode the layout
 * comes from GetTheFirstOffer, which may place a try-outfit offer in slot 3 or 6. starNum, set
 * through the StarNum setter, picks the centre text and which slot indices are used. Purchase,
 * video, Facebook and friend-popup events subscribed in OnEnable feed back into SetOfferButton and
 * UpdateOfferButton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewOfferButton : MonoBehaviour
{

    /// <summary>
    /// Index into the outfit offer list, drawn in GetTheFirstOffer from 0 to 5, so that list must
    /// hold at least six outfits.
    /// </summary>
    private int RandomOffer;
    /// <summary>
    /// 0 or 1; only 0 lets GetTheFirstOffer turn the chosen outfit into a try offer.
    /// </summary>
    private int RandomTry;
    private GridLayoutGroup LayoutGroup;
    /// <summary>
    /// Gun to fall back to if an outfit purchase fails; ChooseOffer captures it only while the
    /// current gun is bought.
    /// </summary>
    GunID BuddyGunId;
    [SerializeField] BaseUI overUI; 
    /// <summary>
    /// Indexed 0 to 8 throughout, so at least nine entries are needed: 0 next, 1 home, 2 share, 3
    /// and 6 outfit offer slots, 4 video, 5 and 7 purchased-result slots, 8 replay. Slots 3 and 5
    /// are used when starNum is anything but 1 or 2; slots 6 and 7 are used when it is 1 or 2.
    /// </summary>
    [SerializeField] List<GameOverButton> functionButtons;
    [SerializeField] Text textCenter;
    [SerializeField] Image imageReplay;
    [SerializeField] Image imageHome;
    /// <summary>
    /// Set by the first UpdateOfferButton call and cleared only by ClearOfferList; while it is
    /// true, UpdateOfferButton leaves the slot layout alone.
    /// </summary>
    bool hasInitButton = false;
    int aniIndex = -1;

    private void Awake()
    {
        // Clears any remembered offered gun each time this component wakes, so the first branch of
        // GetTheFirstOffer only fires for a value written after this point.
        CustomPlayerPrefs.SetInt("OfferedGunId", 0, true);
    }

    void Start()
    {
        // Roles are fixed by index here; slot 5 is given NONE, and slots 6 to 8 keep whatever type
        // they already had.
        functionButtons[0].buttoType = GameOverButtoType.EVENT_OK;
        functionButtons[1].buttoType = GameOverButtoType.EVENT_REPLAY;
        functionButtons[2].buttoType = GameOverButtoType.EVENT_SHARE;
        functionButtons[3].buttoType = GameOverButtoType.EVENT_HERO;
        functionButtons[4].buttoType = GameOverButtoType.EVENT_VIDEO;
        functionButtons[5].buttoType = GameOverButtoType.NONE;
        // The weapon offer slots choose their offer when tapped.
        UIEventListener.Get(functionButtons[3].gameObject).onClick += ChooseOffer;
        UIEventListener.Get(functionButtons[6].gameObject).onClick += ChooseOffer;
   
    }

    private void Replay(GameOverButton obj)
    {
        // Proceeds when another screen is current or the game-over screen is shown; a tap while
        // the game-over screen is current but hidden does nothing.
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI || UIManager.Instance.CurrentScreen.IsShow)
        {
            // Without enough energy for one play, only a log entry and the energy alert popup
            // result, and nothing is deducted.
            if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
            {
                if(UIManager.Instance.CurrentScreen != null)
                {
                    DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID,DlogManager.ENERGY_NO_SUFFICIENT_PLAY));
                }

                UIManager.Instance.ShowEnergyAlertPopup();
            }
            else
            {
                if (UIManager.Instance.CurrentScreen != null)
                {
                    DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY));
                }
				
				DlogManager.DlogGameEvent(string.Format("{0}.{1}",DlogManager.USE_CHARACTER_NAME, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID));
                DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));

                // Stays 0 unless the button plays its cost animation, in which case the restart
                // waits for the length that PlayAnimation returns.
                float waitTime = 0f;
                SingletonMonoBehaviour<DRAROLIXScreenShotManager>.Instance.StartGame();
                SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);
                ButtonTextWithObject tmp = obj.GetComponentInChildren<ButtonTextWithObject>();
                // The cost label is animated only for a positive cost; for example, a cost of 5
                // shows "-5".
                if (tmp != null  && SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay>0)
                {
                    waitTime = tmp.PlayAnimation("-" + SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);
                }
                ScreenRecordManager.Instance.DiscardScreenRecording();
                // Everything in this block runs after waitTime seconds. The actor and camera are
                // reset, the pre-game screen opens (index 2 in endless mode, 1 otherwise), and
                // ReplayCoroutine finishes the restart.
                SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
                {
                    SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();
                    SingletonMonoBehaviour<Actor>.Instance.ResetToStart(true);
                    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraBoundsController.CurrentBottomOffset = 0f;
                    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.PlayIntroIdleAnimation();
                    if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)//#ENDLESS
                    {
                        UIManager.Get(UIManager.Instance.PreGameUIScreens(2)).Open(true);
                    }
                    else
                    {
                        UIManager.Get(UIManager.Instance.PreGameUIScreens(1)).Open(true);
                    }
                    AsyncOperationExtension.StartCoroutine(ReplayCoroutine());
                }, waitTime);
            }
        }
    }

    void FreeEnergysCallBack(bool isOk)
    {
        if (isOk)
        {
            // Opens the energy reward screen with an amount of 40, but only when the callback
            // reports success.
            SingletonMonoBehaviour<Profile>.Instance.OpenFreeEnergysRewardUI(overUI, UIScreens.GameOverUI, BoosterType.Energy, 40);
        }
    }

    /// <summary>
    /// Fires the actor's reset trigger, then hands control to the state machine's Replay after 0.3
    /// seconds.
    /// </summary>
    IEnumerator ReplayCoroutine()
    {
        SingletonMonoBehaviour<Actor>.Instance.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.ResetHash);
        yield return new WaitForSeconds(0.3f);
        SingletonMonoBehaviour<GameStateMachine>.Instance.Replay();
    }
    /// <summary>
    /// Equips BuddyGun when the current gun is missing or not bought. It finishes the first-launch
    /// flow if it was at MissionComplete, then clears the active challenge, resets the actor and
    /// opens MapUI.
    /// </summary>
    private void RetureStartGame(GameOverButton obj)
    {
        ScreenRecordManager.Instance.DiscardScreenRecording();
        if (SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID) == null
            || !SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID).IsBought)
        {
            SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(GunID.BuddyGun);
            SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = GunID.BuddyGun;
        }

        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.PlayIntroIdleAnimation();

        if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
        {
            SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
            UIManager.Instance.excessiveManager.PlayReverse();
            SingletonMonoBehaviour<GameStateMachine>.Instance.Menu();
        }

        SingletonMonoBehaviour<ChallengeManager>.Instance.SetActiveChallenge(null);
        SingletonMonoBehaviour<Actor>.Instance.ResetToStart(true);
        UIManager.Get(UIScreens.MapUI).Open(true);
    }

    #region 初始化按钮

    /// <summary>
    /// Reads starNum for the centre text and, through UpdateOfferButton, for the layout, so StarNum
    /// should be assigned first. Endless mode shows the loss text; otherwise a positive starNum
    /// shows next and zero shows replay.
    /// </summary>
    public void StartInitOffer()
    {
        #region 初始化按钮状态
        foreach (var item in functionButtons)
        {
            item.gameObject.SetActive(false);
        }
        functionButtons[1].gameObject.SetActive(true);
        textCenter.text = LocalisationManager.Instance.GetTextByKey(GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless ? "gui.result.lost" : starNum > 0 ? "gui.result.next" : "gui.result.replay");
        UpdateOfferButton();
        if (functionButtons[4].CurrentOffer != null)
        {
            functionButtons[4].CurrentOffer.CurrentState = OfferState.Proposal;
        }
        #endregion
    }
    #endregion

    #region 事件绑定
    /// <summary>
    /// Each subscription here is removed in OnDisable, so repeated enable and disable cycles do not
    /// stack handlers. Slot 8, the replay button, is shown on every enable.
    /// </summary>
    void OnEnable()
    {
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;
        OfferManager.OnCurrentOfferChangeStateEvent += Handler_OfferManager_OnCurrentOfferChangeStateEvent;
        Offer.OnVideoAdFinishAchion += FinishVideo;
        BuyRolePopup.BuyRoleSuccess += BuyRoleSuccess;
        FriendUI.OkFriend += CloseFriendPopup;
        FriendUI.ShowFriend += ShowFriendPopup;
        BuyRolePopup.BuyFailRole += BuyRoleFail;

        functionButtons[1].eventCallBack += RetureGameHome;
        functionButtons[8].eventCallBack += Replay;
        functionButtons[0].eventCallBack += RetureGameNext;
        functionButtons[8].gameObject.SetActive(true);
    }

    private void RetureGameHome(GameOverButton obj)
    {
        SingletonMonoBehaviour<Profile>.Instance.JustStartGame = false;
        RetureStartGame(obj);
    }


    /// <summary>
    /// Zero stars or endless mode makes this button act as replay; otherwise it returns to the map
    /// with JustStartGame set to true.
    /// </summary>
    private void RetureGameNext(GameOverButton obj)
    {
        if (starNum == 0 || GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
        {
            Replay(obj);//#ENDLESS
        }
        else
        {
            SingletonMonoBehaviour<Profile>.Instance.JustStartGame = true;
            RetureStartGame(obj);
        }
    }

    void OnDisable()
    {
        OfferManager.OnCurrentOfferChangeStateEvent -= Handler_OfferManager_OnCurrentOfferChangeStateEvent;
        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;
        BuyRolePopup.BuyRoleSuccess -= BuyRoleSuccess;
        Offer.OnVideoAdFinishAchion -= FinishVideo;
        FriendUI.OkFriend -= CloseFriendPopup;
        FriendUI.ShowFriend -= ShowFriendPopup;
        BuyRolePopup.BuyFailRole -= BuyRoleFail;
         // Slots 5 and 8 are hidden so the next showing starts without a purchased-result or
         // replay slot left over.
         functionButtons[5].gameObject.SetActive(false);
        CancelInvoke("CheckButtonFlashing");
        functionButtons[1].eventCallBack -= RetureGameHome;
        functionButtons[8].eventCallBack -= Replay;
        functionButtons[8].gameObject.SetActive(false);
        functionButtons[0].eventCallBack -= RetureGameNext;

    }

    /// <summary>
    /// Any offer state change re-runs the refresh; after the first layout, that only re-shows slot
    /// 1 and plays excessiveBlack forward.
    /// </summary>
    void Handler_OfferManager_OnCurrentOfferChangeStateEvent(Offer offer)
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    /// <summary>
    /// Reverts to BuddyGunId when the gun left equipped is not bought, then calls Reset on the
    /// outfit offer in slot 3 before refreshing.
    /// </summary>
    void BuyRoleFail()
    {
        if (!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID).IsBought)
        {
            SingletonMonoBehaviour<GunViewController>.Instance.ChooseGunID(BuddyGunId);
        }

        if (functionButtons[3].CurrentOffer != null)
        {
            functionButtons[3].CurrentOffer.Reset();
        }
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    /// <summary>
    /// Swaps the offer slot for its purchased-result slot through SetOfferButton, then marks the
    /// slot-3 offer as bought.
    /// </summary>
    void BuyRoleSuccess()
    {
        SetOfferButton(true);
        OfferButtonFreeze(true);
        if (functionButtons[3].CurrentOffer != null)
        {
            functionButtons[3].CurrentOffer.CurrentState = OfferState.Buy;
        }
        UpdateOfferButton();
    }


    void FacebookFailLogin()
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    void FacebookSuccessLogin()
    {
        FacebookManager.FacebookInGameOverLogin = true;
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    void ShowFriendPopup()
    {
        UIManager.Instance.excessiveBlack.PlayForward();
        OfferButtonFreeze(true);
    }
    void CloseFriendPopup()
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }
    void FacebookLoginNetwork()
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }
    #endregion

    #region 一般
    public void ClearOfferList()
    {
        hasInitButton = false;
    }
    /// <summary>
    /// The first call of a cycle builds the layout. Outside endless mode this goes through
    /// GetTheFirstOffer; in endless mode it shows next, home, and either video (when an offer video
    /// is ready) or share. Later calls only re-show slot 1 and play excessiveBlack forward.
    /// </summary>
    public bool UpdateOfferButton()
    {
        functionButtons[1].gameObject.SetActive(true);
        bool needNotify = false;
        if (!hasInitButton)
        {
            hasInitButton = true;
            if (GameModeManager.Instance.gameMode != GameModeManager.GameMode.endless)
            {
                GetTheFirstOffer();
            }
            else
            {
                functionButtons[0].gameObject.SetActive(true);
                functionButtons[1].gameObject.SetActive(true);
                if (SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.Offer))
                {
                    functionButtons[4].gameObject.SetActive(true);
                }
                else
                {
                    functionButtons[2].gameObject.SetActive(true);
                }
            }
        }
        UIManager.Instance.excessiveBlack.PlayForward();
        return needNotify;
    }
    /// <summary>
    /// Set only through the StarNum setter; a value of 1 or 2 moves the layout to slots 6 and 7 and
    /// puts replay beside next.
    /// </summary>
    int starNum; 
    // 是否是可以显示Try的状态
    bool isCanShowTry;
    // 是否可以显示Try的状态
    public bool IsCanShowTry
    {
        // Recomputed on each read from the current node's completed stars: 0 to 2 stars allow a
        // try offer, and 3 or more do not.
        get
        {
            if (SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(SingletonMonoBehaviour<Profile>.Instance.CurrentNode) <= 2)
            {
                isCanShowTry = true;
            }
            else
            {
                isCanShowTry = false;
            }

            return isCanShowTry;
        }
    }

    int randCount;
    Gun BuyGun;

    // 获取第一步的Offer按钮
    public int GetTheFirstOffer()
    {
        // Random.Range with int bounds excludes the maximum, so this yields 0 to 5 and RandomTry
        // yields 0 or 1.
        RandomOffer = UnityEngine.Random.Range(0, 6);
        RandomTry = UnityEngine.Random.Range(0, 2);

        int isTry = 0;
        int offeredGunId = CustomPlayerPrefs.GetInt("OfferedGunId");

        Offer CurOffer = null;
        // If a stored offered gun is still not bought outright, it is passed to
        // ApplayOfferedWeapon with false and its stored id is cleared; no new offer is created
        // this round.
        if (offeredGunId != 0
            && !IsBuy((GunID)offeredGunId))
        {
            BuyGun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID((GunID)offeredGunId);
            SingletonMonoBehaviour<GunViewController>.Instance.ApplayOfferedWeapon(false, BuyGun.GunId);
            CustomPlayerPrefs.SetInt("OfferedGunId", 0, true);
        }
        else if (IsCanShowTry && SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState != FirstLaunchStates.MissionComplete)
        {
            if (functionButtons[3].CurrentOffer != null)
            {
                functionButtons[3].CurrentOffer.CurrentState = OfferState.Proposal;
            }

            //获取Outfit,取出Offer
            CurOffer = SingletonMonoBehaviour<OfferManager>.Instance.GetOutfitList()[RandomOffer];

            // TRY
            if (RandomTry == 0 && !IsBuy(((OfferOutfit)CurOffer).OfferedGunId))
            {
                // A try is offered only when RandomTry is 0 and the outfit's gun is not bought
                // outright. For example, RandomOffer 2 and RandomTry 0 with an unowned gun give
                // isTry 1 for the third outfit.
                DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, UIScreens.GameOverUI.ToString(), CurOffer.OfferType.ToString());

                isTry = 1;
            }

        }

        // Without a try offer, next is shown plus one of: replay (starNum 1 or 2), video (offer
        // video ready) or share.
        if (isTry == 0)//#ENDLESS
        {
            functionButtons[0].gameObject.SetActive(true);
            if (starNum == 1 || starNum == 2)
            {
                functionButtons[8].gameObject.SetActive(true);
            }
            else if (SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.Offer))
            {
                functionButtons[4].gameObject.SetActive(true);
            }
            else
            {
                functionButtons[2].gameObject.SetActive(true);
            }
        }
        else
        {
            // With a try offer, the outfit goes in slot 3, or in slot 6 when starNum is 1 or 2, in
            // which case next is shown too; otherwise video or share is added. For example,
            // starNum 2 shows slots 0 and 6 here.
            int temIndex = 3;
            if (starNum == 1 || starNum == 2)//#ENDLESS
            {
                temIndex = 6;
                functionButtons[0].gameObject.SetActive(true);
            }
            else if (SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.Offer))
            {
                functionButtons[4].gameObject.SetActive(true);
            }
            else
            {
                functionButtons[2].gameObject.SetActive(true);
            }
            functionButtons[temIndex].gameObject.SetActive(true);
            // 生成Offer按钮
            switch (isTry)
            {
                case 1:
                    // The slot is given the chosen outfit offer and the localised try label.
                    functionButtons[temIndex].InitButton(GameOverButtoType.EVENT_HERO, CurOffer, LocalisationManager.Instance.GetTextByKey("offer.text.proposal.outfit.try"), false);
                    break;
                default:
                    functionButtons[temIndex].InitButton(GameOverButtoType.EVENT_HERO, CurOffer, LocalisationManager.Instance.GetTextByKey("offer.text.proposal.outfit.buy").Replace("%hero_name%", string.Empty), true);
                    break;
            }
        }

        return isTry;
    }

    /// <summary>
    /// Owned outright means bought and not merely held in offer mode; a gun held only through an
    /// offer counts as not bought.
    /// </summary>
    public bool IsBuy(GunID gunId)
    {
        Gun itemGeun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(gunId);
        return itemGeun.IsBought && !itemGeun.IsOfferMode;
    }

    #region 视频事件
    /// <summary>
    /// Runs on every video end. A finished video marks the advertisement offer in slot 4 as won and
    /// opens a 1-gem reward; finished or not, the buttons are then refreshed.
    /// </summary>
    void FinishVideo(bool _IsFinish)
    {
        if (_IsFinish)
        {
            if (functionButtons[4].CurrentOffer != null && functionButtons[4].CurrentOffer.OfferType == OfferType.Advertisement)
            {
                functionButtons[4].CurrentOffer.CurrentState = OfferState.Win;
            }
            UIManager.Instance.OpenReward(1, InGameCurrencyType.Gems,false);
        }
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }
    #endregion

    // Offer按钮点击事件
    void ChooseOffer(GameObject obj)
    {
        // OfferItem disables its Button for timer, received and already-bought states, so taps on
        // those are ignored here.
        if (!obj.GetComponent<Button>().enabled) return;
        // The current gun is remembered only if bought, so BuyRoleFail can return to it after a
        // failed outfit purchase.
        if (SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID).IsBought)
        {
            BuddyGunId = SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID;
        }
        OfferButtonFreeze(false);
        Offer offer = obj.GetComponent<OfferItem>().CurrentOffer;
        // Outfit buy and outfit try offers keep the dimming; all other offer types reverse it
        // before the offer acts.
        if (offer.OfferType != OfferType.OutfitSupperBuy && offer.OfferType != OfferType.OutfitTest)
        {
            UIManager.Instance.excessiveBlack.PlayReverse();
        }
        offer.ChooseOffer();
    }

    // Dmanager回调刷新
    public void SetOfferButton(bool purchased)
    {
        // Uses the same slot pairs as GetTheFirstOffer: offer slot 3 becomes result slot 5, or
        // slot 6 becomes slot 7 when starNum is 1 or 2.
        if (purchased)
        {
            int tempIndex = 5;
            int tempIndex1 = 3;
            if (starNum == 1 || starNum == 2)//#ENDLESS
            {
                tempIndex = 7;
                tempIndex1 = 6;
            }
            functionButtons[tempIndex].gameObject.SetActive(true);
            functionButtons[tempIndex1].gameObject.SetActive(false);
            // BuyGun is set only when GetTheFirstOffer found a stored offered gun. In that case
            // the slot shows the gun's localised name, and if that gun is the current weapon it is
            // untaken and taken out of offer mode.
            if (BuyGun != null)
            {
                functionButtons[tempIndex].SetText(LocalisationManager.Instance.GetTextByKey(BuyGun.GunName));

                ShootingGun tem = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
                if (tem != null && tem.GunId == BuyGun.GunId)
                {
                    tem.UnTake();
                    tem.IsOfferMode = false;
                }
            }
        }
        else
        {
            OfferButtonFreeze(true);
            UpdateOfferButton();
        }
    }



    void OfferButtonFreeze(bool isFreeze = false)
    {
    }

    /// <summary>
    /// Write-only; the assigned value is ignored and starNum is derived from the profile.
    /// First-launch MissionComplete gives STARS_PER_NODE, and an earlier node while LockNewNode is
    /// false gives 1. Otherwise the node's stored stars are used and LockNewNode is cleared, so
    /// setting this changes profile state.
    /// </summary>
    public int StarNum
    {
        set
        {
            if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
            {
                starNum = MissionManager.STARS_PER_NODE;
            }
            else if (SingletonMonoBehaviour<Profile>.Instance.CurrentNode<SingletonMonoBehaviour<Profile>.Instance.AvailableNode && !SingletonMonoBehaviour<Profile>.Instance.LockNewNode)
            {
                starNum = 1;//游戏成功但结果不是下一关
            }
            else
            {
                starNum = SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(SingletonMonoBehaviour<Profile>.Instance.CurrentNode);
                SingletonMonoBehaviour<Profile>.Instance.LockNewNode = false;
            }
        }
    }
    #endregion
}
