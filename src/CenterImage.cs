using UnityEngine;

/// <summary>
/// The tick mark on the hero in the middle of the heroes list, shown when that hero is the one chosen
/// to play.
/// </summary>
public class CenterImage : MonoBehaviour
{
	[SerializeField]
	private GameObject tick;

	public void SetTickObj()
	{
		tick.SetActive(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId == SingletonMonoBehaviour<Profile>.Instance.GetCurrentGunID());
	}
}
