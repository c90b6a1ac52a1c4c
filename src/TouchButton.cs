/*
 * Forwards clicks on the touch button to the GunViewController's shooting controller, but only
 * while the current screen is the game or first-launch screen. With no current screen, the click
 * is ignored.
 */
using UnityEngine;

public class TouchButton : MonoBehaviour
{
    [SerializeField]
    private GameObject touchButton;

	void Start () 
    {
        UIEventListener.Get(touchButton).onClick += touchButtonClicked;
	}

    private void touchButtonClicked(GameObject obj)
    {
        if (UIManager.Instance.CurrentScreen == null)
        {
            return;
        }
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameUI || UIManager.Instance.CurrentScreen.ID == UIScreens.FirstLaunchUI)
        {
            SingletonMonoBehaviour<GunViewController>.Instance.ShootingControllerInstance.GameTouchHandler_HandlerTouchButton_OnClick();
        }
    }
}
