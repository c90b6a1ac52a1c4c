using System.Collections.Generic;

/// <summary>
/// Revives in a run: each one costs more gems (the save-me table), and while the player is still in the
/// first flow the first revive of a run is free and a second one is not offered.
/// </summary>
public class ResurrectionManager : SingletonMonoBehaviour<ResurrectionManager>
{
	private const string COSTS_KEY = "resurrection.costs";

	private static readonly List<int> defaultCosts = new List<int> { 1, 2, 3, 5, 8 };

	private int usesInRun;

	private bool IsFirstFlow
	{
		get { return SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState != FirstLaunchStates.FullyComplete; }
	}

	public bool IsNonPaidResurrectionAvailable
	{
		get { return IsFirstFlow && usesInRun == 0; }
	}

	public bool FirstFlowSaveMeDisable
	{
		get { return IsFirstFlow && usesInRun > 0; }
	}

	public int CurrentUseCost
	{
		get
		{
			List<int> costs = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.SAVE_ME_RES_KEY, COSTS_KEY, defaultCosts);
			return costs[UnityEngine.Mathf.Min(usesInRun, costs.Count - 1)];
		}
	}

	public PriceTierManager.PriceTier CurrentUseCostPriceTier
	{
		get { return new PriceTierManager.PriceTier(CurrentUseCost, InGameCurrencyType.Gems); }
	}

	private void OnEnable()
	{
		GameStateMachine.GameResetEvent += ResetUses;
	}

	private void OnDisable()
	{
		GameStateMachine.GameResetEvent -= ResetUses;
	}

	private void ResetUses()
	{
		usesInRun = 0;
	}

	/// <summary>
	/// The ground is rebuilt and the runner brought back; the next revive of this run costs more.
	/// </summary>
	public void Resurrect(bool usedMinibank)
	{
		usesInRun++;
		SingletonMonoBehaviour<GameLayerController>.Instance.Resurrect();
		SingletonMonoBehaviour<Actor>.Instance.Resurrect();
	}
}
