using UnityEngine;

public static class AnimatorExtension
{
	/// <summary>
	/// Whether the animator's controller has a parameter with this name hash.
	/// </summary>
	public static bool ContainsParam(this Animator animator, int nameHash)
	{
		foreach (AnimatorControllerParameter parameter in animator.parameters)
		{
			if (parameter.nameHash == nameHash)
			{
				return true;
			}
		}
		return false;
	}
}
