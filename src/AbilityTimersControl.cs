using UnityEngine;

/// <summary>
/// The HUD ability timers' place: a timer that has hidden is parked under this transform until its
/// ability starts again.
/// </summary>
public class AbilityTimersControl : SingletonMonoBehaviour<AbilityTimersControl>
{
	public void SetToRepository(HUDAbilityTimer timer)
	{
		timer.transform.SetParent(transform, false);
	}
}
