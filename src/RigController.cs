using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the rig of the current gun's hero under the runner's characters root, building it from the
/// gun's rig data (its prefab's content) when the gun changes.
/// </summary>
public class RigController
{
	private Transform root;
	private string rigPath;

	public RigController(Transform root)
	{
		this.root = root;
	}

	public BuddyRig CurrentRig { get; private set; }

	public void LoadRig(ShootingGun gun)
	{
		if (gun == null || (CurrentRig != null && rigPath == gun.RigPath))
		{
			return;
		}

		if (CurrentRig != null)
		{
			Object.Destroy(CurrentRig.gameObject);
			CurrentRig = null;
		}

		rigPath = gun.RigPath;
		List<BuddyRig> rigs = PrefabData.Create<BuddyRig>(root, rigPath);
		CurrentRig = rigs.Count > 0 ? rigs[0] : null;
	}
}
