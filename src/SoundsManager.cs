/// <summary>
/// Plays sounds and music by key. There is no sound device: nothing plays.
/// </summary>
public static class SoundsManager
{
	public static void Play(string key)
	{
	}

	public static void Stop(string key, float fadeTime = 0f)
	{
	}

	public static void StopAllSounds()
	{
	}

	public static void PlayMusic(string key)
	{
	}

	public static void StopMusic(float fadeTime = 0f)
	{
	}
}
