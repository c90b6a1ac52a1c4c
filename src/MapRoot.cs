using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Root of the additive Map scene. Lays out the zones and their level entries from
/// Resources/Map/MapLevels (levels per zone, keys and gems asked by the gate after it) when the
/// scene brings none, and tells the map controller each time the map becomes active.
/// </summary>
public class MapRoot : SingletonMonoBehaviour<MapRoot>
{
	private const string LEVELS_PATH = "Map/MapLevels";
	private const string ZONE_PREFAB_PATH = "Map/GUIMapZoneController";
	private const string ENTRY_PREFAB_PATH = "Map/GUILevelEntryNew";
	private const float NODE_STEP = 10f;

	/// <summary>
	/// Raised each time the map root is enabled (the scene loaded or shown again); the handlers are
	/// dropped once called.
	/// </summary>
	public static event Action OnLoaded;

	protected override void Awake()
	{
		base.Awake();
		if (GetComponentsInChildren<GUIMapZoneController>(true).Length == 0)
		{
			BuildLevels();
		}
	}

	private void OnEnable()
	{
		Action handlers = OnLoaded;
		OnLoaded = null;
		if (handlers != null)
		{
			handlers();
		}
	}

	private void BuildLevels()
	{
		JObject data = JObject.Parse(Resources.Load<TextAsset>(LEVELS_PATH).text);
		GameObject zonePrefab = Resources.Load<GameObject>(ZONE_PREFAB_PATH);
		GameObject entryPrefab = Resources.Load<GameObject>(ENTRY_PREFAB_PATH);

		int levelNumber = 0;
		JArray zones = (JArray)data["zones"];
		for (int z = 0; z < zones.Count; z++)
		{
			GameObject zoneObject = Instantiate(zonePrefab);
			zoneObject.name = string.Format("Zone{0:00}", z + 1);
			zoneObject.transform.parent = transform;

			GUIMapZoneController zone = zoneObject.GetComponent<GUIMapZoneController>();
			zone.KeysToOpen = (int)zones[z]["keys"];
			zone.GemsToOpen = (int)zones[z]["gems"];

			int nodes = (int)zones[z]["nodes"];
			for (int n = 0; n < nodes; n++)
			{
				levelNumber++;
				GameObject entry = Instantiate(entryPrefab);
				entry.name = "Node" + levelNumber;
				entry.transform.parent = zoneObject.transform;
				entry.transform.localPosition = new Vector3(0f, 0f, levelNumber * NODE_STEP);
				entry.AddComponent<MapRoadController>();
			}
			zone.GateLock.localPosition = new Vector3(0f, 0f, (levelNumber + 0.5f) * NODE_STEP);
		}
	}
}
