// The start: the game's scenes as the engine's scene files would create them (root objects with the game's real classes
// and the serialized values the scenes set). Scene ids and names follow SceneLoadingManager.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string MainSceneName = "Main";

	public static void Register()
	{
		// The first scene also holds the objects that stay for the whole game (DontDestroyOnLoad): the SDK's log-in
		// (HouseKeeper), its message receiver and the game server account.
		Engine.RegisterScene(0, "CompanyLogo", () =>
		{
			Create<CompanyLogo>("CompanyLogo");
			Create<HouseKeeper>("HouseKeeper");
			Create<SkyNetSDKController>("SkyNetSDKController");
			Create<LLParseManager>("LLParseManager");
		});
		Engine.RegisterScene(1, "Splash", () => Set(Create<NewSplashLoader>("Splash"), "needshowNextScene", true));
		Engine.RegisterScene(2, "Intro", () => Create<IntroTrailer>("IntroTrailer"));
		Engine.RegisterScene(3, "Buffer", () =>
		{
			Create<BufferScene>("BufferScene");
			Create<MainLoaderUI>("Loader/MainLoaderUI");
		});
		Engine.RegisterScene(4, MainSceneName, BuildMain);
		Engine.RegisterScene(5, "Map", () => Create<MapRoot>("MapRoot"));
	}

	private static void BuildMain()
	{
		// The loader first (it wakes first, as its execution order has it): it makes the managers (the Profile) and the
		// splash with no next scene.
		var loader = new GameObject("GameLoader");
		loader.SetActive(false);
		var gameLoader = loader.AddComponent<GameLoader>();
		Get<List<GameObject>>(gameLoader, "managers").Add(Resources.Load<GameObject>("Profile"));
		Get<List<GameObject>>(gameLoader, "sceneComponents").Add(Resources.Load<GameObject>("SplashLoader"));
		loader.SetActive(true);

		// UIManager: a canvas with the UI camera (GUINodeInfo under it), the navigation bar, touch button, lock panel and
		// shield (both hidden); the rest of its references as blank children.
		var uiObject = new GameObject("UIManager", typeof(RectTransform));
		uiObject.SetActive(false);
		var ui = uiObject.AddComponent<UIManager>();
		var uiCamera = new GameObject("UICamera", typeof(Camera));
		uiCamera.transform.SetParent(ui.transform, false);
		new GameObject("GUINodeInfo").transform.SetParent(uiCamera.transform, false);
		Set(ui, "uiCamera", uiCamera.GetComponent<Camera>());
		Engine.FillSerializedReferences(uiObject);
		// The phone's back key is heard on the UI's own object, which lasts as long as the main scene.
		uiObject.AddComponent<BackBtnBehaviourAndroid>();
		ui.lockPlanel.SetActive(false);
		Get<GameObject>(ui, "ShieldUIPopus").SetActive(false);
		uiObject.SetActive(true);

		// The map controller with its node prefabs (opened, closed, first opened), the zones' types in map order and, beside
		// it, its shaders, keys and rewards controls.
		var map = Create<GUIMapLevelsControllerNew>("GUIMapLevelsControllerNew");
		Set(map, "nodePrefabLinks", new List<GameObject> { Resources.Load<GameObject>(Prefabs.OpenedNode), Resources.Load<GameObject>(Prefabs.ClosedNode), Resources.Load<GameObject>(Prefabs.FirstOpenedNode) });
		var zoneTypes = new List<NodeTypes> { NodeTypes.Racks, NodeTypes.Forest, NodeTypes.City, NodeTypes.Desert, NodeTypes.Snow };
		Set(map, "nodeTypes", zoneTypes);
		Set(map, "zonesType", new List<NodeTypes>(zoneTypes));
		map.gameObject.AddComponent<MapShadersControl>();
		map.gameObject.AddComponent<GUIMapKeysController>();
		map.gameObject.AddComponent<MapNodeRewardControl>();
		Engine.FillSerializedReferences(map.gameObject);

		// The run: its level (spawners and chunk blocks), the game camera's rig with its Animator, and the epic titles with
		// the countdown that resumes a paused run.
		PrefabData.Create<GameLayerController>(null, "Level/GameLayer");
		Create<ThirdPersonCameraControl>("ThirdPersonCameraControl").gameObject.AddComponent<Animator>();
		var titles = new GameObject("EpicTitlesContainer");
		titles.SetActive(false);
		titles.AddComponent<EpicTitlesContainer>();
		var countdown = new GameObject("RunShootDestroy").AddComponent<GUIEpicTimerSequence>();
		countdown.transform.SetParent(titles.transform, false);
		typeof(GUIEpicSequence).GetField("epicTitleId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(countdown, EpicTitleId.RunShootDestroy);
		var splash = new GameObject("splash").AddComponent<GUIEpicTimerSplash>();
		splash.transform.SetParent(countdown.transform, false);
		Set(countdown, "sequence", new[] { new EpicTimerInfo { root = splash.gameObject, epicTimerSplash = splash } });
		Engine.FillSerializedReferences(titles);
		titles.SetActive(true);
		// The runner: a kinematic body whose box meets the track's triggers. The UI's touch button shoots.
		var runner = Create<Actor>("Actor").gameObject;
		runner.AddComponent<Rigidbody>().isKinematic = true;
		var body = runner.AddComponent<BoxCollider>();
		body.center = Vector3.up;
		body.size = new Vector3(1f, 2f, 1f);
		// The run's score multiplier hears the lobby's multiplier booster.
		Create<MultiplierManager>("MultiplierManager");
		var touch = Get<GameObject>(ui, "touchButton");
		Set(touch.AddComponent<TouchButton>(), "touchButton", touch);
	}

	/// <summary>
	/// A root object (or a child path "Parent/Child") carrying T, its serialized references filled as the scene's would be.
	/// </summary>
	private static T Create<T>(string path) where T : Component
	{
		Transform parent = null;
		var names = path.Split('/');
		for (int i = 0; i < names.Length - 1; i++)
		{
			var go = new GameObject(names[i]);
			go.transform.SetParent(parent, false);
			parent = go.transform;
		}
		var holder = new GameObject(names[names.Length - 1]);
		holder.SetActive(false);
		holder.transform.SetParent(parent, false);
		var component = holder.AddComponent<T>();
		Engine.FillSerializedReferences(holder);
		holder.SetActive(true);
		return component;
	}

	internal static T Set<T>(T target, string field, object value) where T : Component
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		return target;
	}

	private static TValue Get<TValue>(object target, string field)
	{
		return (TValue)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
