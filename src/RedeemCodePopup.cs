/*
 * Popup where the player types a redeem code. OK reads the text, closes the popup and asks
 * ShopManager to redeem it, then shows a success or invalid-code dialog when
 * ShopManager.RedeemCodeEvent reports back. UpdateUI clears the input field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RedeemCodePopup : BaseUI {
    [SerializeField] private Text inputTitle;
    [SerializeField] private GameObject closeButton;
    [SerializeField] private InputField intputText;
    [SerializeField] private GameObject okButton;

    void Start()
    {
        UIEventListener.Get(closeButton).onClick = ClosePopup;
        UIEventListener.Get(okButton).onClick = OkPopup;
    }

    public void ClosePopup(GameObject obj)
    {
        CloseAndNoOpenPreWind(true);
    }

    public void OkPopup(GameObject obj)
    {
        string strNumber = intputText.text.ToString();
        CloseAndNoOpenPreWind(true);
        Debug.LogError("------intputText------");
        // Removing the handler before adding it keeps exactly one subscription, however many times
        // OK is pressed.
        ShopManager.RedeemCodeEvent -= CallBackRedeemCode;
        ShopManager.RedeemCodeEvent+=CallBackRedeemCode;
        SingletonMonoBehaviour<ShopManager>.Instance.RedeemItem(strNumber);
    }

    public override void UpdateUI () {
        intputText.text = string.Empty;
    }

    private void CallBackRedeemCode(string success)
    {
        ShopManager.RestorePurchasesEvent-=CallBackRedeemCode;
        // Only the exact string "success" counts as redeemed. Any other value, including null,
        // shows the invalid-code dialog.
        if (success == "success") {
            UIManager.Instance.OpenDialog (
                "gui.DialogPopup.RedeemedSuccessfully",
                    "gui.genericPopup.success",
                    "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        } else {
            UIManager.Instance.OpenDialog (
                "gui.DialogPopup.InvalidCode",
                    "gui.genericPopup.failed",
                    "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
    }

}
