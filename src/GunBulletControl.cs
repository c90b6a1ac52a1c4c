using UnityEngine;

/// <summary>
/// The bullet prefab of each gun.
/// </summary>
public class GunBulletControl
{
	private const string BULLETS_PATH = "Guns/Bullets/{0}/Bullet";

	public GameObject GetObjectForType(GunID gunId)
	{
		return Resources.Load<GameObject>(string.Format(BULLETS_PATH, gunId));
	}
}
