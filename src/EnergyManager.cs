using System;
using UnityEngine;

/// <summary>
/// The player's energy, kept in prefs: a play costs EnergyAmountForPlay, and the EnergyTimer beside it
/// gives one unit back per RegenerationTime seconds up to EnergyFullAmount (the energy booster's value).
/// </summary>
public class EnergyManager : SingletonMonoBehaviour<EnergyManager>
{
	private const string ENERGY_AMOUNT_KEY = "EnergyAmount";
	private const int DEFAULT_ENERGY_FOR_PLAY = 5;
	private const float DEFAULT_REGENERATION_TIME = 300f;

	public static event Action OnEnergyAmountWasChanged;
	public static event Action OnEnergyFullAmountWasRegenerate;

	private bool isLoaded;
	private float energyAmount;
	private EnergyTimer timer;

	public float EnergyAmount
	{
		get
		{
			if (!isLoaded)
			{
				isLoaded = true;
				energyAmount = CustomPlayerPrefs.GetFloat(ENERGY_AMOUNT_KEY, EnergyFullAmount);
			}
			return energyAmount;
		}
	}

	public float EnergyFullAmount
	{
		get { return SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).CurrentBoostValue; }
	}

	public int EnergyAmountForPlay
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.ENERGY_RES_KEY, SwrveCustomResourceManager.ENERGY_FOR_PLAY_KEY, DEFAULT_ENERGY_FOR_PLAY); }
	}

	public float RegenerationTime
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.ENERGY_RES_KEY, SwrveCustomResourceManager.ENERGY_REGENERATION_KEY, DEFAULT_REGENERATION_TIME); }
	}

	public string TimerString
	{
		get { return timer.TimerString; }
	}

	protected override void Awake()
	{
		base.Awake();
		timer = GetComponent<EnergyTimer>();
		if (timer == null)
		{
			timer = gameObject.AddComponent<EnergyTimer>();
		}
	}

	public void SubEnergyAmount(float amount)
	{
		ChangeEnergyAmountToValue(EnergyAmount - amount);
	}

	/// <summary>
	/// Gifts and purchases may take energy above the full amount.
	/// </summary>
	public void AddEnergyAmount(float amount)
	{
		ChangeEnergyAmountToValue(EnergyAmount + amount);
	}

	public void ChangeEnergyAmountToValue(float value)
	{
		isLoaded = true;
		energyAmount = value;
		CustomPlayerPrefs.SetFloat(ENERGY_AMOUNT_KEY, energyAmount, true);
		if (OnEnergyAmountWasChanged != null)
		{
			OnEnergyAmountWasChanged();
		}
	}

	/// <summary>
	/// One regenerated unit; reaching the full amount raises OnEnergyFullAmountWasRegenerate.
	/// </summary>
	public void RegenerateOne()
	{
		ChangeEnergyAmountToValue(Mathf.Min(EnergyAmount + 1f, EnergyFullAmount));
		if (EnergyAmount >= EnergyFullAmount && OnEnergyFullAmountWasRegenerate != null)
		{
			OnEnergyFullAmountWasRegenerate();
		}
	}
}
