using UnityEngine;
using System.Collections.Generic;
using System;

public class GameLoader : SingletonMonoBehaviour<GameLoader>
{
	[SerializeField]
	private List<GameObject> managers = new List<GameObject>();
	[SerializeField]
	private List<GameObject> sceneComponents = new List<GameObject>();
	[SerializeField]
	private List<GameObject> sceneObjects = new List<GameObject>();
	public static bool SceneDidLoaded = true;

    // create and setup all gameobj
	protected override void Awake()
	{
		base.Awake();
		// The flag stays false from Awake until LoadingComplete runs.
		SceneDidLoaded = false;
		
		InitializeManagers();
		InitializeComponents();
	}
	
	private void Start()
	{
		// When there is no Profile yet, loading is left to finish elsewhere.
		if(SingletonMonoBehaviour <Profile>.InstanceIfExist) {
			LoadingComplete();
		} 
	}

    // clear what player load on memory
	private void MemoryClear()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	public static void DebugLog(string action) {
    }
	
	public void RestartGame() {
		InitializeManagers();
		InitializeComponents();
	}
	// setup game
	private void InitializeManagers()
	{
		// clone all managers and setup resources
		foreach (var manager in managers)
		{
			if (manager == null) 
			{
                //something don't have data to managers. Pass to next
				continue;
			}
			
			var newManager = Instantiate(manager);
			newManager.name = manager.name;
			
			//to setup gameManager to use resource in GameObj, initialize on Hierachy
			newManager.transform.parent = this.transform;
			sceneObjects.Add(newManager);
		}
		
		// The lists are cleared after cloning, so a RestartGame call clones nothing again unless
		// they are refilled.
		managers.Clear();
	}
	// setup Component
	private void InitializeComponents()
	{
        // clone all Components and setup resources
		foreach (var sceneComponent in sceneComponents)
		{			
			var newSceneComponent = Instantiate(sceneComponent);
			newSceneComponent.name = sceneComponent.name;
			
			sceneObjects.Add(newSceneComponent);
		}
		
		sceneComponents.Clear();
    }
	
	private void LoadingComplete()
	{
        SingletonMonoBehaviour <Profile>.Instance.LoadData();
		
		foreach (var o in sceneObjects)
        {
            // OnSceneLoaded is sent to every cloned object after the profile data is loaded;
            // receivers are optional.
            o.BroadcastMessage("OnSceneLoaded", SendMessageOptions.DontRequireReceiver);
        }
		
		SceneDidLoaded = true;
    }
}
