/// <summary>
/// Something an offer gives, and its value.
/// </summary>
public abstract class OfferReward
{
	protected float value;

	protected OfferReward(float value)
	{
		this.value = value;
	}

	public abstract string Description { get; }

	public abstract string IconName { get; }

	public abstract void ApplyReward();
}
