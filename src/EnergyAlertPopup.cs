/*
 * Shows the energy alert, with the time left until the next energy point and a button that leads
 * to the energy screen. While enabled it listens to the energy timer. Each tick rewrites the timer
 * text, and each regenerated point starts the buy animation toward the navigation bar and restarts
 * the icon tween. A full refill closes the alert.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyAlertPopup : BaseUI
{
    private const float TIMER_BACKGROUND_OFFSET = 10f;

    [SerializeField]
    private GameObject getButton;

    [SerializeField]
    private GameObject closeButton;

    [SerializeField]
    private Text timetText;

    [SerializeField]
    private Image energyToClone;

    [SerializeField]
    private UITweenScale iconScale;

    [SerializeField]
    private AnimationCurve purchaseAnimationSpeedCurve;

    private Text TimetText {
        get { return timetText; }
    }

    private float PlatformMultiplier {
        get { return tk2dSystem.IsRetina ? 2f : 1f; }
    }

    private void Start() {
        // These click handlers are registered once in Start rather than in OnEnable, so they stay
        // attached when the popup is disabled and enabled again.
        UIEventListener.Get(getButton).onClick += Handler_GetButton_OnClick;
        UIEventListener.Get(closeButton).onClick += Handler_CloseButton_OnClick;
    }

    public override void OnEnable() {
        EnergyTimer.OnTimerCallDownEvent += Handler_EnergyTimer_OnTimerCallDownEvent;
        EnergyManager.OnEnergyFullAmountWasRegenerate += Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
        EnergyTimer.OnOneEnergyRegenerated += OnEnergyAdded;
        base.OnEnable();
    }

    public override void OnDisable() {
        EnergyTimer.OnTimerCallDownEvent -= Handler_EnergyTimer_OnTimerCallDownEvent;
        EnergyManager.OnEnergyFullAmountWasRegenerate -= Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
        EnergyTimer.OnOneEnergyRegenerated -= OnEnergyAdded;
        base.OnDisable();
    }

    

    /// <summary>
    /// Fills the timer text straight away instead of waiting for the first tick event.
    /// </summary>
    public override void Open(bool isClosePreScreen = false) {
        base.Open(isClosePreScreen);
        UpdateTimerText(EnergyManager.Instance.TimerString);
    }

    private void Handler_GetButton_OnClick(GameObject obj) {
        // Closes this alert before opening the energy screen.
        CloseAndNoOpenPreWind();
        UIManager.Get(UIScreens.EnergyUI).Open(true);
    }

    private void Handler_CloseButton_OnClick(GameObject obj) {
        CloseAndNoOpenPreWind();
    }

    private void Handler_EnergyTimer_OnTimerCallDownEvent(string timerString) {
        TimetText.text = timerString;
    }

    private void Handler_EnergyManager_OnEnergyFullAmountWasRegenerate() {
        CloseAndNoOpenPreWind();
    }
    private void OnEnergyAdded() {
        ShowBattery(timetText.transform, energyToClone);

        // Resetting before playing restarts the scale tween from its beginning for every added
        // point.
        iconScale.ResetToBeginning();
        iconScale.PlayForward();
    }
    /// <summary>
    /// Starts the shop buy animation from createFrom toward the navigation bar's energy transform,
    /// using the speed curve and a 0.7 duration argument. The callback it passes plays the
    /// navigation bar's energy animation. The return value is always 0.
    /// </summary>
    public float ShowBattery(Transform connectTO, Image createFrom, string newValue = null) {
        float time = 0;
        GUIShopItemBuyAnimationControl.Instance.Play(createFrom, UIManager.Instance.navigationBar.EnergyTransform, purchaseAnimationSpeedCurve, 0.7f,
            () => {
                UIManager.Instance.navigationBar.PlayEnergyAnimation();
            });
        return time;
    }

    private void UpdateTimerText(string timerString) {
        TimetText.text = timerString;
    }

    public override void UpdateUI() {
        
    }
}
