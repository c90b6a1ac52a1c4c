/// <summary>
/// Something an offer gives: its value and what it would cost in the shop.
/// </summary>
public abstract class OfferReward
{
	protected float value;
	protected int publicPrice;

	protected OfferReward(float value, int publicPrice)
	{
		this.value = value;
		this.publicPrice = publicPrice;
	}

	public abstract string Description { get; }

	public abstract string IconName { get; }

	public abstract void ApplyReward();
}
