using UnityEngine;

/// <summary>
/// The developers' debug panel: whether it shows, and its cheats.
/// </summary>
public class DebugGUI : SingletonMonoBehaviour<DebugGUI>
{
	public bool IsShown;
	public bool infinityAmmo;
}
