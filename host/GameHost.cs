// The start: does the engine's part (scenes, frames, the phone's screen and touch in plain text) and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
	private const float MaxSecondsToFirstScreen = 120f;

	private readonly TextWriter output;

	public GameHost(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>
	/// Starts the game from scene 0 with its saved data in dataDirectory and plays until the first screen opens.
	/// </summary>
	public void Start(string dataDirectory)
	{
		Engine.Reset();
		Engine.PersistentDataPath = dataDirectory;
		Directory.CreateDirectory(dataDirectory);
		var port = GameServerStandIn.GameServer.Start();
		// The user's GAME_HOSTS (already in Engine.Hosts) goes over the start's own mappings, a bare host over its host:port.
		foreach (var pair in GameServerStandIn.GameServer.HostsSetting(port))
		{
			if (!Engine.Hosts.ContainsKey(pair.Key) && !Engine.Hosts.ContainsKey(pair.Key.Split(':')[0]))
			{
				Engine.Hosts[pair.Key] = pair.Value;
			}
		}
		Scenes.Register();
		Prefabs.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		WaitFor(() => CurrentScreen() != null, MaxSecondsToFirstScreen);
		Engine.RunFor(1f);
	}

	public void WaitFor(Func<bool> condition, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds && !condition(); t += Engine.FrameDelta)
		{
			Engine.Step();
		}
	}

	public static BaseUI CurrentScreen()
	{
		var manager = Engine.AllObjects<UIManager>().FirstOrDefault();
		return manager != null ? manager.CurrentScreen : null;
	}

	/// <summary>
	/// Runs one typed command; returns false on quit.
	/// </summary>
	public bool Execute(string line)
	{
		var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
		{
			return true;
		}
		switch (parts[0])
		{
			case "quit":
				return false;
			case "show":
				break;
			case "wait":
				Engine.RunFor(parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
				break;
			case "click":
				if (parts.Length < 2 || !Click(line.Trim().Substring(6).Trim()))
				{
					output.WriteLine("no such button");
				}
				Engine.RunFor(1f);
				break;
			case "back":
				// The phone's back key: down for one frame.
				Engine.PressKey(KeyCode.Escape);
				Engine.RunFor(1f);
				break;
			case "type":
				if (parts.Length < 2 || !Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty))
				{
					output.WriteLine("no such input field");
				}
				Engine.RunFor(0.5f);
				break;
			default:
				output.WriteLine("commands: click NAME, type NAME TEXT, back, wait SECONDS, show, quit");
				return true;
		}
		output.Write(Describe());
		return true;
	}

	public bool Click(string name)
	{
		foreach (var go in Candidates(name))
		{
			// As the event system does: every click handler on the object gets the tap (a disabled or non-interactable
			// button ignores it), and an exception in a handler is logged.
			var button = go.GetComponent<Button>();
			var listener = go.GetComponent<UIEventListener>();
			var item = go.GetComponent<tk2dUIItem>();
			if (button == null && (listener == null || listener.onClick == null) && item == null)
			{
				continue;
			}
			Handle(() => { if (button != null) button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)); });
			Handle(() => { if (listener != null && listener.onClick != null) listener.onClick(go); });
			Handle(() => { if (item != null) item.SimulateClick(); });
			return true;
		}
		return false;
	}

	private static void Handle(Action handler)
	{
		try
		{
			handler();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	public bool Type(string name, string text)
	{
		foreach (var go in Candidates(name))
		{
			var field = go.GetComponent<InputField>();
			if (field != null)
			{
				Handle(() => { field.text = text; });
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Active objects so named (or whose path ends so), those of the open screen first.
	/// </summary>
	private static IEnumerable<GameObject> Candidates(string name)
	{
		var screen = CurrentScreen();
		return Engine.AllObjects<Transform>()
			.Where(t => t.gameObject.activeInHierarchy && (t.name == name || PathOf(t).EndsWith("/" + name)))
			.OrderBy(t => screen != null && t.IsChildOf(screen.transform) ? 0 : 1)
			.Select(t => t.gameObject)
			.ToList();
	}

	private static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// The open screen and what it shows: its active texts and buttons.
	/// </summary>
	public string Describe()
	{
		var text = new StringBuilder();
		var screen = CurrentScreen();
		var roots = new List<Transform>();
		if (screen != null)
		{
			text.AppendLine("== screen: " + screen.ID + " (scene " + Application.loadedLevelName + ")");
			roots.AddRange(UIManager.mPreWindowStack.Where(w => w != null && w.gameObject.activeInHierarchy).Select(w => w.transform));
			if (!roots.Contains(screen.transform))
			{
				roots.Add(screen.transform);
			}
			var bar = UIManager.Instance.navigationBar;
			if (bar != null && bar.gameObject.activeInHierarchy)
			{
				roots.Add(bar.transform);
			}
		}
		else
		{
			text.AppendLine("== scene: " + Application.loadedLevelName);
			roots.AddRange(Engine.AllObjects<Transform>().Where(t => t.parent == null && t.gameObject.activeInHierarchy));
		}
		foreach (var root in roots.Distinct())
		{
			foreach (var label in root.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)))
			{
				text.AppendLine("  text " + label.name + ": " + label.text.Replace("\n", " "));
			}
			foreach (var label in root.GetComponentsInChildren<tk2dTextMesh>().Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)))
			{
				text.AppendLine("  text " + label.name + ": " + label.text.Replace("\n", " "));
			}
			foreach (var button in root.GetComponentsInChildren<Button>().Where(b => b.gameObject.activeInHierarchy))
			{
				text.AppendLine("  button " + button.name);
			}
			foreach (var listener in root.GetComponentsInChildren<UIEventListener>().Where(b => b.gameObject.activeInHierarchy && b.onClick != null))
			{
				text.AppendLine("  button " + listener.name);
			}
			foreach (var item in root.GetComponentsInChildren<tk2dUIItem>().Where(b => b.gameObject.activeInHierarchy))
			{
				text.AppendLine("  button " + item.name);
			}
		}
		return text.ToString();
	}
}
