/// <summary>
/// Five kinds of shot; as declared, their values run 0 to 4.
/// </summary>
public enum ShotType
{
	RunComplete,
	ChallengeWon,
	MonsterDeath,
	HelicopterDeath,
	NewHero
}
