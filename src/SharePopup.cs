/*
 * A share popup with QQ and WeChat buttons. Each button is visible only if its app is installed at
 * Start, and the install is checked again on click before calling SkyNet. The close button closes
 * without reopening the previous window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharePopup : BaseUI
{

    [SerializeField]
    private GameObject QQButton;
    [SerializeField]
    private GameObject WXButton;
    [SerializeField]
    private GameObject CloseButton;

	void Start()
	{
        UIEventListener.Get(QQButton).onClick = QQShare;
        UIEventListener.Get(WXButton).onClick = WXShare;
        UIEventListener.Get(CloseButton).onClick = CloseWindow;
        // Button visibility is decided once, in Start, and not updated afterwards.
        QQButton.gameObject.SetActive(SkyNet.isInstalledQQ());
        WXButton.gameObject.SetActive(SkyNet.isInstalledWeChat());
	}
    void QQShare(GameObject obj)
    {
        Debug.LogError("inivteqq 1.0");
        if (SkyNet.isInstalledQQ())
        {
            SkyNet.OnQQShare();
		}
    }
    void WXShare(GameObject obj)
    {
        Debug.LogError("inivtewx 1.0");
        if (SkyNet.isInstalledWeChat())
        {
            SkyNet.OnWeChatInvite();
		}
    }

    void CloseWindow(GameObject obj)
    {
        CloseAndNoOpenPreWind();
    }
    public override void UpdateUI()
    {
    }
}
