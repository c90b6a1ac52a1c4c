/// <summary>
/// Extends DynamicMagicGun with a bullet jump count and a jump range, each a default (2 and 25)
/// plus an adjustable extra, and sets the WizardShot sound and the StickWeapon mission key.
/// </summary>
public class WizardGun : DynamicMagicGun
{
    private const int DEFAULT_BULLET_JUMPS = 2;
    private const float DEFAULT_JUMP_RANGE = 25f;

    public int AdditionalJumps { get; set; }
    public float AdditionalJumpRange { get; set; }

    /// <summary>
    /// Example: AdditionalJumps 1 gives 3 jumps.
    /// </summary>
    public int NumberOfBulletJumps { get { return DEFAULT_BULLET_JUMPS + AdditionalJumps; } }
    public float JumpsRange { get { return DEFAULT_JUMP_RANGE + AdditionalJumpRange; } }

    #region Propeties

    public override MissionEventKey MissionEventId { get { return MissionEventKey.StickWeapon; } }

    #endregion

    protected override void InitializeShootingtSound()
    {
        normalShotSound = "WizardShot";
    }
}
