using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A revive bonus of one booster, added to the player's stock.
/// </summary>
public class SaveMeBonusBooster : SaveMeBonusBase
{
	private const int BONUS_COUNT = 1;

	[SerializeField]
	private Text bonusLabel;

	private BoosterType boosterType;

	public override SaveMeControlTypes Type
	{
		get { return SaveMeControlTypes.Booster; }
	}

	public void SetBoosterByType(BoosterType type)
	{
		boosterType = type;
	}

	public override void CollectBonus()
	{
		SingletonMonoBehaviour<BoosterManager>.Instance.AddCount(boosterType, BONUS_COUNT);
	}

	public override void SetBonusParams()
	{
		bonusLabel.text = "+" + BONUS_COUNT;
	}
}
