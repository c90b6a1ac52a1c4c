using System;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Login prompt for Facebook or, when LLParseManagerOURS.GameVersionController is true, for WeChat;
/// it closes itself when a login attempt ends. While enabled it subscribes to the success and
/// failure events of both FacebookLoading and WeChatManager. Each of those handlers funnels into
/// UpdateFacebookLoginButton, which closes the popup once. SetLoginExplain picks the icons, button
/// colour and localised text for one of three modes, and runs on Start and on every UpdateUI.
/// </summary>
public class FacebookLoginPopup : BaseUI {
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject LoginButton;

    #region  Test2.9.2 UI
    [SerializeField]
    private Text TitleText;
    [SerializeField]
    private Text ContentText;
    [SerializeField]
    private GameObject FirstLogin;
    [SerializeField]
    private Color blueColor;
    [SerializeField]
    private GameObject f_Icon;
    [SerializeField]
    private GameObject invite_Icon;
    [SerializeField]
    private Color greenColor;
    [SerializeField]
    private GameObject w_Icon;
    [SerializeField]
    private GameObject wechat_Icon;
    /// <summary>
    /// Public; when true, SetLoginExplain shows the invite-reward wording, which takes precedence
    /// over both login variants.
    /// </summary>
    public bool isInviteOpen;
    #endregion

    /// <summary>
    /// Tracks whether the popup is enabled: set in OnEnable, cleared in OnDisable and on the first
    /// login result.
    /// </summary>
    private bool isOpen;

    void Start()
    {
        UIEventListener.Get(closeButton).onClick += ClosePopup;
        UIEventListener.Get(LoginButton).onClick += LoginFacebook;
        upDataFirstButton();
        SetLoginExplain();
    }

    #region 监听Facebook响应自动关闭弹窗
    public override void OnEnable()
    {
        base.OnEnable();
        isOpen = true;
        // Success and failure both close the popup; the handlers are removed in OnDisable, so
        // results that arrive while it is hidden are ignored.
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;
        WeChatManager.WeChatLoginSuccess += FacebookSuccessLogin;
        WeChatManager.WeChatLoginFail += FacebookFailLogin;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        isOpen = false;
        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;
        WeChatManager.WeChatLoginSuccess -= FacebookSuccessLogin;
        WeChatManager.WeChatLoginFail -= FacebookFailLogin;
    }

    private void UpdateFacebookLoginButton()
    {
        if (isOpen)
        {
            // Cleared before closing, so a second login event in the same enabled period cannot
            // close the popup again.
            isOpen = false; 
            this.CloseAndNoOpenPreWind();
            Debug.LogError("----------CloseAndNoOpenPreWind-------------");
        }
    }

    private void upDataFirstButton()
    {
        // FirstLogin is hidden when FirstLoginFacebook returns true and shown otherwise.
        if (Profile.Instance.FirstLoginFacebook())
        {
            FirstLogin.gameObject.SetActive(false);
        }
        else
        {
            FirstLogin.gameObject.SetActive(true);
        }
    }

    void FacebookFailLogin()
    {
        UpdateFacebookLoginButton();
    }
    void FacebookSuccessLogin()
    {
        UpdateFacebookLoginButton();
    }
    void FacebookLoginNetwork()
    {
        UpdateFacebookLoginButton();
    }
    void FacebookLogout()
    {
        UpdateFacebookLoginButton();
    }
    #endregion

    public override void UpdateUI()
    {
        SetLoginExplain();
    }

    private void ClosePopup(GameObject obj = null)
    {
        this.CloseAndNoOpenPreWind();
    }

    private void LoginFacebook(GameObject obj)
    {
        FacebookManager.Login(false);
    }

    #region 2.9.2新增内容

    public void SetLoginExplain()
    {
        // All four icons are reset first, so each branch only switches on the ones it uses.
        f_Icon.gameObject.SetActive(false);
        w_Icon.gameObject.SetActive(false);
        invite_Icon.gameObject.SetActive(false);
        wechat_Icon.gameObject.SetActive(false);
        // Invite mode keeps whatever colour the login button already has, since only the other two
        // branches set it.
        if (isInviteOpen)
        {
            f_Icon.gameObject.SetActive(true);
            w_Icon.gameObject.SetActive(false);
            invite_Icon.gameObject.SetActive(true);
            wechat_Icon.gameObject.SetActive(false);
            string contentText = LocalisationManager.Instance.GetTextByKey("gui.Hint.InviteRewardContent");
            string titleText = LocalisationManager.Instance.GetTextByKey("gui.Hint.InviteRewardTitle");
            // Only the content's %tag_target% placeholder is filled with the platform name; the
            // title is used as is.
            contentText = contentText.Replace("%tag_target%", "Facebook");
            ContentText.text = contentText;
            TitleText.text = titleText;
        }
        else if (LLParseManagerOURS.Instance.GameVersionController())
        {
            // WeChat mode uses a green button and the WeChat icons, and puts the WeChat name into
            // the login message's %tag_target%.
            LoginButton.GetComponent<Image>().color = greenColor;
            f_Icon.gameObject.SetActive(false);
            w_Icon.gameObject.SetActive(true);
            invite_Icon.gameObject.SetActive(false);
            wechat_Icon.gameObject.SetActive(true);
            string contentText = LocalisationManager.Instance.GetTextByKey("gui.popup.loginfacebook.message");
            string titleText = LocalisationManager.Instance.GetTextByKey("gui.popup.loginfacebook.title");
            contentText = contentText.Replace("%tag_target%", "微信");
            ContentText.text = contentText;
            TitleText.text = titleText;
        }
        else
        {
            // Default Facebook mode uses a blue button and the same message keys as WeChat mode,
            // with Facebook in %tag_target%.
            f_Icon.gameObject.SetActive(true);
            w_Icon.gameObject.SetActive(false);
            invite_Icon.gameObject.SetActive(true);
            wechat_Icon.gameObject.SetActive(false);
            LoginButton.GetComponent<Image>().color = blueColor;
            string contentText = LocalisationManager.Instance.GetTextByKey("gui.popup.loginfacebook.message");
            string titleText = LocalisationManager.Instance.GetTextByKey("gui.popup.loginfacebook.title");
            contentText = contentText.Replace("%tag_target%", "Facebook");
            ContentText.text = contentText;
            TitleText.text = titleText;
        }
    }
    #endregion
}
