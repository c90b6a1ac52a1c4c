/*
 * A screen whose child controls are found by name in Start. Clicking the Button child opens the
 * FrontUI screen and closes this one, and clicking DialogButton opens a common dialog with a fixed
 * message. The Image child is routed to the same click handler as the button, and Open ignores its
 * argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : BaseUI
{
    Button button;
    Image image;
    Button dialogPopup;


    // Use this for initialization
    void Start()
    {
        button = transform.Find("Button").GetComponent<Button>();
        image = transform.Find("Image").GetComponent<Image>();
         dialogPopup = transform.Find("DialogButton").GetComponent<Button>();
        UIEventListener.Get(button.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(image.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(dialogPopup.gameObject).onClick = OnDialogPopupClick;
    }

    private void OnButtonClick(GameObject go)
    {
        // The go check lets one handler serve several listeners while acting only for the button.
        if (go == button.gameObject)
        {
            Debug.Log("Open InGameUI:");
            UIManager.Get(UIScreens.FrontUI).Open(false);

            Close();
        }
    }
    private void OnDialogPopupClick(GameObject go)
    {
          UIManager.Instance.OpenDialog("敬请期待！", "提示", "OK", null, DialogMood.Common, DialogType.other, null);
    }
    public override void Open(bool isClosePreScreen)
    {
        base.Open(false);
    }

    public override void Close()
    {
        base.Close();
    }


    public override void UpdateUI()
    {
    }
}
