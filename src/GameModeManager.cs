/*
 * Keeps a single GameModeManager, found by its GameObject name or created on first use. It holds
 * the current game mode and an endlessNode value that follows the profile's AvailableNode.
 */
using UnityEngine;

public class GameModeManager:MonoBehaviour {

	private static GameModeManager instance;
	public int endlessNode = 9991;
	public GameModeManager()
	{
		
	}

	/// <summary>
	/// story is another name for mark, so both have the same value.
	/// </summary>
	public enum GameMode {mark, challenge, endless, story = mark}
	public GameMode gameMode = GameMode.mark;

	public static GameModeManager Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject gameModeManagerObj = GameObject.Find("GameModeManager");

				if(gameModeManagerObj)
				{
					instance = gameModeManagerObj.GetComponent<GameModeManager>();
				}
				else
				{
					gameModeManagerObj = new GameObject("GameModeManager");
					instance = gameModeManagerObj.AddComponent<GameModeManager>();
				}
			}

			return instance ;
		}
	}

	private void OnEnable()
	{
		Profile.OnAvailibleNodeChanged += OnAvailibleNodeChanged;

		OnAvailibleNodeChanged();
	}

	private void OnDisable()
	{
		Profile.OnAvailibleNodeChanged -= OnAvailibleNodeChanged;
	}

	/// <summary>
	/// The checks run from the lowest threshold to the highest, so the last one passed wins. For
	/// example, AvailableNode 20 sets 9992 and then 9993. At 7 or below, endlessNode is not
	/// changed.
	/// </summary>
	private void OnAvailibleNodeChanged()
	{
		if(SingletonMonoBehaviour<Profile>.Instance.AvailableNode > 7)
		{
			endlessNode = 9992;
		}

		if(SingletonMonoBehaviour<Profile>.Instance.AvailableNode > 17)
		{
			endlessNode = 9993;
		}

		if(SingletonMonoBehaviour<Profile>.Instance.AvailableNode > 30)
		{
			endlessNode = 9994;
		}

		if(SingletonMonoBehaviour<Profile>.Instance.AvailableNode > 38)
		{
			endlessNode = 9995;
		}
	}
	
}
