using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes the pictures the player can share (proCore.lastScreenShotTexture): at a full result, a new hero or a
/// dramatic end of the run, with a flash. A full result's picture is kept for its level. With no renderer a picture
/// is a blank placeholder the size of the screen.
/// </summary>
public class DRAROLIXScreenShotManager : SingletonMonoBehaviour<DRAROLIXScreenShotManager>
{
	private readonly Dictionary<int, Texture2D> levelPictures = new Dictionary<int, Texture2D>();
	private int level;
	private bool oldLevel;
	private ShotType lastShot;

	/// <summary>
	/// A run starts: its level, and whether the player had already passed that level.
	/// </summary>
	public void StartGame()
	{
		level = SingletonMonoBehaviour<Profile>.Instance.CurrentNode;
		oldLevel = level < SingletonMonoBehaviour<Profile>.Instance.AvailableNode;
	}

	public bool IsOldLevel()
	{
		return oldLevel;
	}

	public bool HasCapturePicture()
	{
		return levelPictures.ContainsKey(level);
	}

	public void TakeScreenShot(ShotType shot, ResultSceneType scene, GunID gun)
	{
		Texture2D picture = new Texture2D(Screen.width, Screen.height);
		proCore.lastScreenShotTexture = picture;
		lastShot = shot;
		if (shot == ShotType.RunComplete || shot == ShotType.ChallengeWon)
		{
			levelPictures[level] = picture;
		}
		UIManager.Get(UIScreens.TakePictureEffectPopup).Open(false);
	}

	public string GetShareMsg()
	{
		return LocalisationManager.Instance.GetTextByKey("gui.sharepicture." + lastShot);
	}

	public void SharePhoto()
	{
		FacebookManager.ShareContentToFacebook(string.Empty, LocalisationManager.Instance.GetTextByKey("gui.share.title"), GetShareMsg(), string.Empty);
	}
}
