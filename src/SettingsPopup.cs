/*
 * A settings popup that shows a variable set of buttons and lays them out to fit: rate, sound,
 * music, restore purchases, redeem code, Facebook or Game Center login, and close. UpdateUI drives
 * it. InitButtonEvents hides every button, and on its first call only it wires click handlers by
 * list index and caches each button's original position. GetSetValue then builds a dash-separated
 * list of button indices. The SetValue setter shows those buttons in consecutive slots and resizes
 * the scroll area and version label around them. Facebook and Game Center login events, subscribed
 * only while the popup is enabled, rerun the layout and the login button state.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SettingsPopup : BaseUI
{
    /// <summary>
    /// These are localisation keys for the sound and music labels, chosen from the current
    /// MusicManager state by UpdateSoundState and UpdateMusicState.
    /// </summary>
    private const string SOUND_ON = "gui.popup.settings.soundon";
    private const string SOUND_OFF = "gui.popup.settings.soundoff";
    private const string MUSIC_ON = "gui.popup.settings.musicon";
    private const string MUSIC_OFF = "gui.popup.settings.musicoff";

    [SerializeField] private Image soundOn;
    [SerializeField] private Image soundOff;
    [SerializeField] private Text soundsText;

    [SerializeField] private Image musicOn;
    [SerializeField] private Image musicOff;
    [SerializeField] private Text musicText;

    /// <summary>
    /// The On image is visible while logged out of Facebook, and the Off image while logged in.
    /// </summary>
    [SerializeField] private Image FacebookOn;
    [SerializeField] private Image FacebookOff;
    [SerializeField] private Text FacebookLogin;
    /// <summary>
    /// This hint appears next to the Facebook button while logged out, unless
    /// Profile.FirstLoginFacebook returns true.
    /// </summary>
    [SerializeField] private GameObject FacebookFirstShow;

    [SerializeField] private Text userId;
    [SerializeField] private Text versionsId;

    [SerializeField] private UITweenScale GameCenterScale;
    [SerializeField] private UITweenScale FacebookScale;

    /// <summary>
    /// Buttons are addressed by fixed index: 0 rate, 1 sound, 2 music, 3 restore, 4 redeem code, 5
    /// Facebook login, 6 close, 7 Game Center login. The list therefore needs at least eight
    /// entries, and the index strings from GetSetValue refer to these positions.
    /// </summary>
    [SerializeField] private List<GameObject> popupButtons;

    public RectTransform scrollRect;
    public RectTransform buttonsRect;
    public RectTransform versionRect;
    /// <summary>
    /// These are filled on the first InitButtonEvents call. savePos holds each button's tween start
    /// and end at 2*i and 2*i+1, savePos2 its original local position, and saveDelay its tween
    /// delay. SetValue offsets from these cached values, so repeated layouts never accumulate
    /// shifts.
    /// </summary>
    private Vector3[] savePos;
    private Vector3[] savePos2;

    private float[] saveDelay;

    private bool openAni;

    private bool isInitButtons = false;

    /// <summary>
    /// This runs before every layout. Hiding all buttons first lets SetValue show only the listed
    /// ones. The rest of the body runs once, guarded by isInitButtons.
    /// </summary>
    void InitButtonEvents()
    {
        int tmpButtonsCount = popupButtons.Count;
        for (int i = 0; i < tmpButtonsCount; i++)
        {
            popupButtons[i].gameObject.SetActive(false);
        }
        if (!isInitButtons)
        {
            isInitButtons = true;
            userId.text = "ID:" + LLParseManagerOURS.Instance.userid;
            versionsId.text = "V" + SkyNet.GetVersionName();
            // Handlers are appended with +=, so the one-time guard is what stops each action from
            // firing more than once per click.
            UIEventListener.Get(popupButtons[0]).onClick += RateTheGame;


            UIEventListener.Get(popupButtons[1]).onClick += SetSound;
            UIEventListener.Get(popupButtons[2]).onClick += SetMusic;

            UIEventListener.Get(popupButtons[3]).onClick += SetRestore;
            UIEventListener.Get(popupButtons[4]).onClick += SetRedeemCode;
            UIEventListener.Get(popupButtons[6]).onClick += ClosePopup;
            // Only one login button is shown and wired: Facebook at index 5 when
            // GameVersionController returns false, Game Center at index 7 otherwise.
            if (!LLParseManagerOURS.Instance.GameVersionController())
            {
                popupButtons[5].SetActive(true);
                popupButtons[7].SetActive(false);
                UIEventListener.Get(popupButtons[5]).onClick += SetLoginToFacebook;
            }
            else
            {
                popupButtons[5].SetActive(false);
                popupButtons[7].SetActive(true);
                UIEventListener.Get(popupButtons[7]).onClick += SetLoginToGamecenter;
            }
            
            // Positions are cached here, before SetValue has moved any button, because SetValue
            // calls this method before it changes positions.
            savePos = new Vector3[tmpButtonsCount * 2];
            saveDelay = new float[tmpButtonsCount];
            savePos2 = new Vector3[tmpButtonsCount];
            for (int i = 0; i < tmpButtonsCount; i++)
            {
                if (openAni)
                {
                    UIScreenPosition uipos = popupButtons[i].GetComponent<UIScreenPosition>();
                    if (uipos != null)
                    {
                        savePos[i * 2] = uipos.startPosition;
                        savePos[i * 2 + 1] = uipos.endPosition;
                        saveDelay[i] = uipos.delay;
                    }
                }
                savePos2[i] = popupButtons[i].GetComponent<RectTransform>().localPosition;
            }
        }
    }
    private void SetLoginToGamecenter(GameObject go)
    {
    }
    private void ShowFirstLoginButton()
    {
        if (SingletonMonoBehaviour<Profile>.Instance.FirstLoginFacebook())
        {
            FacebookFirstShow.gameObject.SetActive(false);
        }
        else
        {
            FacebookFirstShow.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Takes a dash-separated list of button indices such as "1-2-4-6" and lays those buttons out.
    /// Each entry must parse as an int within the button list, or int.Parse or the list indexer
    /// throws. An empty string also throws, since it splits into one empty entry.
    /// </summary>
    public string SetValue
    {
        set
        {
            InitButtonEvents();
            string values = value;
            // scroll view 加高 
            char[] split = new char[] { '-' };
            string[] valuesSplit = values.Split(split);
            // demoInt (button count minus one) is the baseline entry count, and each entry above
            // or below it grows or shrinks the layout by 113 units. For example, with eight
            // buttons and "1-2-4-6": demoInt is 7, there are four entries, and sizeSplitInt = 113
            // * (4 - 7) = -339.
            int demoInt = popupButtons.Count - 1;
            int valueIntCount = valuesSplit.Length;
            float sizeSplitInt = ((float)113) * (valueIntCount - demoInt);

            // Continuing the example: scroll height 908 - 339 = 569, buttons height 820 - 339 =
            // 481, and buttons y = -498 + 169.5 = -328.5, so the panel shrinks around the
            // remaining rows.
            scrollRect.sizeDelta = new Vector2(scrollRect.sizeDelta.x, 908f + sizeSplitInt);
            buttonsRect.sizeDelta = new Vector2(buttonsRect.sizeDelta.x, 820f + sizeSplitInt);
            buttonsRect.anchoredPosition = new Vector3(buttonsRect.anchoredPosition.x, -498f - sizeSplitInt / 2);
            // This hides the first demoInt buttons. The last button in the list is skipped here
            // but was already hidden by InitButtonEvents.
            for (int i = 0; i < demoInt; i++)
            {
                popupButtons[i].gameObject.SetActive(false);
                if (openAni)
                {
                    UIScreenPosition uipos = popupButtons[i].GetComponent<UIScreenPosition>();
                    if (uipos != null)
                    {
                        uipos.enabled = true;
                    }
                }
            }
            int tmpInt = 0;
            for (int i = 0; i < valueIntCount; i++)
            {
                tmpInt = int.Parse(valuesSplit[i]);
                // With openAni set, the tween on button i is reset to its cached start, end and
                // delay, with the end raised by half the size change, then enabled again.
                if (openAni)
                {
                    UIScreenPosition uipos = popupButtons[i].GetComponent<UIScreenPosition>();
                    if (uipos != null)
                    {
                        uipos.startPosition = savePos[i * 2];
                        uipos.endPosition = new Vector3(savePos[i * 2 + 1].x, savePos[i * 2 + 1].y + sizeSplitInt / 2, savePos[i * 2 + 1].z);
                        uipos.delay = saveDelay[i];

                        popupButtons[tmpInt].gameObject.SetActive(true);
                        uipos.enabled = true;
                    }
                }
                else
                {
                    // Without animation, button tmpInt takes slot i's original position, offset by
                    // half the size change. For "1-2-4-6", button 1 takes slot 0, button 2 slot 1,
                    // button 4 slot 2 and button 6 slot 3, so the listed buttons pack together
                    // with no gaps.
                    popupButtons[tmpInt].transform.localPosition = new Vector3(savePos2[i].x, savePos2[i].y + sizeSplitInt / 2, savePos2[i].z);
                    popupButtons[tmpInt].gameObject.SetActive(true);
                }
            }
            tmpInt = valuesSplit.Length - 1;
            // The version label moves with the panel: with sizeSplitInt at -339, its y becomes
            // -389 + 169.5 = -219.5.
            Vector3 tmp = versionRect.transform.localPosition;
            versionRect.transform.localPosition = new Vector3(tmp.x, -389 - sizeSplitInt / 2, tmp.z);
        }
    }
    private void RateTheGame(GameObject obj)
    {
        // dlogPauseInfo is cleared before OpenURL sends the player out of the app.
        DlogManager.dlogPauseInfo = false;         
        Application.OpenURL("https://community.example/game");
    }

    /// <summary>
    /// Toggles sounds based on the current MusicManager state, logs the matching event before the
    /// change, then refreshes the icons and label to show the new state.
    /// </summary>
    private void SetSound(GameObject obj)
    {
        if (!SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled)
        {
            DlogManager.DlogButtonOnClick(DlogManager.SOUND_ON);
            SingletonMonoBehaviour<MusicManager>.Instance.EnableSounds();
        }
        else
        {
            DlogManager.DlogButtonOnClick(DlogManager.SOUND_OFF);
            SingletonMonoBehaviour<MusicManager>.Instance.DisableSounds();
        }

        UpdateSoundState();
    }

    private void UpdateSoundState()
    {
        // Exactly one icon is shown, and the label key is read from the same flag, so icon and
        // text agree.
        soundOff.gameObject.SetActive(!SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled);
        soundOn.gameObject.SetActive(SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled);
        soundsText.text = LocalisationManager.Instance.GetTextByKey(
            SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled ? SOUND_ON : SOUND_OFF);
    }

    /// <summary>
    /// This follows the same toggle-then-refresh pattern as SetSound, applied to music.
    /// </summary>
    private void SetMusic(GameObject obj)
    {
        if (!SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled)
        {
            DlogManager.DlogButtonOnClick(DlogManager.MUSIC_ON);
            SingletonMonoBehaviour<MusicManager>.Instance.EnableMusic();
        }
        else
        {
            DlogManager.DlogButtonOnClick(DlogManager.MUSIC_OFF);
            SingletonMonoBehaviour<MusicManager>.Instance.DisableMusic();
        }

        UpdateMusicState();
    }

    private void UpdateMusicState()
    {
        musicOff.gameObject.SetActive(!SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled);
        musicOn.gameObject.SetActive(SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled);
        musicText.text = LocalisationManager.Instance.GetTextByKey(
            SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled ? MUSIC_ON : MUSIC_OFF);
    }

    private void SetRestore(GameObject obj)
    {
        // Removing before adding keeps a single subscription however often the button is tapped.
        // The callback removes itself, so each restore request produces one dialog.
        ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
        ShopManager.RestorePurchasesEvent += CallBackRestorePurchases;
        SingletonMonoBehaviour<ShopManager>.Instance.RestorePurchases();
    }

    private void CallBackRestorePurchases(string success)
    {
        ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
        // Only the exact string "success" counts as success; any other result, including null,
        // shows the failure dialog.
        if (success == "success")
        {
            UIManager.Instance.OpenDialog("gui.settings.purchases_restored",
                "gui.genericPopup.success", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
        else
        {
            UIManager.Instance.OpenDialog("gui.settings.purchases_restore_fail",
                "gui.genericPopup.failed", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
    }

    private void SetRedeemCode(GameObject obj)
    {
        UIManager.Get(UIScreens.RedeemCodePopup).Open();
    }

    private void CallBackRedeemCode(string success)
    {
        ShopManager.RestorePurchasesEvent -= CallBackRedeemCode;

        if (success == "success")
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.RedeemedSuccessfully",
                        "gui.genericPopup.success", "gui.button.ok", null, DialogMood.Common, DialogType.other,null);
        }
        else
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.InvalidCode",
                 "gui.genericPopup.failed", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
    }

    private void SetLoginToFacebook(GameObject obj)
    {
        // The button's look is not refreshed here. UpdateFacebookLoginButton does that from
        // UpdateUI and the login event handlers.
        if (!FacebookManager.IsLoggedIn)
        {
            FacebookManager.Login(false);
        }
        else
        {
            FacebookManager.Logout();
        }
    }

    private void ClosePopup(GameObject obj)
    {
        //1.有没有打开界面 
        BaseUI gbui = UIManager.Instance.GetPreWindow();
        if (UIManager.Instance.HasPause(gbui.ID))
        {
            gbui.Open(true);
            UIManager.Instance.RemoveAtStack();
        }
        else
        {
            CloseAndNoOpenPreWind(false);
            UIManager.Instance.CurrentScreen = gbui;
        }
    }

    /// <summary>
    /// Builds the index list for SetValue. Index 5 (Facebook) is added only when fbState and
    /// IosSettingShow hold and closeGoogleFunction is off, and index 4 only when RedeemCode is on.
    /// Indices 1, 2 and 6 are always present.
    /// </summary>
    private string GetSetValue(bool fbState = true)
    {
        string values = "0-1-2-3-4-5-6";
        if (fbState && OnLineSetting.instance.IosSettingShow && !SingletonMonoBehaviour<Profile>.Instance.closeGoogleFunction)
        {
            if (OnLineSetting.instance.RedeemCode)
            {
                values = "1-2-4-5-6";
            }
            else
            {
                values = "1-2-5-6";
            }
        }
        else
        {
            if (OnLineSetting.instance.RedeemCode)
            {
                values = "1-2-4-6";
            }
            else
            {
                values = "1-2-6";
            }
        }
        // Any inner "-7-" or "-5-" is then cut out. "1-2-4-5-6" becomes "1-2-4-6" and "1-2-5-6"
        // becomes "1-2-6", so the returned string is one of those two, decided by RedeemCode.
        string tmp = "-7-";
        if (values.IndexOf(tmp) != -1)
        {
            values = values.Replace(tmp, "-");
        }
        tmp = "-5-";
        if (values.IndexOf(tmp) != -1)
        {
            values = values.Replace(tmp, "-");
        }
        return values;
    }

    public override void UpdateUI()
    {
        InitButtonEvents();
        UpdateMusicState();
        UpdateSoundState();
        // fbState is true unless GameVersionController returns true, in which case it is true only
        // while Game Center sign-in has not succeeded. UpdateFacebookLoginButton runs last and,
        // when logged in, lays the buttons out again with fbState false.
        SetValue = GetSetValue(LLParseManagerOURS.Instance.GameVersionController()  ? !SingletonMonoBehaviour<GameCenterManager>.Instance.GameCenterSuccess : true);
        UpdateFacebookLoginButton();
    }

    public override  void OnEnable()
    {
        // Events are added here and removed in OnDisable, so the popup reacts to login results
        // only while enabled, and re-enabling does not stack handlers.
        base.OnEnable();
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;
        LLParseManagerOURS.LoginCallBack += GameCenterLogin;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;
        LLParseManagerOURS.LoginCallBack -= GameCenterLogin;

    }

    private void GameCenterLogin()
    {
        // After a Game Center login, the list is rebuilt with fbState false, which leaves index 5
        // out.
        SetValue = GetSetValue(false);
        Debug.LogError("------------------------------");
    }

    private void UpdateFacebookLoginButton()
    {

        // The button state follows the SDK's FB.IsLoggedIn. When logged out, it shows the On image
        // and login text, enables the pulsing scale tween found from the Off image upward, and
        // sets the first-login hint from Profile.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            FacebookScale.gameObject.SetActive(true);//UITweenScale
            FacebookOn.gameObject.SetActive(true);
            FacebookOff.gameObject.SetActive(false);
            UITweenScale tmpScale = FacebookOff.GetComponentInParent<UITweenScale>();
            if (tmpScale)
            {
                tmpScale.enabled = true;
            }
            FacebookLogin.text = LocalisationManager.Instance.GetTextByKey("gui.popup.settings.loginfacebook");
            ShowFirstLoginButton();
        }
        else
        {
            FacebookScale.gameObject.SetActive(true);//UITweenScale
            // When logged in, the buttons are laid out again with fbState false before the icons
            // and text switch to logout.
            SetValue = GetSetValue(false);
            FacebookOn.gameObject.SetActive(false);
            FacebookOff.gameObject.SetActive(true);
            FacebookLogin.text = LocalisationManager.Instance.GetTextByKey("gui.popup.settings.logoutfacebook");
            FacebookFirstShow.gameObject.SetActive(false);
            UITweenScale tmpScale = FacebookOff.GetComponentInParent<UITweenScale>();
            if (tmpScale)
            {
                tmpScale.enabled = false;
            }
            // The tween is disabled and the parent's scale reset to one, so a pulse stopped
            // partway does not leave the button resized.
            FacebookOff.transform.parent.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Each of these wrappers only refreshes the Facebook button.
    /// </summary>
    private void FacebookFailLogin()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookSuccessLogin()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookLoginNetwork()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookLogout()
    {
        UpdateFacebookLoginButton();
    }
}
