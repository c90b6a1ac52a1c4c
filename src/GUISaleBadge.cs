using UnityEngine;

/// <summary>
/// The sale badge on a bank cell.
/// </summary>
public class GUISaleBadge : MonoBehaviour
{
}
