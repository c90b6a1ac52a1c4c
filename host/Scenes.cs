// The start: the game's scenes as the engine's scene files would create them (root objects with the game's real classes
// and the serialized values the scenes set). Scene ids and names follow SceneLoadingManager.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string MainSceneName = "Main";

	public static void Register()
	{
		Engine.RegisterScene(0, "CompanyLogo", () => Create<CompanyLogo>("CompanyLogo"));
		Engine.RegisterScene(1, "Splash", () => Set(Create<NewSplashLoader>("Splash"), "needshowNextScene", true));
		Engine.RegisterScene(2, "Intro", () => Create<IntroTrailer>("IntroTrailer"));
		Engine.RegisterScene(3, "Buffer", () =>
		{
			Create<BufferScene>("BufferScene");
			Create<MainLoaderUI>("Loader/MainLoaderUI");
		});
		Engine.RegisterScene(4, MainSceneName, BuildMain);
	}

	private static void BuildMain()
	{
		var ui = Create<UIManager>("UIManager");
		var uiCamera = new GameObject("UICamera", typeof(Camera));
		uiCamera.transform.SetParent(ui.transform, false);
		new GameObject("GUINodeInfo").transform.SetParent(uiCamera.transform, false);
		Set(ui, "uiCamera", uiCamera.GetComponent<Camera>());
		Engine.FillSerializedReferences(ui.gameObject);

		var loader = new GameObject("GameLoader");
		loader.SetActive(false);
		var gameLoader = loader.AddComponent<GameLoader>();
		Get<System.Collections.Generic.List<GameObject>>(gameLoader, "managers").Add(Resources.Load<GameObject>("Profile"));
		var splash = Resources.Load<GameObject>("SplashLoader");
		Get<System.Collections.Generic.List<GameObject>>(gameLoader, "sceneComponents").Add(splash);
		loader.SetActive(true);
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

	private static T Set<T>(T target, string field, object value) where T : Component
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		return target;
	}

	private static TValue Get<TValue>(object target, string field)
	{
		return (TValue)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
