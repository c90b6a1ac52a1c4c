using System.Collections.Generic;

/// <summary>
/// Plays sounds and music by key. There is no sound device: it keeps what plays.
/// </summary>
public static class SoundsManager
{
	private static readonly HashSet<string> playingSounds = new HashSet<string>();

	private static string theme;

	/// <summary>
	/// The theme that plays, or null; it is silent while the music is switched off.
	/// </summary>
	public static string Music
	{
		get
		{
			return SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled ? theme : null;
		}
	}

	public static bool IsPlaying(string key)
	{
		return playingSounds.Contains(key);
	}

	public static void Play(string key)
	{
		if (SingletonMonoBehaviour<MusicManager>.Instance.CanPlaySounds)
		{
			playingSounds.Add(key);
		}
	}

	public static void Stop(string key, float fadeTime = 0f)
	{
		playingSounds.Remove(key);
	}

	public static void StopAllSounds()
	{
		playingSounds.Clear();
	}

	public static void PlayMusic(string key)
	{
		theme = key;
	}

	public static void StopMusic(float fadeTime = 0f)
	{
		theme = null;
	}
}
