/*
 * Turns the railgun rig's jetpack effect object on or off, and starting also clears and restarts
 * every particle system under it. The controller's rig must be a RailgunRig.
 */
using UnityEngine;

public class MapRailgunRigEffectsController : MonoBehaviour
{
	[SerializeField] private CharacterBehaviour controller;

	private void StartFX()
	{
		var railgunRig = controller.Rig as RailgunRig;

		railgunRig.JetpackFX.SetActive(true);

		var particlleSystems = railgunRig.JetpackFX.GetComponentsInChildren<ParticleSystem>();

		foreach (var particleSystem in particlleSystems)
		{
			particleSystem.Clear();
			particleSystem.Play();
		}
	}

	private void StopFX()
	{
		var railgunRig = controller.Rig as RailgunRig;

		railgunRig.JetpackFX.SetActive(false);
	}
}
