using UnityEngine;

/// <summary>
/// Resumes a paused run: after a pause screen the run restarts through the countdown sequence,
/// otherwise the countdown is finished at once.
/// </summary>
public class GUIPauseControl : SingletonMonoBehaviour<GUIPauseControl>
{
	private bool isNeedCountdown;

	public void SetNeedCountdown()
	{
		isNeedCountdown = true;
	}

	public void ResumeGame()
	{
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsPaused)
		{
			return;
		}

		if (isNeedCountdown)
		{
			isNeedCountdown = false;
			SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.Run(true);
		}
		else
		{
			GUIEpicSequence.CompleteTimer();
		}
	}
}
