/*
 * The in-game HUD screen, built on BaseUI. Open shows the props panel and, once past the
 * first-launch level start, the screen position widget. StartProps then waits for three seconds of
 * running time before raising OnShown and tweening the widget away. UpdateUI resets per-run state
 * and switches between the endless distance counter and the level star display. Closing clears
 * in-game messages, and the pause button opens the pause screen only while running without a full
 * collision.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class GameUI : BaseUI
{
    [SerializeField] GameObject pauseDone;
    [SerializeField] GameObject daillyDone;

    [SerializeField] InGameMessageController messageController;
    [SerializeField] UIScreenPosition screenPos;
    [SerializeField] GameObject objProps;
    [SerializeField] GameObject objLeveStar;
    [SerializeField] ChallgeControl challgeControl;
    [SerializeField] GUIComboView comboView;
    public static event Action OnShown;

    void Start()
    {
        UIEventListener.Get(pauseDone).onClick += PauseButtonOnClick;
    }

    void DaillyButtonOnClick(GameObject go)
    {
        var collectedLength = DailyBonusManager.Instance.CollectedWord.Length;
        var wordLength = DailyBonusManager.Instance.CurrentWord.Length;
        var charArray = DailyBonusManager.Instance.CurrentWord.ToCharArray();
        // Appends the next letter of CurrentWord. With a five-letter word and two letters
        // collected, charArray[2] is added, and the guard keeps the index in range.
        if (collectedLength < wordLength)
        {
            DailyBonusManager.Instance.CollectedWord += charArray[collectedLength];

            var messageInfo = InGameMessageController.Instance.CreateMessageWithType(InGameMessageType.DailyBonus);

            if (messageInfo != null)
            {
                var _messageItem = messageInfo as InGameMessageDailyBonus;
                if (DailyBonusManager.Instance.IsDailyBonusComplete)
                {
                    _messageItem.TitleText.text = LocalisationManager.Instance.GetTextByKey("gui.hud.collected");
                    _messageItem.TitleText.color = Color.gray;
                }
                else
                {
                    _messageItem.TitleText.text = LocalisationManager.Instance.GetTextByKey("gui.hud.dailyBonus");
                    _messageItem.TitleText.color = Color.blue;
                }

                _messageItem.SowLetters();

                InGameMessageController.Instance.ShowMessage(messageInfo);
            }
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Subscribing here and unsubscribing in OnDisable keeps CloseGameUI attached once per
        // enable.
        OnClose += CloseGameUI;
    }

    public override void OnDisable()
    {
        OnClose -= CloseGameUI;

        base.OnDisable();
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        objProps.SetActive(true);
        screenPos.gameObject.SetActive(Profile.Instance.FirstLaunchState >= FirstLaunch.LevelStarted);

        StartCoroutine(StartProps());
    }

    IEnumerator StartProps()
    {
        float time = 0;
        Actor.Instance.TouchActive = true;

        // Time accumulates only while running, so pauses lengthen the wait, and each pass yields
        // one frame.
        while (time < 3)
        {
            if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
            {
                time += Time.deltaTime;
            }
            yield return 0;
        }

        if (OnShown != null)
            OnShown();

        screenPos.tween.PlayReverse();
        // Gives the reverse tween 0.4 s before the props object is hidden.
        yield return new WaitForSeconds(0.4f);
        objProps.SetActive(false);
    }

    void CloseGameUI(BaseUI obj)
    {
        if (messageController != null)
        {
            messageController.ClearMessage();
        }
    }

    public override void UpdateUI()
    {
        Profile.Instance.HasVideoSaveMeInRun = false;

        // close runs first, so the distance counter is hidden and zeroed in every mode, and
        // endless mode then reshows it through Init.
        challgeControl.close();

        if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
        {
            objLeveStar.SetActive(false);
            challgeControl.Init();
        }
        else
        {
            objLeveStar.SetActive(true);
        }

        comboView.updatePlayerComboText();
    }
    
    void PauseButtonOnClick(GameObject obj)
    {
		// Returns without opening the pause screen during a full collision or in any state other
		// than running.
		if (SingletonMonoBehaviour<Actor>.Instance.isFullCollided || 
		    GameStateMachine.Instance.CurrentState != GameState.IsRunning)
			return;
        UIManager.Get(UIManager.Instance.PauseScreens()).Open(false);
    }
}
