/*
 * Exposes an AnimatorStateInfo's full-path hash under the name NameHash.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AnimatorStateInfoExtension
{
	public static int NameHash(this AnimatorStateInfo animatorStateInfo)
	{
		return animatorStateInfo.fullPathHash;
	}
}
