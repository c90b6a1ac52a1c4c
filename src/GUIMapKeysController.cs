/*
 * Holds serialized sprite names: one for the zone star counter, and a map star name chosen by the
 * enabled flag.
 */
using UnityEngine;

public class GUIMapKeysController : MonoBehaviour
{
	[SerializeField] private string zoneStarCounter, mapStarDefault, mapStarDisabled;

	public string ZoneStarSpriteName
	{
		get
		{
			return zoneStarCounter;
		}
	}

	public string GetMapStarSpriteName(bool enabledSprite = false)
	{
		return enabledSprite ? mapStarDefault : mapStarDisabled;
	}
}
