using System;
using UnityEngine;

/// <summary>
/// How a gun fires, in ammo units: what a shot and a burst cost, the clip between reloads, the
/// reload time, the delays between shots and between a shot's bullets.
/// </summary>
[Serializable]
public class GunImplementation
{
	public int ammoPerShot = 1;
	public int ammoPerContinualShot = 3;
	public int clipSize = 10;
	public float reloadTime = 1.5f;
	public float continualShotDelay = 0.3f;
	public float bulletInterval = 0.05f;
	public int maxAmmoForSpawnBonus = 5;

	[NonSerialized]
	public bool shootWithoutReloading;

	public void SetShootWithoutReloading(bool turnOn)
	{
		shootWithoutReloading = turnOn;
	}
}
