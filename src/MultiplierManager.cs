using System;

/// <summary>
/// The run's score multiplier: 1, or the bonus multiplier booster's value while it is active, plus the
/// current combo.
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
