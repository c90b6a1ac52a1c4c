/*
 * Magic gun that ties an idle effect on the actor's current rig to whether the gun is active, and
 * has an empty shot sound.
 */
using UnityEngine;

public class StaticMagicGun : ShootingGun
{
    private bool isMapScaleActivated;
    private ParticleSystem[] idleFxParticles;
    private bool isIdleFxVisible;

    #region Properties

    protected bool IsIdleFxVisible
    {
        get
        {
            return isIdleFxVisible;
        }
        set
        {
            isIdleFxVisible = value;
            // The rig is changed only when the actor exists, has a rig and this gun is the current
            // one; the flag is stored either way.
            if (SingletonMonoBehaviour<Actor>.InstanceIfExist &&
                SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig != null &&
                SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunId)
            {
                SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.SetIdleFXState(value);
            }
        }
    }

    public override bool IsActive
    {
        set
        {
            base.IsActive = value;
            IsIdleFxVisible = value;
        }
    }

    #endregion

    #region Unity callbacks

    protected override void Awake()
    {
        base.Awake();
        IsIdleFxVisible = false;
    }

    #endregion

    #region Inheritance

    protected override void InitializeShootingtSound()
    {
        // Empty, so ShootingSound returns an empty string.
        normalShotSound = string.Empty;
    }

    #endregion
}
