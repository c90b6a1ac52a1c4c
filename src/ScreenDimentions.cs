/*
 * Current screen width in pixels, read from Screen on each access.
 */
using UnityEngine;

public static class ScreenDimentions
{
	public static float Width
	{
		get { return Screen.width; }
	}
}
