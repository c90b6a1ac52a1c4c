// Plain stand-in for the Fyber video ad service: no ad is shown; a video asked for is reported as watched to the
// end on the next frame, so the reward path runs. The setting GAME_VIDEO_ADS=none stands for an ad network that has no
// video to give.
using System;
using System.Collections;

public class FyberManager : SingletonMonoBehaviour<FyberManager>
{
	/// <summary>
	/// Raised when a video closes; true when it was watched to the end.
	/// </summary>
	public event Action<bool> OnVideoAdFinished;

	public VideoRequestFrom VideoFrom { get; set; }

	private bool videoLoaded;

	public void RequestVideoAd()
	{
		videoLoaded = Environment.GetEnvironmentVariable("GAME_VIDEO_ADS") != "none";
	}

	public bool IsVideoAvailable(VideoRequestFrom from)
	{
		if (!videoLoaded)
		{
			RequestVideoAd();
		}
		return videoLoaded;
	}

	public void ShowVideoAd(VideoRequestFrom from)
	{
		if (!IsVideoAvailable(from))
		{
			return;
		}
		VideoFrom = from;
		videoLoaded = false;
		StartCoroutine(FinishVideo());
	}

	private IEnumerator FinishVideo()
	{
		yield return null;
		if (OnVideoAdFinished != null)
		{
			OnVideoAdFinished(true);
		}
	}
}
