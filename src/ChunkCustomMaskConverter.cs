/// <summary>
/// Maps a level component type to a single-bit long mask, so that several component types can be
/// OR-ed into one mask and tested against each other with bitwise AND. Twenty of the listed types
/// take bits 0 to 19, and two take bits 55 and 56. A type with no case gets 0, which shares no bit
/// with any mask.
/// </summary>
public static class ChunkCustomMaskConverter
{
    #region Methods

    /// <summary>
    /// Each listed case sets a different bit, so no two mapped types collide when they are combined
    /// in one mask.
    /// </summary>
    public static long ConvertComponentTypeToCustomMask(LevelComponentType componentType)
    {
        // Stays 0 for any type with no case below, so an unmapped component adds nothing to a
        // combined mask.
        long mask = 0;
        switch (componentType)
        {
            case LevelComponentType.Portal:
                // The 1L literal keeps the shift in 64 bits. For an int, C# takes the shift count
                // mod 32, so 1 << 55 would land on bit 23 instead.
                mask = 1L << 0;
                break;
            case LevelComponentType.Ventilator:
                mask = 1L << 1;
                break;
            case LevelComponentType.Spring:
                mask = 1L << 2;
                break;
            case LevelComponentType.AcceleratorDanger:
                // AcceleratorDanger and Trap sit far above the others, at bits 55 and 56. Only the
                // long shift can reach these bits.
                mask = 1L << 55;
                break;
            case LevelComponentType.Accelerator:
                mask = 1L << 3;
                break;
            case LevelComponentType.Decelerator:
                mask = 1L << 4;
                break;
            case LevelComponentType.PinkBear:
                mask = 1L << 5;
                break;
            case LevelComponentType.BarSmall:
                mask = 1L << 6;
                break;
            case LevelComponentType.BarDoublee:
                mask = 1L << 7;
                break;
            case LevelComponentType.Column:
                mask = 1L << 8;
                break;
            case LevelComponentType.Chest:
                mask = 1L << 9;
                break;
            case LevelComponentType.ChestMagic:
                mask = 1L << 10;
                break;
            case LevelComponentType.Cubes:
                mask = 1L << 11;
                break;
            case LevelComponentType.Banner:
                mask = 1L << 12;
                break;
            case LevelComponentType.MonsterTruck:
                mask = 1L << 13;
                break;
            case LevelComponentType.Helicopter:
                mask = 1L << 14;
                break;
            case LevelComponentType.Train:
                mask = 1L << 15;
                break;
            case LevelComponentType.ExplosiveFuelTank:
                mask = 1L << 16;
                break;
            case LevelComponentType.BuzzSawLow:
                mask = 1L << 17;
                break;
            case LevelComponentType.BuzzSawUp:
                mask = 1L << 18;
                break;
            case LevelComponentType.Slope:
                mask = 1L << 19;
                break;
            case LevelComponentType.Trap:
                mask = 1L << 56;
                break;
        }

        return mask;
    }

    #endregion
}
