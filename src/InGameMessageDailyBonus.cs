using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Run message for a daily bonus letter: a title and the word with its collected letters.
/// </summary>
public class InGameMessageDailyBonus : InGameMessageInfo
{
	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text lettersText;

	public Text TitleText
	{
		get { return titleText; }
	}

	/// <summary>
	/// Shows the collected letters of the daily word and a dash for each one still missing.
	/// </summary>
	public void SowLetters()
	{
		string word = DailyBonusManager.Instance.CurrentWord;
		string collected = DailyBonusManager.Instance.CollectedWord;
		lettersText.text = collected + new string('-', Mathf.Max(0, word.Length - collected.Length));
	}
}
