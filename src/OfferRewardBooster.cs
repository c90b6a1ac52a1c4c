/// <summary>
/// A number of boosters, energy units for the energy booster; the Rambo hero is handed over by its
/// message, so its reward only shows.
/// </summary>
public class OfferRewardBooster : OfferReward
{
	private BoosterType boosterType;
	private int count;

	public OfferRewardBooster(float value, BoosterType boosterType, int count) : base(value)
	{
		this.boosterType = boosterType;
		this.count = count;
	}

	public BoosterType BoosterType
	{
		get { return boosterType; }
	}

	public override string Description
	{
		get { return "+" + count; }
	}

	public override string IconName
	{
		get { return boosterType.ToString(); }
	}

	public override void ApplyReward()
	{
		switch (boosterType)
		{
		case BoosterType.Energy:
			SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(count);
			break;
		case BoosterType.Heroes_RamBo:
			break;
		default:
			SingletonMonoBehaviour<BoosterManager>.Instance.AddCount(boosterType, count);
			break;
		}
	}
}
