using UnityEngine;

/// <summary>
/// A result-screen button for the offer of its type; clicking it chooses the offer.
/// </summary>
public class GUIOfferButton : MonoBehaviour
{
	[SerializeField]
	private OfferType offerType;

	public Offer LinkedOffer
	{
		get { return SingletonMonoBehaviour<OfferManager>.Instance.GetOfferByType(offerType); }
	}

	private void Start()
	{
		UIEventListener.Get(gameObject).onClick += OnClick;
	}

	private void OnClick(GameObject obj)
	{
		if (LinkedOffer != null)
		{
			LinkedOffer.ChooseOffer();
		}
	}
}
