using UnityEngine;

/// <summary>
/// The heroes' voice lines by event key. There is no sound device: a line counts as playing for
/// lineDuration seconds, and a line asked without interrupting waits for none to play.
/// </summary>
public class VoiceoverManager : SingletonMonoBehaviour<VoiceoverManager>
{
	private const string SECOND_CHANCE_EVENT = "second-chance";

	[SerializeField]
	private float lineDuration = 2f;
	[SerializeField]
	private float timeBetweenEvents = 15f;

	public bool IsVoicePlaying;
	public bool IsBotVoicePlaying;

	private float playTimeLeft;

	public void Play(string eventKey, bool interrupt = true)
	{
		if (IsVoicePlaying && !interrupt)
		{
			return;
		}

		if (!SingletonMonoBehaviour<MusicManager>.Instance.CanPlaySounds)
		{
			return;
		}

		IsVoicePlaying = true;
		playTimeLeft = lineDuration;
	}

	public void PlaySecondChanceAudioClip()
	{
		Play(SECOND_CHANCE_EVENT);
	}

	/// <summary>
	/// How long an event waits before it is played again.
	/// </summary>
	public float GetTimeToWaitBeforePlayEvent(string eventKey)
	{
		return timeBetweenEvents;
	}

	private void Update()
	{
		if (IsVoicePlaying)
		{
			playTimeLeft -= Time.deltaTime;
			if (playTimeLeft <= 0f)
			{
				IsVoicePlaying = false;
			}
		}
	}
}
