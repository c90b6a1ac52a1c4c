/*
 * Confirmation popup for leaving a run. Its exit button tears down the game screen and sends the
 * player either back to the first-launch screen or to game over, depending on the profile's launch
 * progress.
 */
using System;
using UnityEngine;

public class ExitToMapPopup : BaseUI
{
    [SerializeField]
    private GameObject exitButton;

    [SerializeField]
    private GameObject closeButton;

    /// <summary>
    /// Static, so subscribers are shared across popup instances.
    /// </summary>
    public static event Action OnLeavingTutorialAfterComplete;

	// Use this for initialization
	private void Start () 
    {
        UIEventListener.Get(closeButton).onClick += CloseButtonClicked;
        UIEventListener.Get(exitButton ).onClick += ExitButtonClicked;
	}

    /// <summary>
    /// Leaves the run: players before the MissionComplete launch state go back to the first-launch screen,
    /// others to game over.
    /// </summary>
    private void ExitButtonClicked(GameObject go)
    {
        // The popup closes and all sounds stop before either branch opens a new screen.
        this.CloseAndNoOpenPreWind();
        SoundsManager.StopAllSounds();
        DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "ExitToMap-Exit");
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
            SingletonMonoBehaviour<TutorialManager>.Instance.IsActive = false;

        // Relies on FirstLaunchStates being ordered; every state below MissionComplete counts as still in
        // the first-launch flow.
        if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState <FirstLaunchStates.MissionComplete)
        {
            Debug.LogError("----------------FirstLaunchUI----------------");
            UIManager.Get(UIScreens.FirstLaunchUI).Open(true);
            SingletonMonoBehaviour<GameStateMachine>.Instance.Menu();
        }
        else
        {
            // Saves the decor chunk path and stops every ability before game over is shown.
            BuddyGameOverRenderControl.Instance.ChunksScroller.SaveLastDecorChunkPath();
            SingletonMonoBehaviour<AbilityManager>.Instance.StopAbilities(AbilityType.All);

            UIManager.Get(UIScreens.GameOverUI).Open(true);

            // Only exactly MissionComplete raises the event; later launch states reach game over
            // without it.
            if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete )
            {
                if (OnLeavingTutorialAfterComplete != null)
                    OnLeavingTutorialAfterComplete();
            }

        }
        // Both branches end here: once the new screen has been opened, the game screen is closed
        // with isSetCurrent false and the ScreenShotManager is hidden.
        UIManager.Get(UIScreens.GameUI).CloseAndNoOpenPreWind(false);
        SingletonMonoBehaviour<ScreenShotManager>.Instance.Hide();
    }

    public override void UpdateUI()
    {
        
    }

    public void CloseButtonClicked(GameObject obj=null)
    {
        this.CloseAndNoOpenPreWind();
    }

}
