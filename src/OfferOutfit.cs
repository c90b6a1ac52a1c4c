using UnityEngine;

/// <summary>
/// An outfit offer: try the gun in the next run, or buy it.
/// </summary>
public class OfferOutfit : Offer
{
	private const string OFFERED_GUN_KEY = "OfferedGunId";

	[SerializeField]
	private GunID offeredGunId;

	public GunID OfferedGunId
	{
		get { return offeredGunId; }
	}

	public override void ChooseOffer()
	{
		switch (OfferType)
		{
		case OfferType.OutfitTest:
			CustomPlayerPrefs.SetInt(OFFERED_GUN_KEY, (int)offeredGunId, true);
			SingletonMonoBehaviour<GunViewController>.Instance.ApplayOfferedWeapon(true, offeredGunId);
			break;
		case OfferType.OutfitSupperBuy:
			SingletonMonoBehaviour<GunViewController>.Instance.ChooseGunID(offeredGunId);
			UIManager.Get(UIScreens.BuyRolePopup).Open(false);
			break;
		default:
			base.ChooseOffer();
			break;
		}
	}
}
