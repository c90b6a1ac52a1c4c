/// <summary>
/// Coins or gems: the value is the amount given.
/// </summary>
public class OfferRewardCurrency : OfferReward
{
	private InGameCurrencyType currency;

	public OfferRewardCurrency(float value, InGameCurrencyType currency, int publicPriceInBux) : base(value)
	{
		this.currency = currency;
	}

	public override string Description
	{
		get { return "+" + (int)value; }
	}

	public override string IconName
	{
		get { return currency == InGameCurrencyType.Gems ? "gems_48pt" : "coins_48pt"; }
	}

	public override void ApplyReward()
	{
		if (currency == InGameCurrencyType.Gems)
		{
			SingletonMonoBehaviour<Profile>.Instance.Gems += (int)value;
		}
		else
		{
			SingletonMonoBehaviour<Profile>.Instance.Coins += (int)value;
		}
	}
}
