/*
 * Both switches are read from CustomPlayerPrefs and default to on, so a fresh install has sound
 * and music enabled. Turning sounds off or muting them stops every playing sound, but turning them
 * back on restarts nothing. The music switch only stores its flag.
 */
using UnityEngine;

/// <summary>
/// The sound and music switches of the settings (kept in the prefs) and the mutes of the pause and
/// fatality screens.
/// </summary>
public class MusicManager : SingletonMonoBehaviour<MusicManager>
{
	private const string SOUNDS_ENABLED_KEY = "SoundsEnabled";
	private const string MUSIC_ENABLED_KEY = "MusicEnabled";

	private bool isMutedByPausePopUp;
	private bool isMutedByFatality;

	public bool IsSoundsEnabled
	{
		get { return CustomPlayerPrefs.GetBool(SOUNDS_ENABLED_KEY, true); }
	}

	public bool IsMusicEnabled
	{
		get { return CustomPlayerPrefs.GetBool(MUSIC_ENABLED_KEY, true); }
	}

	public bool CanPlaySounds
	{
		// The pause mute and the fatality mute are separate flags. Unmuting after the pause popup
		// keeps a fatality mute in force, and the other way round.
		get { return IsSoundsEnabled && !isMutedByPausePopUp && !isMutedByFatality; }
	}

	public void EnableSounds()
	{
		CustomPlayerPrefs.SetBool(SOUNDS_ENABLED_KEY, true, true);
	}

	public void DisableSounds()
	{
		CustomPlayerPrefs.SetBool(SOUNDS_ENABLED_KEY, false, true);
		SoundsManager.StopAllSounds();
	}

	public void EnableMusic()
	{
		CustomPlayerPrefs.SetBool(MUSIC_ENABLED_KEY, true, true);
	}

	public void DisableMusic()
	{
		CustomPlayerPrefs.SetBool(MUSIC_ENABLED_KEY, false, true);
	}

	public void MuteSoundsByPausePopUp()
	{
		isMutedByPausePopUp = true;
		SoundsManager.StopAllSounds();
	}

	public void UnMuteSoundsByPausePopUp()
	{
		isMutedByPausePopUp = false;
	}

	public void MuteSoundsByFatality()
	{
		isMutedByFatality = true;
		SoundsManager.StopAllSounds();
	}

	public void UnMuteSoundsByFatality()
	{
		isMutedByFatality = false;
	}

	public void PlayAudioWithKey(string key)
	{
		SoundsManager.Play(key);
	}

	public void StopAudioWithKey(string key)
	{
		SoundsManager.Stop(key);
	}
}
