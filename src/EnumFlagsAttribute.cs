using UnityEngine;

/// <summary>
/// Shows an enum field in the inspector as a set of flags.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
}
