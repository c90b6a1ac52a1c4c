// Stand-in for the Unity engine (UnityEngine.Random): pseudo-random numbers from System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random rng = new System.Random();

		// Float range includes max; int range excludes max (returns min when max <= min).
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float value { get { return (float)rng.NextDouble(); } }
	}
}
