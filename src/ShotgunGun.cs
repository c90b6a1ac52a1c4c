/*
 * Shotgun variant that fires one spread volley per shot. A randomly rotated root sets the pattern,
 * one bullet per spread point is launched from the first muzzle, and the volley is handed to a
 * reusable RifleShotHelper. Each shot also shakes the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotgunGun : ShootingGun
{
    [SerializeField]
    private Transform[] bulletsPositions;

    [SerializeField]
    private Transform bulletsRoot;

    [SerializeField]
    private float bursty;

    private List<RifleShotHelper> helpers = new List<RifleShotHelper>();

    #region Propeties

    public override MissionEventKey MissionEventId { get { return MissionEventKey.RifleWeapon; } }

    #endregion

    #region Public

    public override void FireBullets(GameObject[] muzzles, int ammoCount)
    {
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, ammoCount, MissionEventKey.Bullet);
        // Random roll around the forward axis, so successive volleys do not repeat the same
        // pattern.
        ChangeRootRotation();

        RifleShotHelper helper = GetHelper();

        var bullets = new List<Bullet>();

        for (var i = 0; i < bulletsPositions.Length; i++)
        {
            // The direction is the world position of each spread point scaled by bursty.
            bullets.Add(CreateBullet(muzzles[0].transform.position, bulletsPositions[i].position * bursty));
        }

        helper.Fire(bullets);
        SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.PlayShootVfx();
        // Deducts ammoPerShot whatever ammoCount was passed, and the bullet count depends only on
        // bulletsPositions.
        CurrentAmmoCount -= Implementation.ammoPerShot;

        CurrentFire -= Implementation.ammoPerShot;
    }

    #endregion

    #region Protected

    protected override void Shoot(int ammoCount)
    {
        base.Shoot(ammoCount);
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.LargeShake();
    }

    protected override void InitializeShootingtSound()
    {
        normalShotSound = "RifleShot";
    }

    #endregion

    #region Private

    private void ChangeRootRotation()
    {
        bulletsRoot.Rotate(Vector3.forward, Random.Range(0f, 360f));
    }

    private RifleShotHelper GetHelper()
    {
        // Reuses the first ready helper; otherwise a new one is added, so the list only grows.
        foreach (var helper in helpers)
        {
            if (helper.IsReady)
            {
                return helper;
            }
        }

        var newHelper = new RifleShotHelper();
        helpers.Add(newHelper);
        return newHelper;
    }

    #endregion
}
