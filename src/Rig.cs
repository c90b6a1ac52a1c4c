using UnityEngine;

/// <summary>
/// A character model with the Animator that plays it.
/// </summary>
public class Rig : MonoBehaviour
{
	[SerializeField]
	private Animator animator;

	public Animator Animator
	{
		get { return animator; }
	}
}
