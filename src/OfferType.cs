public enum OfferType
{
	Gift,
	Advertisement,
	FacebookLogin,
	FacebookInvite,
	OutfitTest,
	OutfitSupperBuy
}
