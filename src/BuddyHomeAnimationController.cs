using UnityEngine;

/// <summary>
/// The buddy in the lobby: the current gun's hero, playing that gun's home animation.
/// </summary>
public class BuddyHomeAnimationController : SingletonMonoBehaviour<BuddyHomeAnimationController>
{
	private static readonly int HomeAnimationIdHash = Animator.StringToHash("HomeAnimationId");

	public void UpdateAnimationForWeapon(ShootingGun gun)
	{
		RigController rigController = SingletonMonoBehaviour<Actor>.Instance.RigController;
		rigController.LoadRig(gun);
		if (rigController.CurrentRig != null)
		{
			rigController.CurrentRig.SetIntAnimatorParam(HomeAnimationIdHash, (int)gun.GunId);
		}
	}
}
