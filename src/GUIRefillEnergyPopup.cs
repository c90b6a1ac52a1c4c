using UnityEngine;

/// <summary>
/// Popup with offering watch video for refill energy
/// </summary>
public class GUIRefillEnergyPopup : GUIDialogPopup
{
	#region CS_FIELDS (EditorFields)
	[SerializeField]
	private tk2dUIItem showVideoButton;

	#endregion // CS_FIELDS
	#region PROPERTIES 

	/// <summary>
	/// Energy refill state
	/// </summary>
	public static EnergyRefillStates CurrentState
	{
		get
		{
			// A missing key reads as 0, which is expected to map to the None state.
			return (EnergyRefillStates)CustomPlayerPrefs.GetInt(REFILL_STATE, 0);
		}
		set
		{
			CustomPlayerPrefs.SetInt(REFILL_STATE, (int)value, true);
		}
	}

	/// <summary>
	/// Return true if a video is available for the refill popup
	/// </summary>
	public static bool ShouldShowRefillPopup
	{
		get
		{
			// Despite the name, this only reports whether a video is ready for this placement and
			// ignores the refill state.
			return SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.RefillPopup);
		}
	}

	/// <summary>
	/// Runs after last refill
	/// </summary>
	public static int RunsAfterRefill
	{
		get
		{
			return CustomPlayerPrefs.GetInt(RUNS_AFTER_REFILL, 0);
		}
		set
		{
			CustomPlayerPrefs.SetInt(RUNS_AFTER_REFILL, value, true);
		}
	}
	#endregion // PROPERTIES

	#region METHODS

#region Fields

	private static readonly string REFILL_STATE = "RefillState";

	private static readonly string RUNS_AFTER_REFILL = "RunsAfterRefill";

	private static readonly int RUNS_FOR_REFILL = 3;

	#endregion // Fields
	#region Activation/Deactivation
	protected override void OnEnable()
	{
		base.OnEnable();
		// Add event handlers
		showVideoButton.OnClick += ShowVideoClicked;
		// Subscribing only while enabled keeps a hidden popup from reacting to ads finished from
		// other screens.
		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += RefillEnergy;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Remove event handlers
		showVideoButton.OnClick -= ShowVideoClicked;
		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= RefillEnergy;
	}

	/// <summary>
	/// Actions before show pop-up
	/// </summary>
	protected override void PreShowActions()
	{
		base.PreShowActions();
		// Each offer moves the flow back to FirstEnergyAlertShowed, so declining it again goes
		// through CheckEnergyState to NotEnoughForPlayFirst and restarts the run count.
		switch (CurrentState)
		{
			// First time in new experiment
			case EnergyRefillStates.None:
				CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
				break;
			
			// Next to the next time in experiment
			case EnergyRefillStates.NotEnoughForPlaySecond:
				CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
				break;
			default:
				break;
		}
	}

#endregion // Activation/Deactivation

	#region Helpers 

	/// <summary>
	/// Change status if user skip Energy Refill popup
	/// </summary>
	public static void CheckEnergyState()
	{
		// This is meant to run when the popup is skipped; a declined first offer starts run
		// counting, and a declined later offer waits for the next showing.
		switch (CurrentState)
		{
			// First popup rejected
			case EnergyRefillStates.FirstEnergyAlertShowed:
				CurrentState = EnergyRefillStates.NotEnoughForPlayFirst;
				break;

			// Second popup rejected
			case EnergyRefillStates.ThreeRuns:
				CurrentState = EnergyRefillStates.NotEnoughForPlaySecond;
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Increase counter number before popup, if it not applicable - make it to 0
	/// </summary>
	public static void IncreaseRunsForRefill()
	{
		// Runs are counted only after the first offer was declined; in every other state the
		// counter is left unchanged.
		if (CurrentState == EnergyRefillStates.NotEnoughForPlayFirst)
		{
			// RunsAfterRefill must exceed 3, so with the counter starting at 0 the ThreeRuns state
			// is reached on the fifth call, after four increments to 4.
			if (RunsAfterRefill > RUNS_FOR_REFILL)
			{
				CurrentState = EnergyRefillStates.ThreeRuns;
				RunsAfterRefill = 0;
			}
			else
			{
				RunsAfterRefill++;
			}
		}
	}

	/// <summary>
	/// Plays the video ad.
	/// </summary>
	void ShowVideoClicked()
	{
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.SHOW_VIDEO_AD));
		}
		
		SingletonMonoBehaviour<FyberManager>.Instance.ShowVideoAd(VideoRequestFrom.RefillPopup);
	}

	/// <summary>
	/// Refill energy after watching ad
	/// </summary>
	void RefillEnergy(bool finished)
	{
		// The ad finished event is shared by every video placement, so the source check stops ads
		// requested elsewhere from refilling energy here.
		if (finished && SingletonMonoBehaviour<FyberManager>.Instance.VideoFrom == VideoRequestFrom.RefillPopup)
		{
			SingletonMonoBehaviour<EnergyManager>.Instance.ChangeEnergyAmountToValue(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount);
			HideImmediately();
		}
	}

	#endregion // Helpers

	#endregion // METHODS
}
