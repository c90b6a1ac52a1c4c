/// <summary>
/// Counts the player's successful runs and, after every RUNS_TO_ASK of them, asks a player who has not reviewed the
/// game yet to rate it; agreeing opens the review page.
/// </summary>
public class RateMeManager : SingletonMonoBehaviour<RateMeManager>
{
	private const string SUCCESSFUL_RUNS_KEY = "RateMeSuccessfulRuns";
	private const string REVIEW_WRITED_KEY = "RateMeReviewWrited";
	private const int RUNS_TO_ASK = 5;

	public bool IsReviewWrited
	{
		get { return CustomPlayerPrefs.GetBool(REVIEW_WRITED_KEY); }
		set { CustomPlayerPrefs.SetBool(REVIEW_WRITED_KEY, value, true); }
	}

	public void IncreaseSuccessfulRuns()
	{
		int runs = CustomPlayerPrefs.GetInt(SUCCESSFUL_RUNS_KEY) + 1;
		CustomPlayerPrefs.SetInt(SUCCESSFUL_RUNS_KEY, runs, true);
		if (!IsReviewWrited && runs % RUNS_TO_ASK == 0)
		{
			UIManager.Instance.OpenDialog("gui.rateme.message", "gui.rateme.title", "gui.button.ok", delegate(bool rate)
			{
				if (rate)
				{
					SwrveActionManager.RateAppAction();
				}
			});
		}
	}
}
