/*
 * Shows a questionnaire screen whose questions QuestionnaireManager loads on Open, and allows one
 * submit until LLParseManagerOURS raises FeedImproperString, which enables sending again. Open
 * subscribes to that event and CloseAndNoOpenPreWind unsubscribes from it, so the two calls must
 * stay paired or the handler stays attached. Start wires four buttons. Close plays a position
 * tween forward, continue plays it in reverse, and quit opens the map screen. OpenTips runs a
 * short fade sequence on a tip image and its text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;
public class QuestionnaireUI : BaseUI {
    [SerializeField]private GameObject doneButton;
    [SerializeField]private GameObject closeButton;
    [SerializeField]private GameObject continueButton;
    [SerializeField]private GameObject quitButton;
    [SerializeField]public UITweenPosition closeTweenPosition;
    [SerializeField]private UITweenColor imageTweenColor;
    [SerializeField]private UITweenColor textTweenColor;
    /// <summary>
    /// Blocks repeated submits. A SubmitData call clears it, and it is set again on each Open and
    /// whenever FeedImproperString fires.
    /// </summary>
    private bool IsCanSend = true;
    public override void Open (bool isClosePreScreen = false) {
        base.Open (isClosePreScreen);
        IsCanSend = true;
        LLParseManagerOURS.FeedImproperString+=FeedImproperString;
        QuestionnaireManager.Instance.LoadQuestions(this);
    }

    private void Start () {
        UIEventListener.Get (doneButton).onClick += OnSubmitData;
        UIEventListener.Get (closeButton).onClick += OnOpenClose;
        UIEventListener.Get (continueButton).onClick += OnContinue;
        UIEventListener.Get (quitButton).onClick += OnQuit;
    }


    void FeedImproperString()
    {
        IsCanSend = true;
    }

    private void OnQuit(GameObject go)
    {
        UIManager.Get(UIScreens.MapUI).Open(true);
        return;
    }

    private void OnSubmitData(GameObject obj)
    {
        if (IsCanSend) {
            QuestionnaireManager.Instance.SubmitData(obj);
            IsCanSend = false;
        }
    }
    private void OnOpenClose(GameObject obj)
    {
        closeTweenPosition.PlayForward();
    }
    private void OnContinue(GameObject obj)
    {
        closeTweenPosition.PlayReverse();
    }
    public override void UpdateUI () {
    }
    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true) {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        closeTweenPosition.PlayReverse();
        LLParseManagerOURS.Instance.GetSortID();
        LLParseManagerOURS.FeedImproperString-=FeedImproperString;
    }
    public void OpenTips()
    {
        StartCoroutine(OpenTipsIEnumerator());
    }
    /// <summary>
    /// Plays both colour tweens in reverse and waits about one second of frame time, then plays
    /// them forward. The image object is switched off during the second wait.
    /// </summary>
    IEnumerator OpenTipsIEnumerator()
    {
        imageTweenColor.gameObject.SetActive(true);
        imageTweenColor.PlayReverse();
        textTweenColor.PlayReverse();
        float time = 0.0f;
        while(time < 1.0f)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        imageTweenColor.PlayForward();
        textTweenColor.PlayForward();
        time = 0.0f;
        while(time < 1.0f)
        {
            time += Time.deltaTime;
            imageTweenColor.gameObject.SetActive(false);
            yield return 0;
        }
        yield break;
    }
}
