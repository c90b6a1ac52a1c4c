using System;
using System.Collections.Generic;

/// <summary>
/// Holds the offers (Resources/Offers/offers) and hands on their state changes and the events that win
/// them.
/// </summary>
public class OfferManager : SingletonMonoBehaviour<OfferManager>
{
	public static event Action<Offer> OnCurrentOfferChangeStateEvent;

	private List<Offer> offers;

	public Offer GiftOffer
	{
		get { return GetOfferByType(OfferType.Gift); }
	}

	protected override void Awake()
	{
		base.Awake();
		offers = PrefabData.Create<Offer>(transform, "Offers/offers");
		foreach (Offer offer in offers)
		{
			offer.Init();
		}
	}

	public Offer GetOfferByType(OfferType type)
	{
		return offers.Find(x => x.OfferType == type);
	}

	public List<Offer> GetOutfitList()
	{
		return offers.FindAll(x => x is OfferOutfit);
	}

	/// <summary>
	/// A watched video wins the advertisement offer, sent invites the invite offer.
	/// </summary>
	public void LogEvent(OfferEventType eventType, bool success)
	{
		if (!success)
		{
			return;
		}
		Offer offer = GetOfferByType(eventType == OfferEventType.Video ? OfferType.Advertisement : OfferType.FacebookInvite);
		if (offer != null)
		{
			offer.Win();
		}
	}

	public void FireOfferChangeState(Offer offer)
	{
		if (OnCurrentOfferChangeStateEvent != null)
		{
			OnCurrentOfferChangeStateEvent(offer);
		}
	}
}
