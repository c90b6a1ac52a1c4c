/*
 * Turns a click on this object into a Facebook or WeChat login and shows a loading indicator until
 * a login event arrives or ten seconds pass. Results from both services go to the static
 * FBLoginSuccess and FBLoginFail callbacks, and every outcome hides the indicator. If the timeout
 * fires while loading is still visible, the first-time or general login prompt is shown again,
 * depending on FirstLoginFacebook.
 */
using Facebook.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FacebookLoading : MonoBehaviour
{
    [SerializeField]
    GameObject LoadingObj;
    [SerializeField]
    GameObject FirstLogin;
    [SerializeField]
    GameObject GeneralLogin;

    public static Action FBLoginSuccess;
    public static Action FBLoginFail;

    /// <summary>
    /// Invoked after every click, whichever login path ran.
    /// </summary>
    public Action<GameObject> eventCall;
    // Use this for initialization
    void Start()
    {
        // The click handler is attached only when a loading object is assigned, since ShowLoading
        // uses it without a check.
        if (LoadingObj)
        {
            LoadingObj.gameObject.SetActive(false);
            UIEventListener.Get(this.gameObject).onClick = ButtonOnClick;
        }
    }

    public void ShowLoading()
    {
        if (FirstLogin)
        {
            FirstLogin.gameObject.SetActive(false);
        }
        if (GeneralLogin)
        {
            GeneralLogin.gameObject.SetActive(false);
        }
        LoadingObj.gameObject.SetActive(true);
        StartCoroutine(LoadingTime());
    }

    /// <summary>
    /// Runs once per ShowLoading call; an indicator still visible after ten seconds counts as a
    /// timeout.
    /// </summary>
    IEnumerator LoadingTime()
    {
        yield return new WaitForSeconds(10.0f);
        if (LoadingObj.gameObject.activeSelf)
        {
            // A true FirstLoginFacebook brings back GeneralLogin; false brings back FirstLogin.
            if (Profile.Instance.FirstLoginFacebook())
            {
                if (GeneralLogin)
                {
                    GeneralLogin.gameObject.SetActive(true);
                }
            }
            else
            {
                if (FirstLogin)
                {
                    FirstLogin.gameObject.SetActive(true);
                }
            }
            Debug.LogError("-----------网络异常-----------");
        }
        HideLoading();
    }

    public void HideLoading()
    {
        if (LoadingObj)
        {
            LoadingObj.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        FacebookManager.OnLoginFailedEvent += FacebookFailLogin;
        FacebookManager.OnLoginSuccessEvent += FacebookSuccessLogin;
        FacebookManager.OnLoginNetWork += FacebookLoginNetwork;
        FacebookManager.OnLogoutEvent += FacebookLogout;

        // WeChat results share the Facebook handlers, so listeners see one pair of callbacks for
        // both services.
        WeChatManager.WeChatLoginSuccess += FacebookSuccessLogin;
        WeChatManager.WeChatLoginFail += FacebookFailLogin;
    }

    void OnDisable()
    {
        FacebookManager.OnLoginSuccessEvent -= FacebookSuccessLogin;
        FacebookManager.OnLoginNetWork -= FacebookLoginNetwork;
        FacebookManager.OnLoginFailedEvent -= FacebookFailLogin;
        FacebookManager.OnLogoutEvent -= FacebookLogout;

        WeChatManager.WeChatLoginSuccess -= FacebookSuccessLogin;
        WeChatManager.WeChatLoginFail -= FacebookFailLogin;

        // Hidden on disable so the indicator is not still showing when the object is enabled
        // again.
        HideLoading();
    }

    void ButtonOnClick(GameObject obj)
    {
        // A true GameVersionController result selects WeChat; otherwise Facebook login runs only
        // when not already logged in, and no loading is shown in that case.
        if (!LLParseManagerOURS.Instance.GameVersionController())
        {
            if (!FB.IsLoggedIn)
            {
                FacebookManager.Login(false);
                ShowLoading();
            }
        }
        else
        {
            WeChatManager.WeChatLogin();
            ShowLoading();
        }
        if (eventCall != null)
            eventCall(this.gameObject);
    }

    void FacebookFailLogin()
    {
        if (FBLoginFail != null)
            FBLoginFail();
        HideLoading();
    }

    void FacebookSuccessLogin()
    {
        // Hides before notifying, while the failure handlers notify first and hide afterwards.
        HideLoading();
        if (FBLoginSuccess != null)
            FBLoginSuccess();
    }

    /// <summary>
    /// Network problems and logout are both reported as a login failure.
    /// </summary>
    void FacebookLoginNetwork()
    {
        if (FBLoginFail != null)
            FBLoginFail();
        HideLoading();
    }

    void FacebookLogout()
    {
        if (FBLoginFail != null)
            FBLoginFail();
        HideLoading();
    }
}
