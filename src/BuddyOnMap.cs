/*
 * Shows or hides the map buddy by toggling its rig object, passes appear and disappear to the rig
 * controller, and places the buddy with a world position and rotation and a local scale.
 */
using UnityEngine;

/// <summary>
/// The player's character standing on the map's current node.
/// </summary>
public class BuddyOnMap : MonoBehaviour
{
	[SerializeField]
	private MapBuddyRigController rigController;

	public void LoadRig()
	{
		rigController.gameObject.SetActive(true);
	}

	public void UnloadRig()
	{
		rigController.gameObject.SetActive(false);
	}

	public void BuddyAppear()
	{
		rigController.SetBuddyAppearState();
	}

	public void BuddyDisappear()
	{
		rigController.SetBuddyDisappearState();
	}

	public void SetTransformProperties(Vector3 position, Vector3 eulerAngles, Vector3 scale)
	{
		transform.position = position;
		transform.eulerAngles = eulerAngles;
		transform.localScale = scale;
	}
}
