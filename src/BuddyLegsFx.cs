using UnityEngine;

/// <summary>
/// The effects at the buddy's legs (dust of the run).
/// </summary>
public class BuddyLegsFx : MonoBehaviour
{
}
