using UnityEngine;

/// <summary>
/// An outfit with its own Animator, which the rig passes its animator parameters on to.
/// </summary>
public class AnimatedOutfit : Outfit
{
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private bool animatedInShop;

	public Animator Animator
	{
		get { return animator; }
	}

	public bool AnimatedInShop
	{
		get { return animatedInShop; }
	}
}
