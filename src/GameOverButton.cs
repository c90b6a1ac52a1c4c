using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of the result screen's button row; an offer button also carries its offer.
/// </summary>
public class GameOverButton : MonoBehaviour
{
	public GameOverButtoType buttoType;
	public Action<GameOverButton> eventCallBack;

	[SerializeField]
	private Text label;

	public Offer CurrentOffer { get; private set; }

	private void Start()
	{
		UIEventListener.Get(gameObject).onClick += OnClick;
	}

	/// <summary>
	/// The video slot chooses the advertisement offer (its video plays), the share slot shares the run's result.
	/// </summary>
	private void OnClick(GameObject button)
	{
		if (buttoType == GameOverButtoType.EVENT_VIDEO)
		{
			CurrentOffer = SingletonMonoBehaviour<OfferManager>.Instance.GetOfferByType(OfferType.Advertisement);
			CurrentOffer.ChooseOffer();
		}
		else if (buttoType == GameOverButtoType.EVENT_SHARE)
		{
			SingletonMonoBehaviour<ShareResultManager>.Instance.ShareResult();
		}
		if (eventCallBack != null)
		{
			eventCallBack(this);
		}
	}

	public void InitButton(GameOverButtoType type, Offer offer, string text, bool isBuy)
	{
		buttoType = type;
		CurrentOffer = offer;

		OfferItem offerItem = GetComponent<OfferItem>();
		if (offerItem != null)
		{
			offerItem.ShowOfferItem(offer);
		}
		SetText(text);
	}

	public void SetText(string text)
	{
		label.text = text;
	}
}
