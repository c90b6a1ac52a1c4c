/// <summary>
/// Kept in prefs as a number, so the order must stay as it is; None is 0.
/// </summary>
public enum EnergyRefillStates
{
	None,
	FirstEnergyAlertShowed,
	NotEnoughForPlayFirst,
	ThreeRuns,
	NotEnoughForPlaySecond
}
