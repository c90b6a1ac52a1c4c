// Stand-in for the Unity engine (UnityEngine.Assertions): a script imports the namespace and calls none of its checks,
// so it holds the Assert class only.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
