/*
 * Renders one offer button of the game-over screen from an Offer. ShowOfferItem stores the offer
 * and calls OfferButtonUpdate, which picks a ShowOffer layout from the offer's type and state and
 * passes it to GiftStateShow. GiftStateShow then toggles the child objects, texts and icon. The
 * Button component is re-enabled on each update and disabled again for states that cannot be acted
 * on, which is how NewOfferButton.ChooseOffer knows to ignore a tap. CanAddAni reports whether the
 * item is free of a running timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferItem : MonoBehaviour
{
    /// <summary>
    /// Set by ShowOfferItem; NewOfferButton.ChooseOffer reads it to act on a tap.
    /// </summary>
    [HideInInspector]
    public Offer CurrentOffer;
    [SerializeField] GameObject priceIcon;
    [SerializeField] Text priceText;
    [SerializeField] GameObject FreeIcon;
    [SerializeField] Text TryText;
    [SerializeField] GameObject offerbuy;
    [SerializeField] Text offerbuyText;
    [SerializeField] GameObject Notifyme;
    [SerializeField] GameObject TimeText;
    [SerializeField] GameObject NotifyButton;
    [SerializeField] GameObject Received;
    [SerializeField] GameObject ReceivedText;
    [SerializeField] GameObject LoginButton;
    [SerializeField] public Text textPurchased;
    [SerializeField] GameObject SentInviteButton;
    [SerializeField] GameObject FirstLoginRole;
    [SerializeField]
    public GameObject ShowPrice;
    public Image offerIcon;

    /// <summary>
    /// Any UITweenScale left on the item is destroyed immediately and the scale is put back to one,
    /// so the item is shown at full size.
    /// </summary>
    public void ShowOfferItem(Offer _currentOffer)
    {
        
        CurrentOffer = _currentOffer;
        OfferButtonUpdate(CurrentOffer);
        UITweenScale uts = this.gameObject.GetComponent<UITweenScale>();
        if (uts != null)
        {
            DestroyImmediate(uts);
            this.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    #region 其他
    /// <summary>
    /// Each call first re-enables the Button and hides the first-login and invite objects, so a
    /// reused item does not keep the previous offer's state. The cases below disable the Button
    /// again where needed; unlisted types get only this reset.
    /// </summary>
    void OfferButtonUpdate(Offer _offer)
    {
        FirstLoginRole.gameObject.SetActive(false);
        SentInviteButton.gameObject.SetActive(false);
        GetComponent<Button>().enabled = true;
        switch (_offer.OfferType)
        {
            case OfferType.Gift:
                if (_offer.CurrentState == OfferState.Proposal)
                {
                    TryText.text = string.Empty;
                    FreeIcon.GetComponent<Text>().text = (LocalisationManager.Instance.GetTextByKey("offer.text.proposal.prize"));
                    GiftStateShow(ShowOffer.FreeGift, "free gift");
                }
                else if (_offer.CurrentState == OfferState.Timer)
                {
                    GetComponent<Button>().enabled = false;
                    // The timer text is a fixed string, not the offer's remaining time.
                    GiftStateShow(ShowOffer.TimerGift, "00:08:00");
                }
                break;
            case OfferType.Advertisement:
                // Any advertisement state other than Proposal is shown as received and cannot be
                // tapped.
                if (_offer.CurrentState != OfferState.Proposal)
                {
                    GetComponent<Button>().enabled = false;
                    GiftStateShow(ShowOffer.ReceivedText, "+1");
                }
                else
                {
                    GiftStateShow(ShowOffer.ReceivedGift, "1");
                }
                break;
            case OfferType.FacebookLogin:
                LoginButton.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.map.button.login");
                // GiftStateShow hides LoginButton, so updateButton must run after it to show the
                // login button when FirstLoginFacebook returns true.
                GiftStateShow(ShowOffer.ReceivedGift, "10");
                updateButton();
                break;
            case OfferType.FacebookInvite:
                GiftStateShow(ShowOffer.ReceivedGift, "+10");
                LoginButton.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.map.button.login");

                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                // Invite rows show the invite button and hide the price icon that ReceivedGift
                // just turned on, so the order of these calls matters.
                SentInviteButton.gameObject.SetActive(true);
                priceIcon.SetActive(false);
                break;
            case OfferType.OutfitTest:
                FreeIcon.GetComponent<Text>().text = (LocalisationManager.Instance.GetTextByKey("offer.text.proposal.outfit.try"));
                TryText.text = LocalisationManager.Instance.GetTextByKey("gui.boosters.use");
                GiftStateShow(ShowOffer.FreeGift, "try it", "free");
                break;
            case OfferType.OutfitSupperBuy:
                // Only the Buy state, which NewOfferButton sets after a successful purchase, shows
                // the owned look and blocks taps.
                if (_offer.CurrentState == OfferState.Buy)
                {
                    GetComponent<Button>().enabled = false;
                    GiftStateShow(ShowOffer.OfferYour, string.Empty);
                }
                else
                {
                    FreeIcon.GetComponent<Text>().text = (LocalisationManager.Instance.GetTextByKey("gui.heroes.button.get"));
                    GiftStateShow(ShowOffer.OfferBuy, "get");
                }
                break;
        }
        
    }
    public enum ShowOffer
    {
        FreeGift = 0,//提供免费的
        TimerGift = 1,//计时状态
        ReceivedGift=2,//领取的按钮
        ReceivedText=3,//领取的文字
        OfferBuy = 4,//购买
        OfferYour=5,//已拥有的
    }
    /// <summary>
    /// Every call first hides the login button and owned text and restores an opaque white
    /// background, then enables the children for one state. OfferYour and the two dimmed states
    /// leave the children they do not touch as they were.
    /// </summary>
    public void GiftStateShow(ShowOffer _offer,string _showString,string _try="")
    {
        LoginButton.gameObject.SetActive(false); 
        offerbuyText.gameObject.SetActive(false);
        Image image = this.GetComponent<Image>();
        image.color =new Color(1,1,1,1);
        switch (_offer)
        {
            case ShowOffer.FreeGift:
                ShowPrice.SetActive(true);
                Notifyme.SetActive(false);
                Received.SetActive(false);
                priceIcon.gameObject.SetActive(false);
                FreeIcon.gameObject.SetActive(true);
                offerbuy.SetActive(false);
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                break;
            case ShowOffer.TimerGift:
                image.color = new Color(0, 0, 0, 0.3f);
                ShowPrice.SetActive(false);
                Notifyme.SetActive(true);
                TimeText.GetComponent<Text>().text = _showString;
                // Assignment rather than +=, so repeated timer renders keep a single handler.
                UIEventListener.Get(NotifyButton).onClick = SendNotify;
                Received.SetActive(false);
                break;
            case ShowOffer.ReceivedGift:
                ShowPrice.SetActive(true);
                Notifyme.SetActive(false);
                Received.SetActive(false);
                priceIcon.gameObject.SetActive(true);
                // The price gets a leading plus, so "1" is shown as "+1".
                priceText.text = "+"+_showString;
                FreeIcon.gameObject.SetActive(false);
                offerbuy.SetActive(false);
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                break;
            case ShowOffer.ReceivedText:
                image.color = new Color(0, 0, 0, 0.3f);
                ShowPrice.SetActive(false);
                Notifyme.SetActive(false);
                Received.SetActive(true);
                ReceivedText.GetComponent<Text>().text = _showString;
                break;
            case ShowOffer.OfferBuy:
                ShowPrice.SetActive(true);
                Notifyme.SetActive(false);
                Received.SetActive(false);
                priceIcon.gameObject.SetActive(false);
                FreeIcon.gameObject.SetActive(true);
                // _try defaults to an empty string, so OfferBuy clears TryText unless a value is
                // passed.
                TryText.text = _try;
                offerbuy.SetActive(true);
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                break;
            case ShowOffer.OfferYour:
                GetComponent<Image>().color = new Color(0, 0, 0, 0.4f);
                offerbuyText.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Shows the login button in place of the price icon when the profile's FirstLoginFacebook
    /// check returns true, and the reverse otherwise.
    /// </summary>
    private void updateButton()
    {
        if (SingletonMonoBehaviour<Profile>.Instance.FirstLoginFacebook())
        {
            priceIcon.SetActive(false);
            LoginButton.SetActive(true);
        }
        else
        {
            priceIcon.SetActive(true);
            LoginButton.SetActive(false);
        }
    }

    void SendNotify(GameObject obj)
    {

    }
    #endregion
    #region 计时和刷新时间

    /// <summary>
    /// With an offer, this is true unless the offer is in Timer state with a timer whose LeftTime
    /// is not zero; a timer at zero counts as ready. Without an offer, the item's own active flag
    /// decides.
    /// </summary>
    public bool CanAddAni
    {
        get
        {
            if(CurrentOffer!=null)
            {
                if (CurrentOffer.CurrentState != OfferState.Timer || CurrentOffer.OfferTimer == null||(CurrentOffer.OfferTimer != null && CurrentOffer.OfferTimer.LeftTime == System.TimeSpan.Zero))
                {
                    return true;
                }
                else
                    return false;
            }

            return gameObject.activeSelf;
        }
    }
    #endregion
}
