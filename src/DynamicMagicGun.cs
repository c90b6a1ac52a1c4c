/// <summary>
/// The base of the magic guns whose shots are cast from the hero's hands.
/// </summary>
public abstract class DynamicMagicGun : ShootingGun
{
}
