// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes that the host registered with Engine.RegisterScene.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex, null, false, false); }
	}
}
