using UnityEngine;

/// <summary>
/// A message view shown during a run by InGameMessageController.
/// </summary>
public class InGameMessageInfo : MonoBehaviour
{
}
