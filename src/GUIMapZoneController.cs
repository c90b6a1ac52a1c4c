using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One zone of the map: its level entries and the gate to the next zone. The gate is reached when
/// the zone's last level has a star; it opens by itself once the player has the keys (stars) it
/// asks for, or from the unlock popup for gems.
/// </summary>
public class GUIMapZoneController : MonoBehaviour
{
	[SerializeField] private Transform gateLock;
	[SerializeField] private GameObject gateLockIdleFx;
	[SerializeField] private MapZoneKing zoneKing;
	[SerializeField] private int keysToOpen;
	[SerializeField] private int gemsToOpen;

	private List<GUILevelEntryNew> zoneEntries;

	public List<GUILevelEntryNew> ZoneEntries
	{
		get
		{
			if (zoneEntries == null)
			{
				zoneEntries = new List<GUILevelEntryNew>(GetComponentsInChildren<GUILevelEntryNew>(true));
			}
			return zoneEntries;
		}
	}

	public int CurrentZone { get; set; }
	public NodeTypes CurrentZoneType { get; set; }
	public bool IsGateOpened { get; private set; }

	public int KeysToOpen
	{
		get { return keysToOpen; }
		set { keysToOpen = value; }
	}

	public int GemsToOpen
	{
		get { return gemsToOpen; }
		set { gemsToOpen = value; }
	}

	public MapZoneKing ZoneKing
	{
		get { return zoneKing; }
	}

	public Transform GateLock
	{
		get { return gateLock; }
	}

	public GameObject GateLockIdleFx
	{
		get { return gateLockIdleFx; }
	}

	private GUIMapLevelsControllerNew MapController
	{
		get { return SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance; }
	}

	private bool IsLastZone
	{
		get { return CurrentZone >= MapController.ZoneControllers.Count; }
	}

	private void Start()
	{
		UIEventListener.Get(gateLock.gameObject).onClick += OnGateClicked;
	}

	private void OnGateClicked(GameObject gate)
	{
		if (!IsGateOpened && !IsLastZone)
		{
			ClickWithoutDelay();
		}
	}

	/// <summary>
	/// Opens a reached gate when the player has enough keys, then reports the check to the map.
	/// </summary>
	public void CheckGates()
	{
		Profile profile = SingletonMonoBehaviour<Profile>.Instance;
		if (!IsGateOpened && !IsLastZone && CurrentZone == profile.AvailableZone && ZoneEntries.Count > 0)
		{
			int lastNode = ZoneEntries[ZoneEntries.Count - 1].LevelNumber;
			if (profile.MapData.GetNodeCompletedStarsForNode(lastNode) > 0 && profile.MapData.TotalNodeStarsCount >= keysToOpen)
			{
				OpenGate();
			}
		}

		MapController.IncreaseCheckedGatesCount();
	}

	public void ClickWithoutDelay()
	{
		MapController.ClickGates(gateLock.localPosition.z, CurrentZone, keysToOpen, new PriceTierManager.PriceTier(gemsToOpen, InGameCurrencyType.Gems));
	}

	/// <summary>
	/// Opens the gate and makes the first level of the next zone available.
	/// </summary>
	public void OpenGate()
	{
		OpenGateAfterDataLoaded();
		SingletonMonoBehaviour<Profile>.Instance.UnlockNextZone(CurrentZone + 1, MapController.FirstNodeIndexAfterCurrentZone(CurrentZone));

		GameObject fx = MapController.GateOpenedFx;
		if (fx != null)
		{
			Transform fxTransform = ObjectPoolHelper.Clone(fx, false).transform;
			fxTransform.parent = MapController.NodeFXParent;
			fxTransform.position = gateLock.position;
		}
		SoundsManager.Play("GateOpened");
	}

	/// <summary>
	/// Shows the gate as open without unlocking anything, for zones already passed.
	/// </summary>
	public void OpenGateAfterDataLoaded()
	{
		IsGateOpened = true;
		gateLock.gameObject.SetActive(false);
		gateLockIdleFx.SetActive(false);
	}

	public void PlayReachedGateFx()
	{
		MapController.MapCameraControl.SmallShake();
		SoundsManager.Play("GateReached");
	}

	public void UnloadZoneKing(UserType type)
	{
		zoneKing.Unload(type);
	}
}
