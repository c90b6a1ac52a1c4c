using System.Collections.Generic;

/// <summary>
/// Follows the pellets of one rifle shot; it is ready for another shot once they are all gone.
/// </summary>
public class RifleShotHelper
{
	private List<Bullet> bullets = new List<Bullet>();

	public bool IsReady
	{
		get { return bullets.TrueForAll(bullet => bullet == null || !bullet.gameObject.activeInHierarchy); }
	}

	public void Fire(List<Bullet> shotBullets)
	{
		bullets = shotBullets;
	}
}
