/*
 * Base for ammo-using guns built on ReloadableGun. It keeps the current ammo count, raises static
 * events when ammo changes, runs out or a shot is refused, and spawns bullets over time. A shot
 * flows from ShootBySingleMode or ShootByBurstMode through TryToShoot, which may defer it until a
 * slide ends, into Shoot, FireBullets, CreateBullet and FireBullet; each of the last four is
 * virtual, so subclasses can change spread, timing or direction. Subclasses set their shot sound
 * names in InitializeShootingtSound, called from Start. Ammo is refilled on resurrect and on reset
 * to start.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ShootingGun : ReloadableGun, ITreasureChestCoinsMultiplier
{
    private const int DEFAULT_LOW_AMMO_PERCENT = 30;
    private const float MAX_BULLET_HEIGHT = 1f;

    protected string firstShotSound;
    protected string normalShotSound;
    /// <summary>
    /// True until the first shot after creation or after SetUpFirstShoot, so that shot can use
    /// firstShotSound.
    /// </summary>
    protected bool firstShot = true;

    private GunBulletControl bulletsControl;
    private int currentAmmoCount;
    private bool isWaitingForEndOfSlide;
    private Bullet bulletTemplate;

    #region static

    public static event System.Action OnNoAmmo;
    public static event System.Action OnShoot;
    public static event System.Action OnCannotFire;
    public static event System.Action OnCannotFireAsReloading;
    public static event System.Action<int> OnAmmoChanged;

    public static float DEFAULT_WEAPON_TIME_TO_DECREASE_MULTIPLIER = 6.5f;

    #endregion

    #region inheritance

    protected abstract void InitializeShootingtSound();

    #endregion

    #region Properties

    protected virtual string ShootingSound
    {
        get
        {
            if (firstShot)
            {
                // Falls back to normalShotSound when no first-shot sound was set.
                return firstShotSound ?? normalShotSound;
            }
            else
            {
                return normalShotSound;
            }
        }
    }

    public int AdditionalAmmoToPickUp { get; set; }
    public float ContinualShootDelay { get { return Implementation.continualShotDelay; } }
    

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the debug infinityAmmo flag allows firing even while
    /// the base gun cannot fire.
    /// </summary>
    public override bool CanFire { get { return base.CanFire && CurrentAmmoCount > 0 || SingletonMonoBehaviour<DebugGUI>.Instance.infinityAmmo; } }
    /// <summary>
    /// Integer division: 25 ammo at 3 per shot gives 8 shots left.
    /// </summary>
    public int ShotsLeft { get { return CurrentAmmoCount / Implementation.ammoPerShot; } }
    public int TotalShots { get { return MaxAmmoWithBonus / Implementation.ammoPerShot; } }

    protected int CurrentAmmoCount
    {
        get { return currentAmmoCount; }
        // Side effects run only on a real change, and OnNoAmmo and the NoAmmo sound fire only when
        // the new value is exactly 0.
        set
        {
            if (currentAmmoCount != value)
            {
                currentAmmoCount = value;
                if (OnAmmoChanged != null)
                {
                    OnAmmoChanged(currentAmmoCount);
                }
                if (currentAmmoCount == 0)
                {
                    PlayNotAvailableSound();
                    FireOnNoAmmo();
                }
            }
        }
    }

    public float ShootingDistance { get { return Parser.GetGunParamByKey(GunParamsKey, GunsParamsEnum.ShootDistance); } }

    private int MaxAmmoCount
    {
        get
        {
            // Parsed maximum for GunParamsKey plus AdditionalMaxAmmo, without the booster extra.
            return (int)Parser.GetGunParamByKey(GunParamsKey, GunsParamsEnum.MaxAmmoCount) + AdditionalMaxAmmo;
        }
    }

    private int MaxAmmoWithBonus
    {
        get
        {
            // The extra ammo from CurrentAmmoBoosterUpgradeCount applies only while the AmmoBonus
            // booster is active.
            if (SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterActive(BoosterType.AmmoBonus))
            {
                return MaxAmmoCount + CurrentAmmoBoosterUpgradeCount;
            }
            else
            {
                return MaxAmmoCount;
            }
        }
    }

    public int AdditionalMaxAmmo { get; set; }
    public List<int> BoosterUpgradeCount { get { return Parser.GetAmmoBoosterParams(GunParamsKey, GunsParamsEnum.BoosterUpgradeCount); } }


    public int CurrentAmmoBoosterUpgradeCount
    {
        get
        {
            var AmmoBoosterShopItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.AmmoBonus);
            // The booster level is used as an index, so BoosterUpgradeCount needs an entry for
            // every reachable level.
            return BoosterUpgradeCount[AmmoBoosterShopItem.BoosterLevel];
        }
    }

    private GunBulletControl BulletsControl
    {
        get
        {
            if (bulletsControl == null)
            {
               // Fetched from GunViewController on first use and reused afterwards.
               bulletsControl = SingletonMonoBehaviour<GunViewController>.Instance.BulletsControl;
            }
            return bulletsControl;
        }
    }

    private GameObject Bullet { get { return BulletsControl.GetObjectForType(GunId); } }

    private int LowAmmoCount
    {
        get
        {
            // Example: MaxAmmoWithBonus 60 and a low-ammo percent of 30 give 18; 30 is the default
            // passed to the parser.
            return Mathf.RoundToInt(MaxAmmoWithBonus * Parser.GetLowAmmoPercent(DEFAULT_LOW_AMMO_PERCENT) / 100);
        }
    }

    public bool IsTimeToBuySomeAmmo { get { return CurrentAmmoCount <= LowAmmoCount; } }
    public bool IsTimeToSpawnAmmoBonus { get { return CurrentAmmoCount <= Implementation.maxAmmoForSpawnBonus; } }

    public bool IsSpawnCoins { get; protected set; }
    public bool IsCoinsIncreaserGun { get; set; }

    #endregion

    #region Mono & Cycle

    private void OnEnable()
    {
        Actor.ResurrectEvent += Actor_RessurectEvent;
        Actor.ResetToStartEvent += Actor_ResetToStartEvent;
    }

    private void OnDisable()
    {
        Actor.ResurrectEvent -= Actor_RessurectEvent;
        Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
    }

    protected override void Start()
    {
        base.Start();
        InitializeShootingtSound();
    }

    public void ResetAmmoByTutorial()
    {
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
        {
            ResetAmmo();
        }
    }

    protected override void UpdateState()
    {
        base.UpdateState();

        // Completes a shot deferred by TryToShoot: once the actor stops sliding, one single-mode
        // shot is attempted.
        if (isWaitingForEndOfSlide && !SingletonMonoBehaviour<Actor>.Instance.IsSliding)
        {
            isWaitingForEndOfSlide = false;
            ShootBySingleMode();
        }

    }

    #endregion

    #region Private

    private void FireOnCannotFire()
    {
        if (OnCannotFire != null)
        {
            OnCannotFire();
        }
    }

    private void FireOnCannotFireAsReloading()
    {
        if (OnCannotFireAsReloading != null)
        {
            OnCannotFireAsReloading();
        }
    }

    protected override void StartReload()
    {
        // Reloading is skipped when no ammo is left.
        if (CurrentAmmoCount > 0)
        {
            base.StartReload();
        }
    }

    private void FireOnNoAmmo()
    {
        if (OnNoAmmo != null)
        {
            OnNoAmmo();
        }
    }

    private void Actor_ResetToStartEvent()
    {
        isWaitingForEndOfSlide = false;
        // Reset refills to MaxAmmoCount without the AmmoBonus extra, while ResetAmmo uses
        // MaxAmmoWithBonus.
        CurrentAmmoCount = MaxAmmoCount;
        Reload(false, true);
    }

    private void Actor_RessurectEvent()
    {
        ResetAmmo();
    }
    #endregion

    #region Protected

    protected virtual void Shoot(int ammoCount)
    {
        SoundsManager.Play(ShootingSound);
        firstShot = false;
        // Clamps to the ammo left: a burst of 5 with 3 rounds remaining fires 3.
        var bulletsPerShoot = Mathf.Min(ammoCount, CurrentAmmoCount);
        FireBullets(SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.Muzzles, bulletsPerShoot);
        LogShootEvent();
    }

    protected virtual void LogShootEvent()
    {
        SingletonMonoBehaviour<Profile>.Instance.GunShootCount++;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Shoot, MissionEventId);
        if (OnShoot != null)
        {
            OnShoot();
        }
    }


    protected virtual Bullet CreateBullet(Vector3 position)
    {
        var bulletPrefab = Bullet;
        var bullet = ObjectPoolHelper.Clone(bulletPrefab, false, null).GetComponent<Bullet>();
        bullet.CachedTransform.position = position;
        FireBullet(bullet);
        return bullet;
    }

    protected virtual Bullet CreateBullet(Vector3 position, Vector3 direction)
    {
        var bulletPrefab = Bullet;
        var bullet = ObjectPoolHelper.Clone(bulletPrefab, false, null).GetComponent<Bullet>();
        bullet.CachedTransform.position = position;
        FireBullet(bullet, direction);
        return bullet;
    }

    protected virtual void FireBullet(Bullet bullet)
    {
        bullet.Fire();
    }

    protected virtual void FireBullet(Bullet bullet, Vector3 direction)
    {
        bullet.Fire(direction);
    }

    private void PlayNotAvailableSound()
    {
        SoundsManager.Play("NoAmmo");
    }
    #endregion

    #region Public

    private void TryToShoot(int ammoCount)
    {
        if (CanFire)
        {
            // True when the actor is sliding and no shot is already deferred; if a shot is already
            // deferred, this call fires at once even mid-slide.
            bool isWaitingForSlide = !isWaitingForEndOfSlide && SingletonMonoBehaviour<Actor>.Instance.IsSliding;

            if (isWaitingForSlide)
            {
                // A shot is deferred only near the end of the slide animation; earlier in the
                // slide the request is dropped.
                if (SingletonMonoBehaviour<Actor>.Instance.IsEndOfSlideAnimation)
                {
                    isWaitingForEndOfSlide = true;
                }
            }
            else
            {
                SingletonMonoBehaviour<GunViewController>.Instance.SetShootingParams();
                Shoot(ammoCount);
            }
        }
        else if (!SingletonMonoBehaviour<Actor>.Instance.IsSliding)
        {
            PlayNotAvailableSound();
            FireOnCannotFireAsReloading();
        }

        // Checked after the attempt, so the shot that empties the gun also raises OnCannotFire.
        if (CurrentAmmoCount == 0)
        {
            FireOnCannotFire();
        }
    }

    public override void Take()
    {
        base.Take();

        // активировать все перки гана
        for (int i = 0; i < Level; i++)
        {
            if (!GunPercs[i].IsActive)
            {
                GunPercs[i].ActivatePerk(this);
            }
        }
    }

    public override void UnTake()
    {
        base.UnTake();

        // деактивировать все перки гана
        for (int i = 0; i < Level; i++)
        {
            if (GunPercs[i].IsActive)
            {
                GunPercs[i].DeactivatePerk(this);
            }
        }
    }

    public void SetUpFirstShoot()
    {
        DlogManager.DlogGameEvent(DlogManager.FIRST_GUN_SHOOT + "." + GunId.ToString());
        firstShot = true;
    }

    public int GetShotsForValue(int value)
    {
        // Integer division, as in ShotsLeft.
        return value / Implementation.ammoPerShot;
    }

    public void ShootBySingleMode()
    {
        TryToShoot(Implementation.ammoPerShot);
    }

    public void ShootByBurstMode()
    {
        TryToShoot(Implementation.ammoPerContinualShot);
    }

    public void ResetAmmo()
    {
        CurrentAmmoCount = MaxAmmoWithBonus;
        Reload(false, true);
    }

    public void SetShootWithoutReloading(bool turnOn)
    {
        Implementation.SetShootWithoutReloading(turnOn);
    }

    public void AddAmmo(int ammoCount, bool playSound = false, bool isResetLoad = true)
    {
        // The pickup bonus is added on each pickup: 10 ammo with AdditionalAmmoToPickUp 2 adds 12.
        CurrentAmmoCount += ammoCount + AdditionalAmmoToPickUp;
        Reload(playSound, isResetLoad);
    }   

    public void AddHUDPurchasedAmmo(bool playSound = false)
    {
        // Adds a full MaxAmmoWithBonus on top of what remains: 5 left with a maximum of 30 gives
        // 35.
        CurrentAmmoCount += MaxAmmoWithBonus;
        Reload(playSound, true);
    }

    public virtual void FireBullets(GameObject[] muzzles, int ammo)
    {
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, ammo, MissionEventKey.Bullet);

        // Bullet i is scheduled bulletInterval * i later, so the first gets delay 0 and the rest
        // follow one interval apart.
        for (var i = 0; i < ammo; i++)
        {
            var index = i;
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(
                this,
                () =>
                {
                    // Bullets cycle through the muzzles: with two muzzles, bullets 0, 2 and 4 use
                    // the first.
                    var muzzle = muzzles[index % muzzles.Length];
                    var pos = muzzle.transform.position;
                    float additionalY = 0f;

                    // Caps spawn height at MAX_BULLET_HEIGHT above the actor: actor y 0 and muzzle
                    // y 1.4 give additionalY -0.4, so the bullet starts at y 1.
                    if(SingletonMonoBehaviour<Actor>.Instance.Position.y + MAX_BULLET_HEIGHT < pos.y)
                    {
                        additionalY = SingletonMonoBehaviour<Actor>.Instance.Position.y + MAX_BULLET_HEIGHT - pos.y;
                    }

                    pos += Vector3.up * additionalY;

                    CreateBullet(pos);

                    SoundsManager.Play(ShootingSound);
                    SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.PlayShootVfx();
                },
                Implementation.bulletInterval * i);
        }
        // Ammo is deducted right away, before the scheduled bullets spawn.
        CurrentAmmoCount -= ammo;

        CurrentFire -= ammo;
    }

    #endregion

    #region ITreasureChestCoinsMultiplier implementation

    public float TreasureChestCoinsMultiplier { get; set; }
    public bool IsTreasureChestCoinsMultiplierEnabled { get; set; }

    #endregion
}
