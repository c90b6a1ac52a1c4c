public enum OfferEventType
{
	Video,
	Invite
}
