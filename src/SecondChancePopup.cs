/*
 * Runs the revive offer shown when a run ends. A countdown bar drains over ClosingTime seconds,
 * and unless the player revives first, the popup closes and opens the game-over screen. A free
 * revive or a completed video calls Confirmed, which stops the countdown and calls
 * ResurrectionManager.Resurrect; a paid revive goes through the shop's SaveMeShopItem. A weighted
 * random bonus may be offered once the player has cancelled enough times; its weights and counters
 * live in CustomPlayerPrefs, so they persist between sessions. Tunables come from
 * SwrveCustomResourceManager with the serialized fields as fallbacks, and the timer pauses while a
 * mini-bank or video is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecondChancePopup : BaseUI
{
    private const string SAVE_BUTTON_TEXT = "save.me.button.text";

    private const string DEFAULT_SAVE_BUTTON_TEXT = "gui.popup.secondchance.button";

    private const string REVIVE_CANCELED_COUNT_KEY = "ReviveCanceled";

    private const string REVIVE_CANCELED_WITH_ALL_BONUSES = "ReviveCanceledWithAllBonuses";

    private const string CLOSE_WITHOUT_BONUS_KEY = "bonus.closewithoutbonus";

    private const string AVAILABLE_BONUSES_KEY = "bonus.available.types";

    private const string TIME_TO_SHOW_BONUS = "bonus.time.to.show";

    private const string MAX_CLOSE_TIMES_WITHOUT_BONUS = "bonus.max.close.times";

    private const string SAVE_ME_CLOSING_TIME = "save.me.closing.time";

    /// <summary>
    /// Prefix for per-bonus weight keys. The enum name is appended, and a missing key reads as
    /// weight 1.
    /// </summary>
    private const string BONUS_WEIGHT = "bonus.weight.";

    /// <summary>
    /// Name of the countdown coroutine. It is started and stopped by this string, so both calls
    /// must use the same name.
    /// </summary>
    private const string COROUTINE_TIMER = "CloseSecondChance";

    private const string FREE_RESURRECTION_MESSAGE_KEY = "gui.popup.secondchance.reviveforfree";

    private const float HSE_EVENT_END_OFFSET = 1.0f;

    /// <summary>
    /// Step by which bonus weights rise or fall after a confirm, and also the lowest weight
    /// allowed.
    /// </summary>
    private const int INC_DEC_WEIGHT_COOF = 1;

    [SerializeField]
    private int closeTimesWithoutBonus = 4;

    [SerializeField]
    private GameObject reviveButton;

    [SerializeField]
    private GameObject reviveButtonVideo;

    [SerializeField]
    private GameObject skipTimeButton;

    [SerializeField]
    private UnityEngine.UI.Text reviveButtonText;

    [SerializeField]
    private UnityEngine.UI.Image closingProgressBar;

    [SerializeField]
    private float closingTime;

    [SerializeField]
    private PriceWithIcon price;

    [SerializeField]
    private float skipSeconds;

    [SerializeField]
    private AnimationCurve countdownCurve;

    [SerializeField]
    private List<SaveMeBonusBase> saveMeBonuses;

    [SerializeField]
    private List<SaveMeBonusType> availableBonusTypes;

    [SerializeField]
    private int maxCloseTimes;

    [SerializeField]
    private UITweenScale bonusTween;

    [SerializeField]
    private EffectControl bonusEffect;

    [SerializeField]
    private float timeToShowBonus;

    /// <summary>
    /// Bonus chosen for the current popup, or null when none is offered. Confirm and Cancel act on
    /// it.
    /// </summary>
    private SaveMeBonusBase currentBonus;

    private List<string> listOFBonuses = new List<string>();

    private List<SaveMeBonusType> receivedBonuses = new List<SaveMeBonusType>();

    /// <summary>
    /// Bonus types offered and then declined. GetBonusByWeight skips them until every type has been
    /// declined, then clears the list.
    /// </summary>
    private List<SaveMeBonusType> hiddenBonuses = new List<SaveMeBonusType>();

    private BoxCollider skipButtonCollider;

    private ReviveEventCondition reviveCondition;

    private float currentClosingTime;

    /// <summary>
    /// Freezes the countdown while a mini-bank or rewarded video is open.
    /// </summary>
    private bool isPaused;

    /// <summary>
    /// Set by CheckBonusDisplay and cleared once the bonus tween has played, so the reveal happens
    /// at most once per popup.
    /// </summary>
    private bool canShowBonus;
    private bool checkVideoResurrect;    //视频复活

    private float viewTome;


    #region Properties

    /// <summary>
    /// Persisted count of popups closed without reviving while a paid revive was required. It is
    /// reset to zero in Start, after a collected bonus, and after all bonuses have been declined.
    /// </summary>
    private int CurrentClosedDialogsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt(REVIVE_CANCELED_COUNT_KEY, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(REVIVE_CANCELED_COUNT_KEY, value, true);
        }
    }

    private int CloseTimesWithoutBonus
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, CLOSE_WITHOUT_BONUS_KEY, closeTimesWithoutBonus);
        }
    }

    private float ClosingTime
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, SAVE_ME_CLOSING_TIME, closingTime);
        }
    }

    /// <summary>
    /// Persisted number of extra closes required before a bonus shows again. It rises each time
    /// every bonus type has been declined.
    /// </summary>
    private int SkipTimesWithAllBonuses {
        get
        {
            return CustomPlayerPrefs.GetInt(REVIVE_CANCELED_WITH_ALL_BONUSES, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(REVIVE_CANCELED_WITH_ALL_BONUSES, value, true);
        }
    }

    private int MaxCloseTimesWithoutBonus
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, MAX_CLOSE_TIMES_WITHOUT_BONUS, maxCloseTimes);
        }
    }

    /// <summary>
    /// Builds the bonus pool. The serialized types, as names, serve as the default for the remote
    /// list. Each name is parsed back into SaveMeBonusType, and Coins is appended at the end. A
    /// name that is not an enum member makes Enum.Parse throw. If Coins is already listed it
    /// appears twice, and its weight counts twice in the draw. Callers get the same reused list
    /// instance.
    /// </summary>
    private List<SaveMeBonusType> ReceivedBonuses
    {
        get
        {
            this.listOFBonuses.Clear();
            foreach (SaveMeBonusType item in this.availableBonusTypes)
            {
                this.listOFBonuses.Add(item.ToString());
            }

            this.listOFBonuses = SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, AVAILABLE_BONUSES_KEY, this.listOFBonuses);

            this.receivedBonuses.Clear();
            foreach (string item in this.listOFBonuses)
            {
                this.receivedBonuses.Add(
                    (SaveMeBonusType)System.Enum.Parse(typeof(SaveMeBonusType), item));
            }

            this.receivedBonuses.Add(
                    (SaveMeBonusType)System.Enum.Parse(typeof(SaveMeBonusType), SaveMeBonusType.Coins.ToString()));

            return this.receivedBonuses;
        }
    }

    private float TimeToShowBonus
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, TIME_TO_SHOW_BONUS, timeToShowBonus);
        }
    }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Resets the persisted close counter each time Start runs, so bonus eligibility counts only
    /// closes since then.
    /// </summary>
    private void Start()
    {
        isPaused = false;

        UIEventListener.Get(reviveButton).onClick += ResurrectButtonClicked;
        if (null != reviveButtonVideo)
        {
            UIEventListener.Get(reviveButtonVideo).onClick += VideoResurrectButtonClicked;           //视频复活
		}       
        UIEventListener.Get(skipTimeButton).onClick += SkipTimeButtonClicked;

        this.skipButtonCollider = skipTimeButton.GetComponent<BoxCollider>();

        this.CurrentClosedDialogsCount = 0;
    }

    #endregion

    #region Methods

    /// <summary>
    /// If resurrection was already used in the first flow, or the current mission has earned all
    /// its stars on this node, the popup does not show. Instead it closes as a cancel, scheduled
    /// through the Scheduler with zero delay.
    /// </summary>
    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        SingletonMonoBehaviour<GUIGameScreenControlsManager>.Instance.HideCustomControls();

        bool isResurrectWasUsedInFirstFlow = SingletonMonoBehaviour<ResurrectionManager>.Instance.FirstFlowSaveMeDisable;

        bool isBreakOnLastNode = (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission != null
                        && (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars == MissionManager.STARS_PER_NODE));

        if (isResurrectWasUsedInFirstFlow || isBreakOnLastNode)
        {
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(
                this,
                () => { CloseButtonClicked(); },
                0.0f);

            return;
        }

        SingletonMonoBehaviour<MusicManager>.Instance.MuteSoundsByFatality();

        this.currentClosingTime = 0;

        this.bonusTween.ResetToBeginning();
        this.bonusEffect.Stop();

        // Must run before ShowAfterCurrentScreen, because that starts the countdown coroutine,
        // which reads canShowBonus.
        this.canShowBonus = this.CheckBonusDisplay();

        ShowAfterCurrentScreen();

        float voiceOverLength = 3.0f;
        // The voice line fires when currentClosingTime reaches ClosingTime - (1 + 3); with
        // ClosingTime 10 that is at 6 s. With a ClosingTime of 4 or less, it fires on the
        // immediate check below.
        this.reviveCondition = new ReviveEventCondition(ClosingTime, HSE_EVENT_END_OFFSET, voiceOverLength);

        PerformHSEventCheck(this.currentClosingTime);
    }

    /// <summary>
    /// Disabling the skip collider stops taps on the skip button once the popup is gone.
    /// ShowAfterCurrentScreen enables it again.
    /// </summary>
    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        SingletonMonoBehaviour<MusicManager>.Instance.UnMuteSoundsByFatality();

        if (null != this.skipButtonCollider)
        {
            this.skipButtonCollider.enabled = false;
        }
    }

    /// <summary>
    /// Stopping the timer first keeps it from also reaching CloseButtonClicked and opening game
    /// over after the revive. usedMinibank is passed through to ResurrectionManager.Resurrect, and
    /// any offered bonus is collected afterwards.
    /// </summary>
    public void Confirmed(bool usedMinibank)
    {
        StopCoroutine(COROUTINE_TIMER);
        if (usedMinibank)
        {
            CloseAndNoOpenPreWind(true);
            this.DiallogHiddenWithConfirmAfterMinibank();
        }
        else
        {
            CloseAndNoOpenPreWind(true);
            this.DiallogHiddenWithConfirm();
        }

        if (null != this.currentBonus)
        {
            this.ConfirmWithCurrentBonus();
        }
    }

    /// <summary>
    /// Collects the offered bonus and rebalances the weights. The collected type gains one, and
    /// every other type loses one but stays at least 1. Example: weights Ammo 3, Multiplier 1,
    /// Coins 2 with Ammo collected become 4, 1, 1.
    /// </summary>
    private void ConfirmWithCurrentBonus()
    {
        this.CurrentClosedDialogsCount = 0;

        this.currentBonus.CollectBonus();

        int currentCoefficient = 0;
        foreach (SaveMeBonusType bonusType in this.ReceivedBonuses)
        {
            if (bonusType == this.currentBonus.BonusType)
            {
                currentCoefficient = CustomPlayerPrefs.GetInt(BONUS_WEIGHT + bonusType, 1);
                currentCoefficient += INC_DEC_WEIGHT_COOF;

                CustomPlayerPrefs.SetInt(BONUS_WEIGHT + bonusType, currentCoefficient, true);
            }
            else
            {
                currentCoefficient = CustomPlayerPrefs.GetInt(BONUS_WEIGHT + bonusType, 1);
                currentCoefficient = (currentCoefficient > INC_DEC_WEIGHT_COOF) ? currentCoefficient - INC_DEC_WEIGHT_COOF : INC_DEC_WEIGHT_COOF;

                CustomPlayerPrefs.SetInt(BONUS_WEIGHT + bonusType, currentCoefficient, true);
            }
        }
    }

    /// <summary>
    /// Marks the offered bonus as declined. Once declines reach the pool size,
    /// SkipTimesWithAllBonuses grows by one, capped at MaxCloseTimesWithoutBonus -
    /// CloseTimesWithoutBonus (for example 10 - 4 = 6). The close counter then restarts, so the
    /// next bonus needs more closes.
    /// </summary>
    private void CancelWithCurrentBonus()
    {
        this.hiddenBonuses.Add(this.currentBonus.BonusType);

        if (this.hiddenBonuses.Count >= this.ReceivedBonuses.Count)
        {
            var timesBeforeShowBonuses = MaxCloseTimesWithoutBonus - CloseTimesWithoutBonus;
            this.SkipTimesWithAllBonuses = Mathf.Clamp(
                    SkipTimesWithAllBonuses + 1,
                    0,
                    timesBeforeShowBonuses);

            this.CurrentClosedDialogsCount = 0;
        }
    }

    /// <returns>Bonus show or not.</returns>
    private bool CheckBonusDisplay()
    {
        // A bonus is offered only when closes reach CloseTimesWithoutBonus +
        // SkipTimesWithAllBonuses and no free revive is available; for example, 4 + 1 needs five
        // closes. Coins uses the coins control, while Ammo and Multiplier configure the booster
        // control. Only the chosen control is shown, with fresh parameters.
        bool result = false;

        if ((this.CloseTimesWithoutBonus + this.SkipTimesWithAllBonuses <= this.CurrentClosedDialogsCount)
            && !SingletonMonoBehaviour<ResurrectionManager>.Instance.IsNonPaidResurrectionAvailable)
        {
            List<SaveMeBonusType> bonuses = this.ReceivedBonuses;

            if (saveMeBonuses.Count > 0
                && bonuses.Count > 0)
            {
                SaveMeBonusType bonusType = this.GetBonusByWeight(bonuses);

                if (bonusType == SaveMeBonusType.Coins)
                {
                    this.currentBonus = this.saveMeBonuses.Find(x => x.Type == SaveMeControlTypes.Coins);

                    this.currentBonus.BonusType = SaveMeBonusType.Coins;
                }
                else
                {
                    this.currentBonus = this.saveMeBonuses.Find(x => x.Type == SaveMeControlTypes.Booster);

                    if (bonusType == SaveMeBonusType.Ammo)
                    {
                        (this.currentBonus as SaveMeBonusBooster).SetBoosterByType(BoosterType.AmmoBonus);
                        this.currentBonus.BonusType = SaveMeBonusType.Ammo;
                    }
                    else if (bonusType == SaveMeBonusType.Multiplier)
                    {
                        (this.currentBonus as SaveMeBonusBooster).SetBoosterByType(BoosterType.BonusMultiplier);
                        this.currentBonus.BonusType = SaveMeBonusType.Multiplier;
                    }
                }

                foreach (SaveMeBonusBase controlBase in this.saveMeBonuses)
                {
                    if (null != this.currentBonus && controlBase == this.currentBonus)
                    {
                        this.currentBonus.SetBonusParams();
                        this.currentBonus.DisplayBonus(true);
                    }
                    else
                    {
                        controlBase.DisplayBonus(false);
                    }
                }

                result = true;
            }
        }
        else
        {
            // When no bonus qualifies, every bonus control is hidden and currentBonus is cleared,
            // so Confirm and Cancel skip bonus handling.
            foreach (var bonus in this.saveMeBonuses)
            {
                bonus.DisplayBonus(false);
            }
            this.currentBonus = null;
        }

        return result;
    }

    /// <summary>
    /// Weighted draw over the types not yet declined, each weighted by its stored value (default
    /// 1). The first type whose running total reaches the random target wins. Example: Ammo 2,
    /// Multiplier 1, Coins 1 sum to 4. A target of 2.5 passes Ammo at 2 and picks Multiplier at 3.
    /// </summary>
    private SaveMeBonusType GetBonusByWeight(List<SaveMeBonusType> bonuses)
    {
        // When every type has been declined, the declined list is cleared so the full pool is
        // drawn from again.
        if (bonuses.Count <= this.hiddenBonuses.Count)
        {
            this.hiddenBonuses.Clear();
        }

        float weightsSum = 0;
        foreach (SaveMeBonusType bonus in bonuses)
        {
            if (!this.hiddenBonuses.Contains(bonus))
            {
                weightsSum += CustomPlayerPrefs.GetInt(BONUS_WEIGHT + bonus, 1);
            }
        }

        float targetValue = UnityEngine.Random.Range(0, weightsSum);

        float currentValue = 0;
        foreach (SaveMeBonusType bonus in bonuses)
        {
            if (!this.hiddenBonuses.Contains(bonus))
            {
                currentValue += CustomPlayerPrefs.GetInt(BONUS_WEIGHT + bonus, 1);

                if (currentValue >= targetValue)
                {
                    return bonus;
                }
            }
        }

        return SaveMeBonusType.Coins;
    }

    private void ShowAfterCurrentScreen()
    {
        SoundsManager.Play("ShowPopUp");

        // The button text comes from remote config, falling back to the localised default.
        this.reviveButtonText.text = SwrveCustomResourceManager.GetValue<string>(
            SwrveCustomResourceManager.SAVE_ME_RES_KEY,
            SAVE_BUTTON_TEXT,
            LocalisationManager.Instance.GetTextByKey(DEFAULT_SAVE_BUTTON_TEXT));
        
        string priceString;
        // A free revive shows the localised free message without a currency icon; otherwise the
        // current cost is shown with its icon.
        if (SingletonMonoBehaviour<ResurrectionManager>.Instance.IsNonPaidResurrectionAvailable) {
			priceString = LocalisationManager.Instance.GetTextByKey (FREE_RESURRECTION_MESSAGE_KEY);
			price.IsIconHidden = true;
		} else {
			priceString = SingletonMonoBehaviour<ResurrectionManager>.Instance.CurrentUseCost.ToString ();
			price.IsIconHidden = false;
		}
		price.SetPrice (priceString, false);

        StartCoroutine(COROUTINE_TIMER);

        if (null != this.skipButtonCollider)
        {
            this.skipButtonCollider.enabled = true;
        }
    }

    /// <summary>
    /// Skipping works only after the first 2 seconds. It jumps the countdown forward by
    /// skipSeconds, shortening the wait before game over.
    /// </summary>
    private void SkipTimeButtonClicked(GameObject obj)
    {
        if (this.currentClosingTime > 2.0f)
        {
            this.currentClosingTime += skipSeconds;
        }
    }

    /// <summary>
    /// Drains a 320-unit-wide bar linearly: at 2.5 s of a 10 s ClosingTime, the width is (1 - 0.25)
    /// * 320 = 240. Time advances only while not paused, and the bonus is revealed once after
    /// TimeToShowBonus. When the time passes ClosingTime, the popup closes as a cancel.
    /// </summary>
    IEnumerator CloseSecondChance()
    {
        this.currentClosingTime = 0;

        Vector2 barSize = closingProgressBar.rectTransform.sizeDelta;

        barSize.x = 320;

        while (currentClosingTime <= ClosingTime)
        {
            Vector2 skewedSize = new Vector2((1.0f - currentClosingTime / ClosingTime) * barSize.x, barSize.y);
            closingProgressBar.rectTransform.sizeDelta = skewedSize;

            yield return null;
            if(isPaused == false)
            {
                this.currentClosingTime += Time.deltaTime;
                
                this.PerformHSEventCheck(this.currentClosingTime);
            }

            if (this.canShowBonus && this.currentClosingTime >= this.TimeToShowBonus)
            {
                this.bonusTween.Play(true);
                this.bonusEffect.Play();

                this.canShowBonus = false;
            }
        }

        this.CloseButtonClicked();
    }

    private void CloseButtonClicked()
    {
        CloseAndNoOpenPreWind(true);
        this.DiallogHiddenWithCancel();
    }

    /// <summary>
    /// Cancel path: pauses the game state, resets the gun view and opens the game-over screen.
    /// Closes are counted, and a shown bonus is marked declined, only when the revive is not free.
    /// </summary>
    private void DiallogHiddenWithCancel()
    {
        SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState = GameState.IsPaused;
        SingletonMonoBehaviour<GunViewController>.Instance.ResetState();

        if (!SingletonMonoBehaviour<ResurrectionManager>.Instance.IsNonPaidResurrectionAvailable)
        {
            ++this.CurrentClosedDialogsCount;

            if (this.currentBonus != null)
            {
                this.CancelWithCurrentBonus();
            }
        }

		GameOverUI GameOverUI = (GameOverUI)UIManager.Get (UIScreens.GameOverUI);
		GameOverUI.IsGameOver = true;

        GameOverUI.Open(true);
    } 

    /// <summary>
    /// Free revives confirm at once. Otherwise the save-me item is priced at the current tier. If
    /// TryBuy fails, the countdown pauses until a mini-bank popup closes. On success, the spend is
    /// logged through DlogManager in the currency used.
    /// </summary>
    private void ResurrectButtonClicked(GameObject obj)
    {
        if (SingletonMonoBehaviour<ResurrectionManager>.Instance.IsNonPaidResurrectionAvailable)
        {
            this.Confirmed(false);
            return;
        }
        SaveMeShopItem saveMeItem = SingletonMonoBehaviour<ShopManager>.Instance.SaveMeShopItem;

        saveMeItem.UpdatePriceTier(ResurrectionManager.Instance.CurrentUseCostPriceTier);
        if (!saveMeItem.TryBuy())
        {
            this.isPaused = true;
            MiniBankPopup.OnMiniBankClose += this.UnPauseProgress;
            MiniBankDoublePopup.OnMiniBankClose += this.UnPauseProgress;
        }
        else
        { 
            
            DlogManager.DlogButtonOnClick(string.Format("{0}.Price:{1}-CurrentNode:{2}", DlogManager.RESURRECT, saveMeItem.Price, SingletonMonoBehaviour<Profile>.Instance.CurrentNode));

			//埋点
			if (UIManager.Instance.CurrentScreen != null) {
				DlogManager.CurrentSceneName = UIManager.Instance.CurrentScreen.ID.ToString();
			}
			if (saveMeItem.InGameCurrencyType == InGameCurrencyType.Coins) {
				DlogManager.DlogMoneyFlow (DlogManager.MoneyType.Coins, saveMeItem.Price, SingletonMonoBehaviour<Profile> .Instance.Coins, 1,(int)DlogRoom.Resurrect, DlogManager.CurrentSceneName);
			} else {
				DlogManager.DlogMoneyFlow (DlogManager.MoneyType.Gems, saveMeItem.Price, SingletonMonoBehaviour<Profile> .Instance.Gems, 1, (int)DlogRoom.Resurrect, DlogManager.CurrentSceneName);
			}

        }
    }

    /// <summary>
    /// Acts only when a save-me video is available: it flags the request, pauses the countdown and
    /// listens for the ad result.
    /// </summary>
    private void VideoResurrectButtonClicked(GameObject obj)
    {
        if (SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.SaveMe))
        {
            checkVideoResurrect = true;
            isPaused = true;
            SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += this.OnVideoAdFinished;
            SingletonMonoBehaviour<FyberManager>.Instance.ShowVideoAd(VideoRequestFrom.SaveMe);
        }
    }

    /// <summary>
    /// Unsubscribing on disable keeps a hidden popup from reacting to a later ad.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= this.OnVideoAdFinished;
    }

    /// <summary>
    /// The handler removes itself on every call and acts only if this popup requested the video. A
    /// completed video records the video revive in the profile, then confirms with true only while
    /// the game screen is open and shown. An unfinished video just resumes the countdown.
    /// </summary>
    private void OnVideoAdFinished(bool selfVedio)
    {
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= this.OnVideoAdFinished;
        if(checkVideoResurrect)
        {
            checkVideoResurrect = false;
            isPaused = false;
            if (selfVedio)
            {
                SingletonMonoBehaviour<Profile>.Instance.HasVideoSaveMeInRun = true;
                SingletonMonoBehaviour<Profile>.Instance.VideoResurrectionNum--;
                BaseUI baseUI = UIManager.GetByOpen(UIScreens.GameUI);
                if (baseUI != null)
                {
                    if (baseUI.IsShow)
                    {
                        this.Confirmed(true);
                    }
                }
            }
            else
            {
                Debug.LogError("-------------------------------视频观看失败(没有看完)!");
            }
        }
    }

    private void DiallogHiddenWithConfirm()
    {
        this.ApplyConfirmAfterUsedMinibank(false);
    }

    private void DiallogHiddenWithConfirmAfterMinibank()
    {
        this.ApplyConfirmAfterUsedMinibank(true);
    }

    private void ApplyConfirmAfterUsedMinibank(bool usedMinibank)
    {
        SingletonMonoBehaviour<ResurrectionManager>.Instance.Resurrect(usedMinibank);
    }

    /// <summary>
    /// Resumes after a mini-bank closes, rewinding the countdown by a random 1 to 2 seconds, kept
    /// within 0 to ClosingTime; for example, 7.3 - 1.5 gives 5.8. Both close events are
    /// unsubscribed, since either popup may have made this call.
    /// </summary>
    private void UnPauseProgress(bool isPurchaseCompleted)
    {
        this.currentClosingTime = Mathf.Clamp(
            this.currentClosingTime - UnityEngine.Random.Range(1.0f, 2.0f),
            0.0f,
            this.ClosingTime);

        MiniBankPopup.OnMiniBankClose -= this.UnPauseProgress;
        MiniBankDoublePopup.OnMiniBankClose -= this.UnPauseProgress;

        isPaused = false;
    }

    /// <summary>
    /// The condition is null until Open builds it, so checks before that do nothing.
    /// </summary>
    private void PerformHSEventCheck(float time)
    {
        if (null != this.reviveCondition)
        {
            this.reviveCondition.Check(time);
        }
    }

    #endregion

    #region Classes

    /// <summary>
    /// Fires the second-chance voice line once, when the countdown reaches closingTime minus the
    /// offset plus the clip length.
    /// </summary>
    public class ReviveEventCondition
    {
        float closingTime;
        float eventEndTimeOffset;
        float eventAudioLength;
        bool fired;

        public ReviveEventCondition(float duration, float endOffset, float audioLength)
        {
            this.closingTime = duration;
            this.eventEndTimeOffset = endOffset;
            this.eventAudioLength = audioLength;
        }

        public bool Check(float currentClosingTime)
        { 
            bool result = false;
            // The fired flag makes later calls return false, so the clip plays at most once per
            // condition. Open creates a new condition each time.
            if (!this.fired & currentClosingTime >= (this.closingTime - (this.eventEndTimeOffset + this.eventAudioLength)))
            {
                this.fired = true;
                SingletonMonoBehaviour<VoiceoverManager>.Instance.PlaySecondChanceAudioClip();
                result = true;
            }

            return result;
        }
    }

    #endregion

    #region Abstract mathods implementation

    public override void UpdateUI()
    {
    }

    #endregion
}
