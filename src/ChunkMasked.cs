/*
 * Chunk with start and end flag masks set in the inspector. The start mask defaults to sixteen
 * flags set; the end mask keeps the enum default.
 */
using UnityEngine;

public class ChunkMasked : Chunk
{
    #region Fields

    [SerializeField, EnumFlags]
    private Flags startMask = Flags.Q | Flags.W | Flags.E | Flags.R | Flags.T | Flags.Y | Flags.U | Flags.I | Flags.O | Flags.P | Flags.A | Flags.S | Flags.D | Flags.F | Flags.G | Flags.H;

    [SerializeField, EnumFlags]
    private Flags endMask;

    #endregion

    #region Properties

    public Flags StartMask
    {
        get { return startMask; }
    }

    public Flags EndMask
    {
        get { return endMask; }
    }

    #endregion
}
