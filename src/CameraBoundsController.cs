using UnityEngine;

/// <summary>
/// Keeps the run camera's view above the bottom offset (the part of the screen covered by UI).
/// </summary>
public class CameraBoundsController : MonoBehaviour
{
	public float CurrentBottomOffset { get; set; }
}
