using UnityEngine;

/// <summary>
/// Buddy rig of the minigun hero: spent shells fly while it fires, smoke rises after.
/// </summary>
public class RamboRig : BuddyRig
{
	[SerializeField]
	private GameObject shellsEffect;
	[SerializeField]
	private GameObject minigunSmoke;

	public void SwitchShellsEffect(bool active)
	{
		shellsEffect.SetActive(active);
	}

	public void ShowMinigunSmoke()
	{
		minigunSmoke.SetActive(true);
	}

	public void HideMinigunSmoke()
	{
		minigunSmoke.SetActive(false);
	}
}
