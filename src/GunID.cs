/// <summary>
/// The heroes and their guns, in the shop's default order.
/// </summary>
public enum GunID
{
	BuddyGun,
	M16,
	Shotgun,
	PirateCannon,
	Railgun,
	Chicken,
	Rifle,
	Stick,
	Rambo
}
