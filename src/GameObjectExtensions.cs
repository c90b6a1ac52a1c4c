using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Restarts an effect from its beginning by switching it off and on.
	/// </summary>
	public static void ResetFX(this GameObject fx)
	{
		fx.SetActive(false);
		fx.SetActive(true);
	}
}
