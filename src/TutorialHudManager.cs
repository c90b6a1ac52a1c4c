/*
 * A singleton that drives the tutorial overlay. ShowHint arranges an arrow and a finger swipe
 * between preset positions for a direction, or the fingers-swapping animation for Shoot, lifts the
 * message and plays a matching voiceover; HideHint clears these again. Messages are localization
 * keys, shown either directly or through a coroutine that counts delay and display time only while
 * the game is running. That coroutine reports its outcome through the static OnMessageShown.
 * currentMessage tracks what is on screen so an older timed message can tell it was replaced.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHudManager : SingletonMonoBehaviour<TutorialHudManager>
{
    /// <summary>
    /// Endpoints handed to the finger swipe: the vertical ones for Slide and Jump, the horizontal
    /// ones for the strafes.
    /// </summary>
    [SerializeField]
    private UnityEngine.Vector3 upPosition;
    [SerializeField]
    private UnityEngine.Vector3 downPosition;
    [SerializeField]
    private UnityEngine.Vector3 leftPosition;
    [SerializeField]
    private UnityEngine.Vector3 rightPosition;
    [SerializeField]
    private UnityEngine.Vector3 arrowStrafePosition;
    [SerializeField]
    private UnityEngine.Vector3 arrowSlidePosition;

    /// <summary>
    /// Passed to the finger swipe control once, in Start.
    /// </summary>
    [SerializeField]
    private float animationDuration;

    [SerializeField]
    private UnityEngine.Vector2 textBackBorderDimension;
    /// <summary>
    /// The height along local up to which every shown hint lifts the message root; HideMessage
    /// returns it to zero.
    /// </summary>
    [SerializeField]
    private float tutorialMessageOffset = 400;

    [SerializeField]
    private Text text;
    /// <summary>
    /// The display time used when a timed message gets a negative show time, which the two-argument
    /// ShowMessageByTime always passes.
    /// </summary>
    [SerializeField]
    private float timeToShowText;

    [SerializeField]
    private GameObject textRoot;
    [SerializeField]
    private Transform arrowTransform;

    [SerializeField]
    private FingersSwappingControl fingerSwappingControl;
    [SerializeField]
    private FingerSwipeControl fingerSwipeControl;

    private bool isFingersSwapping;
    private bool isMessageVisible;

    /// <summary>
    /// Holds the key of the message on screen, or is empty when hidden. WaitAndCloseMessage
    /// compares it to see whether its message was replaced.
    /// </summary>
    private string currentMessage = string.Empty;

    public UnityEngine.Vector3 MessageOffset
    {
        get
        {
            return textRoot.transform.localPosition;
        }
        set
        {
            if (textRoot)
                textRoot.transform.localPosition = value;
        }
    }

    private bool IsMessageVisible
    {
        get
        {
            return isMessageVisible;
        }
        set
        {
            isMessageVisible = value;
            if (textRoot)
                textRoot.SetActive(isMessageVisible);
        }
    }

    /// <summary>
    /// Every assignment calls Show or Hide, even when the value is unchanged. A missing control
    /// only leaves the flag set.
    /// </summary>
    private bool IsFingersSwapping
    {
        get
        {
            return isFingersSwapping;
        }
        set
        {
            isFingersSwapping = value;

            if (value)
            {
                if (fingerSwappingControl)
                    fingerSwappingControl.Show();
            }
            else
            {
                if (fingerSwappingControl)
                    fingerSwappingControl.Hide();
            }
        }
    }

    /// <summary>
    /// Raised once per timed message: true when it ran to its end and was still on screen, false
    /// when it was cut short, replaced or cancelled. ShowMessage and HideMessage on their own never
    /// raise it.
    /// </summary>
    public static event Action<TutorialMessageEventArgs> OnMessageShown;

    /// <summary>
    /// Initializes the swipe control with the animation duration before hiding it, then resets the
    /// hint and message state so nothing shows at launch.
    /// </summary>
    private void Start()
    {
        if (fingerSwipeControl)
        {
            fingerSwipeControl.Initialize(animationDuration);
            fingerSwipeControl.Hide();
        }

        IsFingersSwapping = false;
        HideHint();
        HideMessage();
    }

    /// <summary>
    /// Directional hints differ only in arrow rotation, arrow position and the order of the swipe
    /// endpoints. Slide rotates 180 degrees and passes up then down; Jump uses 0 with down then up;
    /// StrafeLeft uses 90 with right then left; StrafeRight uses 270 with left then right. Shoot
    /// only lifts the message and starts the fingers swapping. Other types show nothing.
    /// </summary>
    public void ShowHint(TutorialHintType hintType)
    {
        switch (hintType)
        {
            case TutorialHintType.Slide:
                {
                    arrowTransform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 180);
                    arrowTransform.localPosition = arrowSlidePosition;
                    fingerSwipeControl.Show(upPosition, downPosition);
                    arrowTransform.gameObject.SetActive(true);
                    MessageOffset = UnityEngine.Vector3.up * tutorialMessageOffset;
                    break;
                }
            case TutorialHintType.Jump:
                {
                    arrowTransform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
                    arrowTransform.localPosition = arrowSlidePosition;
                    fingerSwipeControl.Show(downPosition, upPosition);
                    arrowTransform.gameObject.SetActive(true);
                    MessageOffset = UnityEngine.Vector3.up * tutorialMessageOffset;
                    break;
                }
            case TutorialHintType.StrafeLeft:
                {
                    arrowTransform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 90);
                    arrowTransform.localPosition = arrowStrafePosition;
                    fingerSwipeControl.Show(rightPosition, leftPosition);
                    arrowTransform.gameObject.SetActive(true);
                    MessageOffset = UnityEngine.Vector3.up * tutorialMessageOffset;
                    break;
                }
            case TutorialHintType.StrafeRight:
                {
                    arrowTransform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 270);
                    arrowTransform.localPosition = arrowStrafePosition;
                    fingerSwipeControl.Show(leftPosition, rightPosition);
                    arrowTransform.gameObject.SetActive(true);
                    MessageOffset = UnityEngine.Vector3.up * tutorialMessageOffset;
                    break;
                }
            case TutorialHintType.Shoot:
                {
                    MessageOffset = UnityEngine.Vector3.up * tutorialMessageOffset;
                    IsFingersSwapping = true;
                    break;
                }

            default: break;
        }

        // A type without a voiceover name gives an empty string, so nothing is played.
        string heroSpeechEvent = GetHeroSpeechEventForHint(hintType);
        if (!String.IsNullOrEmpty(heroSpeechEvent))
        {
            SingletonMonoBehaviour<VoiceoverManager>.Instance.Play(heroSpeechEvent);
        }
    }

    /// <summary>
    /// Each part is checked before hiding, so calling this with nothing shown, or with unassigned
    /// references, does nothing.
    /// </summary>
    public void HideHint()
    {
        if (arrowTransform)
            arrowTransform.gameObject.SetActive(false);

        if (IsFingersSwapping)
            IsFingersSwapping = false;

        if (fingerSwipeControl)
            if (fingerSwipeControl.IsSwiping)
                fingerSwipeControl.Hide();
    }

    /// <summary>
    /// A null or empty key is ignored and leaves the current message in place. Otherwise the
    /// localized text is shown and the key becomes currentMessage.
    /// </summary>
    public void ShowMessage(string message)
    {
        if (!String.IsNullOrEmpty(message))
        {
            SetUpText(message);
            IsMessageVisible = true;
            currentMessage = message;
        }
    }

    /// <summary>
    /// Resetting the offset means the next message appears unlifted unless a hint lifts it again.
    /// </summary>
    public void HideMessage()
    {
        IsMessageVisible = false;
        currentMessage = string.Empty;
        MessageOffset = UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// An empty key starts nothing and raises no OnMessageShown.
    /// </summary>
    public void ShowMessageByTime(string message, float delay, float showTime)
    {
        if (!String.IsNullOrEmpty(message))
        {
            StartCoroutine(WaitAndCloseMessage(message, delay, showTime));
        }
    }

    /// <summary>
    /// Passes -1 so the coroutine falls back to timeToShowText. A call with only a key shows the
    /// message within the call, since a zero delay skips the waiting loop.
    /// </summary>
    public void ShowMessageByTime(string message, float delay = 0)
    {
        if (!String.IsNullOrEmpty(message))
        {
            ShowMessageByTime(message, delay, -1);
        }
    }

    private void SetUpText(string message)
    {
        text.text = LocalisationManager.Instance.GetTextByKey(message);
    }

    /// <summary>
    /// For example, delay 1 and showTime -1 with timeToShowText 3 show the message after one second
    /// of running time and close it three running seconds later. In any state other than running or
    /// menu, both timers hold still.
    /// </summary>
    private IEnumerator WaitAndCloseMessage(string message, float delay, float showTime = -1)
    {
        if (showTime < 0)
        {
            showTime = timeToShowText;
        }

        float timer = 0;
        // The message is shown by this coroutine once the delay has elapsed, then timed and closed.
        while (timer < delay)
        {
            // Reaching the menu before the delay ends cancels the message without ever showing it.
            if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
            {
                timer += UnityEngine.Time.deltaTime;
            }
            else if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.Menu)
            {
                FireOnMessageShown(message, false);
                yield break;
            }

            yield return null;
        }

        ShowMessage(message);

        timer = 0;
        while (timer < showTime)
        {
            if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
            {
                timer += UnityEngine.Time.deltaTime;
            }
            else if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.Menu || SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
            {
                HideMessage();
                FireOnMessageShown(message, false);
                yield break;
            }

            yield return null;
        }

        // If another ShowMessage replaced this key in the meantime, the newer message is left
        // visible and only a failure is reported.
        if (currentMessage.Equals(message))
        {
            HideMessage();
            FireOnMessageShown(message, true);
        }
        else
        {
            FireOnMessageShown(message, false);
        }
    }

    private void FireOnMessageShown(string message, bool withSuccess)
    {
        if (OnMessageShown != null)
        {
            OnMessageShown(new TutorialMessageEventArgs(message, withSuccess));
        }
    }

    /// <summary>
    /// Maps each hint type to its voiceover event name; unlisted types give an empty string.
    /// </summary>
    string GetHeroSpeechEventForHint(TutorialHintType hintType)
    {
        string heroSpeechEvent = string.Empty;
        switch (hintType)
        {
            case TutorialHintType.Slide:
                heroSpeechEvent = "tutorial-slide";
                break;
            case TutorialHintType.Jump:
                heroSpeechEvent = "tutorial-jump";
                break;
            case TutorialHintType.StrafeLeft:
                heroSpeechEvent = "tutorial-left";
                break;
            case TutorialHintType.StrafeRight:
                heroSpeechEvent = "tutorial-right";
                break;
            case TutorialHintType.Shoot:
                heroSpeechEvent = "tutorial-shoot";
                break;
        }

        return heroSpeechEvent;
    }
}
