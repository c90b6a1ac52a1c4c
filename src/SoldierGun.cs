/*
 * Burst rifle whose shots spread across lanes: the first part of each burst goes left, the next
 * part goes right and the rest fly straight. A flag blocks new shots until the whole burst has had
 * time to spawn.
 */
using UnityEngine;

public class SoldierGun : ShootingGun
{
    private const float LEFT_PERCENTAGE = 0.8f;
    private const float RIGHT_PERCENTAGE = 0.6f;
    private const float LEFT_LINE_MAX = -3f;
    private const float RIGHT_LINE_MAX = 3f;
    private const float LINE_RANGE = 2f;
    private const float FLOAT_ERROR = 0.05f;

    private bool isWaitingAllBulletsPerShotCreated;

    private int shootedAmmo;
    private int totalSHootedAmmo;

    private Actor cachedActor;

    #region Properies

    public override bool CanFire { get { return base.CanFire && !isWaitingAllBulletsPerShotCreated; } }
    private Actor CachedActor
    {
        get
        {
            if(cachedActor == null)
            {
                cachedActor = SingletonMonoBehaviour<Actor>.Instance;
            }
            return cachedActor;
        }
    }

    public override MissionEventKey MissionEventId { get { return MissionEventKey.M16Weapon; } }

    #endregion

    #region Inheritance

    protected override void Shoot(int ammoCount)
    {
        if (isWaitingAllBulletsPerShotCreated)
        {
            return;
        }

        // Both counters start at the burst size, and shootedAmmo counts down as bullets fire.
        totalSHootedAmmo = ammoCount;
        shootedAmmo = totalSHootedAmmo;

        isWaitingAllBulletsPerShotCreated = true;

        base.Shoot(ammoCount);
    }
    protected override void FireBullet(Bullet bullet)
    {
        // Share of the burst still to come, minus FLOAT_ERROR. For a burst of 5, the first bullet
        // gets 0.95 and goes left, the second gets 0.75 and goes right, and the third gets 0.55
        // and goes straight, as do the rest.
        var passedBulletPercent = (float)shootedAmmo / (float)totalSHootedAmmo - FLOAT_ERROR;

        if (passedBulletPercent >= LEFT_PERCENTAGE)
        {
            var xLineOffset = CachedActor.CachedTransform.position.x - LINE_RANGE;
            // The left offset is LINE_RANGE; if that would reach LEFT_LINE_MAX or beyond, the
            // bullet fires along the actor's own x.
            bullet.Fire((xLineOffset > LEFT_LINE_MAX) ? xLineOffset : CachedActor.CachedTransform.position.x);
        }
        else if (passedBulletPercent <= LEFT_PERCENTAGE && passedBulletPercent > RIGHT_PERCENTAGE)
        {
            var xLineOffset = CachedActor.CachedTransform.position.x + LINE_RANGE;
            bullet.Fire((xLineOffset < RIGHT_LINE_MAX) ? xLineOffset : CachedActor.CachedTransform.position.x);
        }
        else if (passedBulletPercent <= RIGHT_PERCENTAGE)
        {
            bullet.Fire();
        }

        shootedAmmo--;
    }

    public override void FireBullets(GameObject[] muzzles, int ammo)
    {
        base.FireBullets(muzzles, ammo);
        // Clears the flag once all scheduled bullets are due, bulletInterval * ammo after this
        // call.
        if (isWaitingAllBulletsPerShotCreated)
        {
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(
                this,
                () =>
                {
                    isWaitingAllBulletsPerShotCreated = false;
                },
                Implementation.bulletInterval * ammo);
        }
    }

    protected override void InitializeShootingtSound()
    {
        normalShotSound = "M16Shot";
    }
    #endregion
}
