/// <summary>
/// The kinds of things a chunk carries; each has its own bit in the chunk's custom mask.
/// </summary>
public enum LevelComponentType
{
	None,
	Portal,
	Ventilator,
	Spring,
	Accelerator,
	AcceleratorDanger,
	Decelerator,
	PinkBear,
	BarSmall,
	BarDoublee,
	Column,
	Chest,
	ChestMagic,
	Cubes,
	Banner,
	MonsterTruck,
	Helicopter,
	Train,
	ExplosiveFuelTank,
	BuzzSawLow,
	BuzzSawUp,
	Slope,
	Trap
}
