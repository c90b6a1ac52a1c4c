// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes that the host registered with Engine.RegisterScene.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		private readonly int index;
		private readonly string sceneName;

		internal Scene(int index, string name) { this.index = index; sceneName = name; }

		public int buildIndex { get { return index; } }
		public string name { get { return sceneName; } }
		public bool isLoaded { get { return sceneName != null; } }
		public bool IsValid() { return sceneName != null; }
	}

	public static class SceneManager
	{
		internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) { }

		public static Scene GetActiveScene() { return new Scene(Engine.sceneIndex, Engine.sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex, null, false, false); }
		public static void LoadScene(string sceneName) { Engine.LoadScene(-1, sceneName, false, false); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.LoadScene(sceneBuildIndex, null, mode == LoadSceneMode.Additive, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(-1, sceneName, mode == LoadSceneMode.Additive, false); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadScene(sceneBuildIndex, null, false, true); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadScene(-1, sceneName, false, true); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Engine.LoadScene(sceneBuildIndex, null, mode == LoadSceneMode.Additive, true); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadScene(-1, sceneName, mode == LoadSceneMode.Additive, true); }
	}
}
