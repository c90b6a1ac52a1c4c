/*
 * Sends the message to Unity's console as an error entry.
 */
using UnityEngine;

public static class Globals
{
	public static void DebugError(object message)
	{
		Debug.LogError(message);
	}
}
