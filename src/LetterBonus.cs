using System;
using UnityEngine;

/// <summary>
/// A letter of the daily word lying on the track; running into it collects the next letter.
/// </summary>
public class LetterBonus : MonoBehaviour
{
	public static event Action OnCollected;

	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponentInParent<Actor>() == null)
		{
			return;
		}

		DailyBonusManager manager = SingletonMonoBehaviour<DailyBonusManager>.Instance;
		string word = manager.CurrentWord;
		string collected = manager.CollectedWord;
		if (collected.Length < word.Length)
		{
			manager.CollectedWord = collected + word[collected.Length];
		}
		gameObject.SetActive(false);
		if (OnCollected != null)
		{
			OnCollected();
		}
	}
}
