/*
 * Feedback form that sends an email address and a message through LLParseManagerOURS and reports
 * the result in a dialog. IsSend blocks repeat sends from the moment a request goes out. It is
 * cleared when the server answers with an error or an improper-string result, or when UpdateUI
 * resets the form. A success result closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FeedbackPopup : BaseUI
{
    [SerializeField]
    private GameObject SendButton;

    [SerializeField]
    private InputField fieldEmail;

    [SerializeField]
    private InputField fieldContack;

    [SerializeField]
    private GameObject EmailError;

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private ShowDialog DialogObj;

    /// <summary>
    /// True while a request is in flight, so further taps on send are ignored.
    /// </summary>
    private bool IsSend = false;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(SendButton).onClick = SendContackMes;
        UIEventListener.Get(CloseButton).onClick = CloseThisPopup;
        fieldContack.text = " ";
        fieldContack.placeholder.enabled = true;
        EmailError.SetActive(false);

    }


    public void IniteFeedBack()
    {
        fieldEmail.text =string.Empty;
        fieldContack.text = string.Empty;
        EmailError.SetActive(false);
    }

    private void OnEnable()
    {
        LLParseManagerOURS.FeedBackSuccess += FeedBackSuccess;
        LLParseManagerOURS.FeedBackError += FeedBackError;
        LLParseManagerOURS.FeedImproperString += FeedImproperString;
    }

    private void OnDisable()
    {
        LLParseManagerOURS.FeedBackSuccess -= FeedBackSuccess;
        LLParseManagerOURS.FeedBackError -= FeedBackError;
        LLParseManagerOURS.FeedImproperString -= FeedImproperString;
    }

    private void FeedImproperString()
    {
        // An improper-string result reopens sending, as a FeedBackError result does.
        IsSend = false;
    }
    private void SendContackMes(GameObject obj)
    {
        
        if (IsSend)
        {
            return;
        }
        string strEmail = fieldEmail.text;
        string str = fieldContack.text;

        // Both fields must be non-empty; otherwise dialog 2 is shown and nothing is sent, as
        // against 0 for success and 1 for error.
        if (!strEmail.Equals(string.Empty)&&!str.Equals(string.Empty))
        {
            // When offline, a connection dialog opens and IsSend stays false, so the player can
            // try again.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common,
                   DialogType.other);
                return;
                    
            }
            LLParseManagerOURS.Instance.UserFeedBack(strEmail, str);
            // Set after the request call; only the result events or UpdateUI can allow sending
            // again.
            IsSend = true;
        }
        else
        {
            DialogObj.Show(2);
        }
    }

    private void CloseThisPopup(GameObject obj)
    {
        this.CloseAndNoOpenPreWind();
    }

    void FeedBackSuccess()
    {
        EmailError.SetActive(false);
        DialogObj.Show(0);
        // IsSend is not cleared on success; UpdateUI clears it and empties the fields.
        this.CloseAndNoOpenPreWind();
    }

    void FeedBackError()
    {
        IsSend = false;
        DialogObj.Show(1);
    }
    public override void UpdateUI()
    {
        IsSend = false;
        IniteFeedBack();
    }
}
