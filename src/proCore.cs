using UnityEngine;

/// <summary>
/// The last picture taken of the game screen, for sharing.
/// </summary>
public static class proCore
{
	public static Texture2D lastScreenShotTexture;
}
