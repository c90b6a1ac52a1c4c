using UnityEngine;

/// <summary>
/// A button whose text and icon bounce when it is used.
/// </summary>
public class GUIButtonTextWithObject : MonoBehaviour
{
	[SerializeField]
	private UITweenScale bounce;

	/// <summary>
	/// Plays the bounce and returns how long it lasts.
	/// </summary>
	public float playAnimation()
	{
		bounce.ResetToBeginning();
		bounce.PlayForward();
		return bounce.duration;
	}
}
