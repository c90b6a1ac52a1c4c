using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Build indices of the scenes after the splash: 0 CompanyLogo, 1 Splash, 2 Intro, 3 Buffer, 4 Main.
/// </summary>
public class SceneLoadingManager : SingletonMonoBehaviour<SceneLoadingManager>
{
	[SerializeField]
	private int introSceneId = 2;
	[SerializeField]
	private int bufferSceneId = 3;
	[SerializeField]
	private int mainSceneId = 4;

	public int IntroSceneId
	{
		get { return introSceneId; }
	}

	public int BufferSceneId
	{
		get { return bufferSceneId; }
	}

	public int MainSceneId
	{
		get { return mainSceneId; }
	}

	public void LoadSceneById(int sceneId, bool isAsync = true)
	{
		if (isAsync)
		{
			Application.LoadLevelAsync(sceneId);
		}
		else
		{
			SceneManager.LoadScene(sceneId);
		}
	}
}
