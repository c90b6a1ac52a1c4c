using UnityEngine;

/// <summary>
/// A fired bullet: it flies along its direction for the gun's shooting distance, breaks the first
/// obstacle it reaches and goes back to the pool.
/// </summary>
public class Bullet : MonoBehaviour
{
	[SerializeField]
	private float speed = 80f;

	private Vector3 direction;
	private float distanceLeft;
	private bool isFlying;
	private Transform cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public void Fire()
	{
		Fire(Vector3.forward);
	}

	/// <summary>
	/// Towards the track at x, at the end of the shooting distance.
	/// </summary>
	public void Fire(float x)
	{
		Fire(new Vector3(x - CachedTransform.position.x, 0f, ShootingDistance));
	}

	public void Fire(Vector3 fireDirection)
	{
		direction = fireDirection.normalized;
		distanceLeft = ShootingDistance;
		isFlying = true;
	}

	private float ShootingDistance
	{
		get { return SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ShootingDistance; }
	}

	private void Update()
	{
		if (!isFlying || SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsRunning)
		{
			return;
		}

		float step = speed * Time.deltaTime;
		CachedTransform.position += direction * step;
		distanceLeft -= step;
		if (distanceLeft <= 0f)
		{
			Finish();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		LevelComponentObstacle obstacle = other.GetComponentInParent<LevelComponentObstacle>();
		if (isFlying && obstacle != null)
		{
			obstacle.Shot();
			Finish();
		}
	}

	private void Finish()
	{
		isFlying = false;
		ObjectPoolHelper.ReturnToPool(gameObject);
	}
}
