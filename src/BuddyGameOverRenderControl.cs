/*
 * Awake creates a disabled camera and a scroller as children when none is assigned in the
 * inspector. Show enables both and sets the scroll flag, then maps the last obstacle the actor hit
 * to a result scene. Hide undoes these steps in reverse order.
 */
using UnityEngine;

/// <summary>
/// The results screen's view of the buddy: its camera and the decor scrolling past behind it. The
/// scene shown follows what the runner died of.
/// </summary>
public class BuddyGameOverRenderControl : SingletonMonoBehaviour<BuddyGameOverRenderControl>
{
	public Camera renderCamera;

	[SerializeField]
	private DecorChunksScroller chunksScroller;
	[SerializeField]
	private float scrollSpeed = 5f;

	public DecorChunksScroller ChunksScroller
	{
		get { return chunksScroller; }
	}

	public float ScrollSpeed
	{
		get { return scrollSpeed; }
	}

	public bool IsDecorShouldBeScrolled { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		// Created disabled, so it renders nothing until Show.
		if (renderCamera == null)
		{
			renderCamera = CreateChild<Camera>("RenderCamera");
			renderCamera.enabled = false;
		}
		if (chunksScroller == null)
		{
			chunksScroller = CreateChild<DecorChunksScroller>("ChunksScroller");
		}
	}

	public ResultSceneType Show()
	{
		renderCamera.enabled = true;
		chunksScroller.Activate(true);
		IsDecorShouldBeScrolled = true;

		// No collided obstacle, or one of any other component type, gives the Default scene.
		LevelComponentObstacle obstacle = SingletonMonoBehaviour<Actor>.Instance.lastCollided;
		if (obstacle != null)
		{
			switch (obstacle.ComponentType)
			{
			case LevelComponentType.PinkBear:
				return ResultSceneType.BearDeath;
			case LevelComponentType.Helicopter:
				return ResultSceneType.HelicopterDeath;
			case LevelComponentType.MonsterTruck:
				return ResultSceneType.MonsterTruckDeath;
			}
		}
		return ResultSceneType.Default;
	}

	public void Hide()
	{
		IsDecorShouldBeScrolled = false;
		chunksScroller.Deactivate();
		renderCamera.enabled = false;
	}

	private T CreateChild<T>(string childName) where T : Component
	{
		GameObject child = new GameObject(childName);
		// Passing false keeps the child's identity local transform, so it sits at the parent's
		// origin.
		child.transform.SetParent(transform, false);
		return child.AddComponent<T>();
	}
}
