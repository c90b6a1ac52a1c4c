using System;
using UnityEngine;

/// <summary>
/// An obstacle that explodes when shot and breaks the obstacles of its chunk within its radius;
/// breaking two or more that way is a multikill.
/// </summary>
public class ExplosiveLevelComponent : LevelComponentObstacle
{
	private const int MULTIKILL_COUNT = 2;

	public static event Action OnMultikillEvent;

	[SerializeField]
	private float explosionRadius = 6f;

	public override void Shot()
	{
		Break();

		Chunk chunk = GetComponentInParent<Chunk>();
		if (chunk == null)
		{
			return;
		}

		int killed = 0;
		foreach (LevelComponentObstacle obstacle in chunk.GetComponentsInChildren<LevelComponentObstacle>())
		{
			if (Vector3.Distance(obstacle.transform.position, transform.position) <= explosionRadius)
			{
				obstacle.Shot();
				killed++;
			}
		}

		if (killed >= MULTIKILL_COUNT && OnMultikillEvent != null)
		{
			OnMultikillEvent();
		}
	}
}
