using System.Collections.Generic;

public static class ListExtensions
{
	/// <summary>
	/// A random element; the default value for an empty list.
	/// </summary>
	public static T RandomObject<T>(this List<T> list)
	{
		return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : default(T);
	}
}
