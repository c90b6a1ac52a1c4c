/// <summary>
/// Kinds of result scene: a default one and three death variants.
/// </summary>
public enum ResultSceneType
{
	Default,
	BearDeath,
	HelicopterDeath,
	MonsterTruckDeath
}
