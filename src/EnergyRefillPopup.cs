/*
 * Persists a small energy-refill state machine in CustomPlayerPrefs and runs a popup that offers
 * either a rewarded video or a trip to the energy screen. The static members move the stored state
 * as the game reports events. Closing the popup, CheckEnergyState and IncreaseRunsForRefill each
 * advance it only from particular states and leave every other state as it is. While the popup is
 * enabled it listens for the video manager's finish event. For a completed video that this popup
 * requested, it grants energy and closes.
 */
using UnityEngine;

public class EnergyRefillPopup : BaseUI
{

    [SerializeField]
    private GameObject getButton;

    [SerializeField]
    private GameObject showVideoButton;

	[SerializeField] private GameObject closeButton;
	
    public static EnergyRefillStates CurrentState
    {
        // The value survives restarts; with no saved entry the state reads as None.
        get { return (EnergyRefillStates) CustomPlayerPrefs.GetInt(REFILL_STATE, (int)EnergyRefillStates.None); }
        set { CustomPlayerPrefs.SetInt(REFILL_STATE, (int)value ); }
    }

    public static bool ShouldShowRefillPopup
    {
        // True only when the video manager reports a video ready for the RefillPopup request
        // source.
        get { return  SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.RefillPopup); }
    }

    public static int RunsAfterRefill
    {
        get { return CustomPlayerPrefs.GetInt(RUNS_AFTER_REFILL,0); }
        set { CustomPlayerPrefs.SetInt(RUNS_AFTER_REFILL, value); }
    }

    private static readonly string REFILL_STATE = "RefillState";
    private static readonly string RUNS_AFTER_REFILL = "RunsAfterRefill";
    private static readonly int RUNS_FOR_REFILL = 3;

	// Use this for initialization
	private void Start ()
	{
	    UIEventListener.Get(getButton).onClick += Handler_GetButton_OnClick;
	    UIEventListener.Get(showVideoButton).onClick += ShowVideoClicked;
	    UIEventListener.Get(closeButton).onClick += new UIEventListener.VoidDelegate(OnCloseButton);
    } 

	private void OnCloseButton(GameObject obj)
	{
		CloseAndNoOpenPreWind();
	}

    public override void OnEnable()
    {
        base.OnEnable();
        // Subscribed only while enabled and removed in OnDisable, so a video that finishes while
        // the popup is hidden grants nothing here.
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += RefillEnergy;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= RefillEnergy;
    }

    
    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        // States other than None and NotEnoughForPlaySecond are kept unchanged when the popup
        // closes.
        switch (CurrentState)
        {
            case EnergyRefillStates.None:
                CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
                break;
            case EnergyRefillStates.NotEnoughForPlaySecond:
                CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
                break;
        }
    }

    

    public static void CheckEnergyState()
    {
        switch (CurrentState)
        {
            case EnergyRefillStates.FirstEnergyAlertShowed:
                CurrentState = EnergyRefillStates.NotEnoughForPlayFirst;
                break;
            case EnergyRefillStates.ThreeRuns:
                CurrentState = EnergyRefillStates.NotEnoughForPlaySecond;
                break;
        }
    }

    /// <summary>
    /// Counts runs only in NotEnoughForPlayFirst. The check comes before the increment: from 0, the
    /// first four calls raise the counter to 4, and the fifth sees 4 &gt; 3, switches to ThreeRuns
    /// and resets the counter to 0.
    /// </summary>
    public static void IncreaseRunsForRefill()
    {
        if (CurrentState == EnergyRefillStates.NotEnoughForPlayFirst)
        {
            if (RunsAfterRefill > RUNS_FOR_REFILL)
            {
                CurrentState = EnergyRefillStates.ThreeRuns;
                RunsAfterRefill = 0;
            }
            else
            {
                RunsAfterRefill++;
            }
        }

    }

    private void ShowVideoClicked(GameObject obj)
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.SHOW_VIDEO_AD);
        }
        SingletonMonoBehaviour<FyberManager>.Instance.ShowVideoAd(VideoRequestFrom.RefillPopup);
    }


    private void RefillEnergy(bool finished)
    {
        // The finish event is shared, so skipped videos and videos requested from other sources
        // return here without granting energy.
        if (!finished || SingletonMonoBehaviour<FyberManager>.Instance.VideoFrom != VideoRequestFrom.RefillPopup)
        {
            return;
        }

        // The close that follows also applies the state transition in CloseAndNoOpenPreWind.
        SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(10f);

        CloseAndNoOpenPreWind();
        
    }

    public override void UpdateUI()
    {
        
    }

    private void Handler_GetButton_OnClick ( GameObject obj )
     {
         // Closes first, which applies the close-time state transition, then opens the energy
         // screen with isClosePreScreen true.
         CloseAndNoOpenPreWind ();
         UIManager.Get(UIScreens.EnergyUI).Open (true);
     }
}
