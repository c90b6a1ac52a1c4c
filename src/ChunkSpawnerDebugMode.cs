/*
 * On-screen debug menu for the ChunkSpawner on the same object. It always shows the name of the
 * chunk at z = 0. Outside the running state, it also shows a button labelled with the main chunk
 * type, which opens a scrolling list of the spawner's debug-visible types. Picking a type sets
 * mainChunkType and resets the game layer controller. Positions and sizes are fractions of the
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChunkSpawnerDebugMode : MonoBehaviour
{
    #region Inspector Fields

	/// <summary>
	/// Fractions of screen width and height; buttonDelta is the gap between rows as a fraction of
	/// screen height.
	/// </summary>
	public Vector2 initialPosition = new Vector2(0, 0);
	public Vector2 buttonSize = new Vector2(0.2f, 0.05f);
	public float buttonDelta;
    
    #endregion

	private ChunkSpawner chunkSpawner;
	private List<string> chunksTypes;
	private Vector2 scrollPosition = Vector2.zero;
	private bool showScrollView;

    private bool isStarted;

    #region MonoBehaviour

    private void Start()
    {
        chunkSpawner = GetComponent<ChunkSpawner>();
        // The type list is read once here, so blocks added later do not appear.
        chunksTypes = chunkSpawner.GetChunksTypes();

        isStarted = true;
    }

	private void DrawGUI()
	{
        if (!SingletonMonoBehaviour<DebugGUI>.Instance.IsShown)
        {
            return;
        }

        GUIStyle scrollbarStyle = GUI.skin.verticalScrollbar;
		// Widens the shared skin scrollbar while the list is drawn; it is set back to 15 at the
		// end.
		scrollbarStyle.fixedWidth = 49;

        GUI.Label(new Rect(25, Screen.height - 25, Screen.width, 25), chunkSpawner.GetCurrentChunkName());

		if(!isStarted || SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			return;
		}

		Vector2 scrennInitPos = ToScreen(initialPosition);
		Vector2 screenButtonSize = ToScreen(buttonSize);

		float deltaScreen = buttonDelta * Screen.height;
		if(!showScrollView)
		{
			if(GUI.Button(new Rect(scrennInitPos.x, scrennInitPos.y, screenButtonSize.x, screenButtonSize.y), chunkSpawner.mainChunkType))
			{
				showScrollView = true;
			}
		}

		if(showScrollView)
		{
			// The view height is capped at the screen height. Example: on a 1000 px screen, a
			// button height of 0.05 and a delta of 0.01 give 60 px rows; 20 types need 1200 px, so
			// the view shows 1000 and scrolls.
			scrollPosition = GUI.BeginScrollView(new Rect(scrennInitPos.x, scrennInitPos.y, screenButtonSize.x + 50, Mathf.Min((screenButtonSize.y + deltaScreen) * chunksTypes.Count, Screen.height)), scrollPosition, new Rect(0, 0, screenButtonSize.x, (screenButtonSize.y + deltaScreen) * chunksTypes.Count));
				for(int i = 0; i < chunksTypes.Count; i++)
				{
					if(GUI.Button(new Rect(0, (screenButtonSize.y + deltaScreen) * i, screenButtonSize.x, screenButtonSize.y), chunksTypes[i]))
					{
						ChangeChunksType(chunksTypes[i]);
					}
				}
			GUI.EndScrollView();
		}
		scrollbarStyle.fixedWidth = 15;
	}
    #endregion

    #region Private Methods

	private void ChangeChunksType(string newType)
	{
        chunkSpawner.mainChunkType = newType;

        SingletonMonoBehaviour<GameLayerController>.Instance.Reset();
        showScrollView = false;
	}

    #endregion

    #region Static

	public static Rect ToScreen(Rect r)
    {
        return new Rect(r.xMin * Screen.width, r.yMin * Screen.height, r.width * Screen.width, r.height * Screen.height);
    }

    public static Vector2 ToScreen(Vector2 v)
    {
        return new Vector2(v.x * Screen.width, v.y * Screen.height);
    }

    #endregion
}
