/// <summary>
/// What an event is about (the weapon keys name the gun a shot or upgrade belongs to).
/// </summary>
public enum MissionEventKey
{
	None,
	Coin,
	Gem,
	Point,
	Bot,
	Bullet,
	Challenge,
	Area,
	M16Weapon,
	RifleWeapon,
	StickWeapon
}
