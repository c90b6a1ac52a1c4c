using System;
using UnityEngine;

/// <summary>
/// One gun of a rig: where its bullets leave, the outfits that show it and its shot effects.
/// </summary>
[Serializable]
public class GunData
{
	public Transform muzzle;
	public Outfit[] view = new Outfit[0];
	public ParticleSystem[] shootVfx = new ParticleSystem[0];

	public void PlayShootVfx()
	{
		foreach (ParticleSystem vfx in shootVfx)
		{
			vfx.Play();
		}
	}
}
