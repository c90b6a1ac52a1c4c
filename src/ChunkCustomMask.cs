/// <summary>
/// Bit numbers of a chunk's custom mask (see ChunkCustomMaskConverter); the flow file names these.
/// </summary>
public enum ChunkCustomMask
{
	HasPortal = 0,
	HasVentilator = 1,
	HasSpring = 2,
	HasAccelerator = 3,
	HasDecelerator = 4,
	HasPinkBear = 5,
	HasBarSmall = 6,
	HasBarDouble = 7,
	HasColumn = 8,
	HasChest = 9,
	HasChestMagic = 10,
	HasCubes = 11,
	HasBanner = 12,
	HasMonsterTruck = 13,
	HasHelicopter = 14,
	HasTrain = 15,
	HasExplosiveFuelTank = 16,
	HasBuzzSawLow = 17,
	HasBuzzSawUp = 18,
	HasSlope = 19,
	HasAcceleratorDanger = 55,
	HasTrap = 56,
	FirstLaunch = 60
}
