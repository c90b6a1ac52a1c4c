/// <summary>
/// Values of one run; the profile replaces it with a fresh one when a run restarts.
/// </summary>
public class ProfileRunData
{
	public int currentScore;
	public int currentCoins;
	public int currentMaxMultiplier;
	public float sessionBonusScore;
	public float scoreBuffer;
	public int superCrashCount;
	public int gunShootCount;
	public int actionsCount;
	public int ammoButtonVisibleCount;
	public int ammoButtonClickedCount;
}
