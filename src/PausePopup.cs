/*
 * Runs the in-game pause screen. Opening it pauses the game and mutes sounds, but only while play
 * is running on the game screen. The done button closes it, asks for a countdown, unmutes and
 * resumes. While shown, it feeds the daily letters area a countdown to local midnight and a
 * day-progress fraction, refreshed about once a second.
 */
using UnityEngine;
using System;

/// <summary>
///Pause screen.
/// </summary>

public class PausePopup : BaseUI
{
    /// <summary>
    /// Seconds in 24 hours, used to turn the time of day into a 0 to 1 fraction.
    /// </summary>
    private const float secondsInDay = 86400;
    [SerializeField] private GameObject buttonDone;

    [SerializeField] private GameObject quitButton;
    [SerializeField] private GameObject settingsButton;

    [SerializeField] private DailyLettersArea lettersArea;

    private float lastUpdateTime;

    protected const string DAILY_TIMER_TEMPLATE_KEY = "gui.daily.timerTemplate";
    protected const string NEXT_TIMER_TEMPLATE = "gui.daily.timerNextTemplate";
    protected string timerLabelTemplate;

    void Awake()
    {
        // The template is chosen only once, when the object awakes.
        timerLabelTemplate = SingletonMonoBehaviour<DailyBonusManager>.Instance.IsDailyBonusComplete ? NEXT_TIMER_TEMPLATE : DAILY_TIMER_TEMPLATE_KEY;
    }
    private void Start()
    {
        UIEventListener.Get(quitButton).onClick += HandlQuitButtonClicked;
        UIEventListener.Get(settingsButton).onClick += HandleSettingsButtonClicked;
        UIEventListener.Get(buttonDone).onClick += ClosePopup;

        // Fills the timer immediately instead of waiting for the one-second gate in Update.
        HandleTimerChagedEvent();
    }

    private void HandlQuitButtonClicked(GameObject obj)
    {
        // Only endless mode hides the letters area, but CloseExit shows it again in every mode.
        if(GameModeManager.Instance.gameMode ==GameModeManager.GameMode.endless)
        {
            lettersArea.gameObject.SetActive(false);
        }
        UIManager.Instance.OpenScreen(UIScreens.ExitToMapPopup);
        var tmp = UIManager.GetByOpen(UIScreens.ExitToMapPopup) as ExitToMapPopup;
        if (tmp != null)
            tmp.OnClose += CloseExit;
    }

    /// <summary>
    /// The handler unsubscribes itself so that it runs once for each exit popup it was attached to.
    /// </summary>
    private void CloseExit(BaseUI obj)
    {
        obj.OnClose -= CloseExit;
        lettersArea.gameObject.SetActive(true);
    }

    private void HandleSettingsButtonClicked(GameObject obj)
    {
        UIManager.Instance.OpenScreen(UIScreens.SettingsPopup, true);
    }

    public override void Open(bool isClosePreScreen)
    {
        // PauseGame reads the current screen, so it runs before this popup opens. The popup opens
        // even when PauseGame returns false.
        PauseGame();
        base.Open(isClosePreScreen);
    }

    public bool PauseGame()
    {
        BaseUI ui = UIManager.Instance.CurrentScreen;

        // Pausing is refused when the actor is fully collided, the game isn't running, or a screen
        // other than GameUI is current.
        if (SingletonMonoBehaviour<Actor>.Instance.isFullCollided
            || SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsRunning
            || (ui != null && ui.ID != UIScreens.GameUI))
        {
            return false;
        }
        else
        {

            SingletonMonoBehaviour<GameStateMachine>.Instance.Pause();
            SingletonMonoBehaviour<MusicManager>.Instance.MuteSoundsByPausePopUp();
            SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.PreloadIcons();

            return true;
        }
    }

    public void ResumeGame()
    {
        if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsPaused)
        {
            // A current mission below STARS_PER_NODE stars reruns the RunShootDestroy title with
            // true. Otherwise the epic sequence timer is completed.
            if (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission != null &&
                SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars < MissionManager.STARS_PER_NODE)
                SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.Run(true);
            else
                GUIEpicSequence.CompleteTimer();
        }
    }

    private void ClosePopup(GameObject obj)
    {
        CloseAndNoOpenPreWind(true);
        SingletonMonoBehaviour<GUIPauseControl>.Instance.SetNeedCountdown();
        SingletonMonoBehaviour<MusicManager>.Instance.UnMuteSoundsByPausePopUp();

        ResumeGame();
    }

    public override void UpdateUI()
    {
        lettersArea.RecreateLetters();

        SingletonMonoBehaviour<VoiceoverManager>.Instance.IsVoicePlaying = false;
        SingletonMonoBehaviour<VoiceoverManager>.Instance.IsBotVoicePlaying = false;
    }

    private void Update()
    {
        if (lastUpdateTime + 1f < Time.time)
            HandleTimerChagedEvent();
    }

    private void HandleTimerChagedEvent()
    {
        lettersArea.timerMsg = LocalisationManager.Instance.GetTextByKey(timerLabelTemplate) + Format(DateTime.Now);
        lastUpdateTime = Time.time;
        DateTime now = DateTime.Now;
        // The sum is an int, but dividing by the float constant gives a float. At 18:30:00 this is
        // 66600 / 86400, about 0.771.
        lettersArea.progressValue = (now.Hour * 3600 + now.Minute * 60 + now.Second) / secondsInDay;
    }

    private string Format(DateTime time)
    {
        // Counts down to the next local midnight. At 18:30:00 the parts are 5, 29 and 59, and the
        // zero padding below gives "05h 29m 59s".
        int hour = 23 - time.Hour;
        int min = 59 - time.Minute;
        int sec = 59 - time.Second;

        var hourStr = (hour < 10) ? "0" : string.Empty;
        var minStr = (min < 10) ? "0" : string.Empty;
        var secStr = (sec < 10) ? "0" : string.Empty;

        return hourStr + hour + "h " + minStr + min + "m " + secStr + sec + "s";
    }
}
