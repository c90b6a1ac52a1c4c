// Stand-in for the tm texture-batching library (tmUnity.ScriptableSingleton<T>): the one settings asset of a type.
// No asset ships here, so it is made with its defaults on first use.
namespace tmUnity
{
	public abstract class ScriptableSingleton<T> where T : ScriptableSingleton<T>, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}
	}
}
