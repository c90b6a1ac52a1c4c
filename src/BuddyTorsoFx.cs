using UnityEngine;

/// <summary>
/// The effects at the buddy's torso.
/// </summary>
public class BuddyTorsoFx : MonoBehaviour
{
}
