using System;
using UnityEngine;

/// <summary>
/// The run's score multiplier: 1, or the bonus multiplier booster's value while it is active, plus the
/// current combo. Each obstacle the run breaks raises the combo; while the run goes on the combo drains
/// (MultiplierDecreasingProgress from 1 to 0) over the guns' time to decrease the multiplier and is lost
/// when nothing breaks in that time.
/// </summary>
public class MultiplierManager : SingletonMonoBehaviour<MultiplierManager>
{
	public static event Action OnCurrentMultiplierChanged;

	private int boosterMultiplier;

	public int Combo { get; private set; }

	public float MultiplierDecreasingProgress { get; private set; }

	public int CurrentMultiplier
	{
		get { return (boosterMultiplier > 0 ? boosterMultiplier : 1) + Combo; }
	}

	private void OnEnable()
	{
		BoosterShopItem.OnQuickMultiplierActivated += Handler_OnQuickMultiplierActivated;
	}

	private void OnDisable()
	{
		BoosterShopItem.OnQuickMultiplierActivated -= Handler_OnQuickMultiplierActivated;
	}

	private void Update()
	{
		if (Combo > 0 && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			MultiplierDecreasingProgress -= Time.deltaTime / ShootingGun.DEFAULT_WEAPON_TIME_TO_DECREASE_MULTIPLIER;
			if (MultiplierDecreasingProgress <= 0f)
			{
				MultiplierDecreasingProgress = 0f;
				Combo = 0;
				FireOnCurrentMultiplierChanged();
			}
		}
	}

	/// <summary>
	/// Back to the plain multiplier for a new run.
	/// </summary>
	public void InitMultiplierInit()
	{
		boosterMultiplier = 0;
		Combo = 0;
		MultiplierDecreasingProgress = 0f;
		FireOnCurrentMultiplierChanged();
	}

	/// <summary>
	/// Something was broken: one more in the combo, whose time starts again.
	/// </summary>
	public void IncreaseCombo()
	{
		Combo++;
		MultiplierDecreasingProgress = 1f;
		FireOnCurrentMultiplierChanged();
	}

	private void Handler_OnQuickMultiplierActivated(int multiplier)
	{
		boosterMultiplier = multiplier;
		FireOnCurrentMultiplierChanged();
	}

	private void FireOnCurrentMultiplierChanged()
	{
		if (OnCurrentMultiplierChanged != null)
		{
			OnCurrentMultiplierChanged();
		}
	}
}
