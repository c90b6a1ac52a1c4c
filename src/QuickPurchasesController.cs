/*
 * Coordinates the pre-game booster row. Each time the pre-game screen opens, active boosters are
 * reset, every price label is refreshed, every booster view is unpressed and the camera's bottom
 * offset is cleared. When any booster reports no money, the game is paused behind a screenshot of
 * the third-person camera until a mini-bank popup closes. One frame after that, the epic sequence
 * timer is completed and the paused flag is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickPurchasesController : MonoBehaviour
{
    private const int EMPTY_CELL_SIZE = 20;
    private const int DCOINS_CELL_SIZE = 160;
    private const int MIN_SESSIONS_COUNT_TO_SHOW_DOUBLE_COINS = 5;
    
    [SerializeField]
    private BaseUI preGameUI;
    [SerializeField]
    private PreGameBooster[] boosterViews;
    [SerializeField]
    private PreGameBoosterPrice[] boosterPriceViews;

    private bool isBonusMultiplierButtonClicked;
    private bool isBonusAmmoButtonClicked;

    private bool isTimerPaused;

    private float currentTime;

    void OnEnable()
    {
        PreGameBooster.OnNoMoney += PreGameBoosterView_OnNoMoney;
        // preGameUI is optional; without it, no reset runs on open.
        if (preGameUI != null)
        {
            preGameUI.OnOpen += ResetState;
        }
    }

    void OnDisable()
    {
        PreGameBooster.OnNoMoney -= PreGameBoosterView_OnNoMoney;
        if (preGameUI != null)
        {
            preGameUI.OnOpen -= ResetState;
        }
    }

    /// <summary>
    /// Price labels are refreshed before the booster views are unpressed. Unpressing does not raise
    /// OnPressed, so the labels keep the layout chosen here.
    /// </summary>
    void ResetState(BaseUI ui)
    {
        SingletonMonoBehaviour<BoosterManager>.Instance.ResetActiveBoosters();
        foreach (PreGameBoosterPrice view in boosterPriceViews)
        {
            view.UpdateContent();
        }
        foreach (PreGameBooster boosterView in boosterViews)
        {
            boosterView.ResetBoosterView();
        }

        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraBoundsController.CurrentBottomOffset = 0;
    }

    void StartTimer()
    {
        SingletonMonoBehaviour<VoiceoverManager>.Instance.Play("booster-screen-open");
    }

    /// <summary>
    /// Listens to the close events of both popup types. Whichever closes first triggers
    /// UnPauseScreen, which removes both subscriptions so the handlers do not pile up across
    /// pauses.
    /// </summary>
    private void PauseScreen()
    {
        isTimerPaused = true;
        List<Camera> cameras = new List<Camera>();
        cameras.Add(SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera());
        SingletonMonoBehaviour<ScreenShotManager>.Instance.MakeScreenShot(cameras, null);
        SingletonMonoBehaviour<ScreenShotManager>.Instance.Show();
        SingletonMonoBehaviour<GameStateMachine>.Instance.Pause();

        MiniBankPopup.OnMiniBankClose += UnPauseScreen;
        MiniBankDoublePopup.OnMiniBankClose += UnPauseScreen;
    }

    private void UnPauseScreen(bool isPurchaseCompleted)
    {
        StartCoroutine(WaitForScreensHide());

        MiniBankPopup.OnMiniBankClose -= UnPauseScreen;
        MiniBankDoublePopup.OnMiniBankClose -= UnPauseScreen;
    }

    /// <summary>
    /// Waits one frame before completing the timer.
    /// </summary>
    private IEnumerator WaitForScreensHide()
    {
        yield return null;

        GUIEpicSequence.CompleteTimer();

        isTimerPaused = false;
    }

    private void PreGameBoosterView_OnNoMoney()
    {
        PauseScreen();
    }
}
