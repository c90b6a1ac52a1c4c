/*
 * Front screen whose play button tries to start a run and then closes the screen, and whose second
 * button opens the test popup. StartRun acts only when the game is not already running and the
 * current weapon is bought or in offer mode. With too little energy it logs the attempt and shows
 * the energy alert. Otherwise it logs play analytics, takes the play cost from energy, and
 * schedules the state machine restart and a video ad request after any button text animation
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrontUI : BaseUI
{
	[SerializeField]
	private Button playButton;
	[SerializeField]
	private Button dialogPopup;
	
	void Start()
	{
		// Handlers are attached in Start, so the buttons do nothing before the first frame of this
		// component.
		UIEventListener.Get(playButton.gameObject).onClick = OnPlayButtonClick;
		UIEventListener.Get(dialogPopup.gameObject).onClick = OnDialogPopupClick;
	}
	
	void OnPlayButtonClick(GameObject go)
	{
        Debug.Log("Open OnPlayButtonClick");
        StartRun();
		// Close runs as soon as StartRun returns, so the screen closes whether or not a run was
		// started, and before the delayed restart fires.
		Close();
	}

    private void StartRun()
    {
        if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsRunning)
        {
            if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsBought || SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsOfferMode)
            {
                // Energy exactly equal to the play cost is enough to play; only a smaller amount
                // shows the alert.
                if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
                {
                    if (UIManager.Instance.CurrentScreen != null)
                        DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY);
                    UIManager.Instance.ShowEnergyAlertPopup();
                }
                else
                {
                    //播放次数
                    if (UIManager.Instance.CurrentScreen != null)
                        DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + "." + DlogManager.ENERGY_SUFFICIENT_PLAY);
                    //角色播放次数
                    DlogManager.DlogGameEvent(DlogManager.USE_CHARACTER_NAME + "." + SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID);
                    DlogManager.DlogGameEvent(DlogManager.PLAY_NUMBER + "." + DlogManager.CurrentDate);
                    // Energy is spent at click time, not when the delayed restart actually
                    // happens.
                    SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);
                    float delayTime = 0f;
                    GUIButtonTextWithObject text = GetComponentInChildren<GUIButtonTextWithObject>();
                    // delayTime stays 0 when no GUIButtonTextWithObject child exists, so the
                    // restart is scheduled with no delay; otherwise it waits for the length
                    // returned by playAnimation.
                    if (text != null) { delayTime=text.playAnimation(); }
                    SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
                    {
                        SingletonMonoBehaviour<GameStateMachine>.Instance.Restart();
                        SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();
                    }, delayTime);

                }
            }
        }
    }
	
	void OnDialogPopupClick(GameObject go)
	{
		UIManager.Get(UIScreens.TestPopup).Open(false);
	}
	
	public override void Open(bool isClosePreScreen)
	{	
		base.Open(isClosePreScreen);	
	}
	
	public override void Close()
	{	
		base.Close();
	}
	
	/// <summary>
	/// Nothing on this screen needs refreshing, so the override is left empty.
	/// </summary>
	public override void UpdateUI()
	{
		
	}
}
