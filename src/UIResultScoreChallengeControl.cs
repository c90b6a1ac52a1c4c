using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen score block: the run's score, the challenge reward and a label naming the result
/// (challenge won or lost, new high score, stars improved, level complete).
/// </summary>
public class UIResultScoreChallengeControl : MonoBehaviour
{
	private const string STATE_KEY = "gui.result.state.";

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Text rewardText;

	[SerializeField]
	private Text stateLabel;

	private myScoreChallengeState currentState;
	private int scoreValue;

	/// <summary>
	/// Setting a state hides the label until ShowCurrentLabel shows it.
	/// </summary>
	public myScoreChallengeState CurrentState
	{
		get { return currentState; }
		set
		{
			currentState = value;
			stateLabel.gameObject.SetActive(false);
		}
	}

	public int ScoreValue
	{
		get { return scoreValue; }
		set
		{
			scoreValue = value;
			scoreText.text = scoreValue.ToString();
		}
	}

	public void ShowCurrentLabel()
	{
		stateLabel.gameObject.SetActive(currentState != myScoreChallengeState.ScoreDefault);
		stateLabel.text = LocalisationManager.Instance.GetTextByKey(STATE_KEY + currentState);
	}

	public void SwitchState(myScoreChallengeState state, bool immediately = false)
	{
		CurrentState = state;
		ShowCurrentLabel();
	}

	public void UpdateChallengeReward(int reward)
	{
		rewardText.gameObject.SetActive(true);
		rewardText.text = "+" + reward;
	}
}
