/*
 * Shows the remaining time of the gift offer's OfferTimer in two texts and lets the player toggle
 * local notifications. Update polls the timer each frame while the offer uses a timer. isInit
 * works as an edge flag: the expiry actions (clearing the second text, starting the scale tween,
 * calling EventAction with false) run once when the time reaches zero, and are undone once when
 * time appears again, which stops the tween and restores scale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIOfferTimer : MonoBehaviour
{
    [SerializeField]
    private Text timer;
    [SerializeField]
    private Text timer2;
	[SerializeField]
	private Button NotiftyButton;
	[SerializeField]
	private GameObject OnNoitfyObj;

    private OfferTimer offerTimer;

    [SerializeField]
    private UITweenScale tweenScale;

    public System.Action<bool> EventAction;

    /// <summary>
    /// Read fresh from OfferManager on every access rather than cached.
    /// </summary>
    private Offer LinkedOffer { get { return SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer; } }

	void Start ()
	{
		NotiftyButton.onClick.AddListener (NotifyPlayer);
		// offerTimer is taken from the gift offer's own GameObject, so Update depends on that
		// offer carrying an OfferTimer component.
		offerTimer = LinkedOffer.gameObject.GetComponent<OfferTimer> ();
		OnNoitfyObj.gameObject.SetActive (SingletonMonoBehaviour<Profile>.Instance.IsLocalNotificationsEnable);
	}

    /// <summary>
    /// Starts true so the first frame that sees zero time runs the expiry actions.
    /// </summary>
    private bool isInit = true;

	void OnEnable ()
	{
        if (SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.CurrentState == OfferState.Timer)
        {
            // Clearing here only blanks the text until the next Update writes the remaining time
            // again.
            timer2.text = null;
        }
	}

    void Update()
    {
        if (LinkedOffer != null && LinkedOffer.IsUseTimer)
        {
            if (offerTimer.LeftTime == TimeSpan.Zero)
            {
                if (isInit == true)
                {
                    isInit = false;
                    timer2.text = null;

                    if (tweenScale != null)
                    {
                        tweenScale.enabled = true;
                    }

                    if (EventAction != null) EventAction(false);
                }
            }
            else
            {
                // Both texts get the same string while time remains.
                timer2.text = timer.text = timerString(offerTimer.LeftTime);

                if(isInit == false)
                {
                    isInit = true;
                    if (tweenScale != null)
                    {
                        tweenScale.enabled = false;
                        tweenScale.transform.localScale = Vector3.one;
                    }
                }
            }
        }
    }

    private void NotifyPlayer()
    {
		// Toggles the stored preference and mirrors it on the indicator object.
		SingletonMonoBehaviour<Profile>.Instance.IsLocalNotificationsEnable = !SingletonMonoBehaviour<Profile>.Instance.IsLocalNotificationsEnable;
		OnNoitfyObj.gameObject.SetActive (SingletonMonoBehaviour<Profile>.Instance.IsLocalNotificationsEnable);
    }

    /// <summary>
    /// Uses the Hours component, so whole days are dropped: 1 day 2 h 3 min 4 s shows as
    /// "02:03:04".
    /// </summary>
    string timerString(TimeSpan leftTime)
    {
        return DecimalString(leftTime.Hours) + ":" + DecimalString(leftTime.Minutes) + ":" + DecimalString(leftTime.Seconds);
    }

    string DecimalString(int param)
    {
        // Pads single digits to two: 7 gives "07", 12 gives "12".
        return (param < 10 ? "0" : string.Empty) + param.ToString();
    }
}
