using System;
using UnityEngine;

/// <summary>
/// An obstacle on the track. Running into it is a full hit, unless a dash smashes it, a slide kicks
/// it or a jump headbutts it where it allows that; a bullet breaks it. Each break adds mayhem and
/// raises the combo.
/// </summary>
public class LevelComponentObstacle : MonoBehaviour
{
	public static event Action OnDestroyedInDash;
	public static event Action OnHeadDestroy;
	public static event Action OnSlideDestroy;

	[SerializeField]
	private LevelComponentType componentType;
	[SerializeField]
	private ObstacleHitType hitType = ObstacleHitType.Front;
	[SerializeField]
	private bool destroyableBySlide;
	[SerializeField]
	private bool destroyableByHead;
	[SerializeField]
	private int mayhemPoints = 1;

	public LevelComponentType ComponentType
	{
		get { return componentType; }
	}

	public ObstacleHitType HitType
	{
		get { return hitType; }
	}

	private void OnTriggerEnter(Collider other)
	{
		Actor actor = other.GetComponentInParent<Actor>();
		if (actor == null || actor.isFullCollided)
		{
			return;
		}

		if (SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived)
		{
			Break();
			Fire(OnDestroyedInDash);
		}
		else if (destroyableBySlide && actor.IsSliding)
		{
			Break();
			Fire(OnSlideDestroy);
		}
		else if (destroyableByHead && actor.IsJumping)
		{
			Break();
			Fire(OnHeadDestroy);
		}
		else
		{
			actor.FullHit(this);
		}
	}

	/// <summary>
	/// A bullet reached the obstacle.
	/// </summary>
	public virtual void Shot()
	{
		Break();
	}

	protected void Break()
	{
		gameObject.SetActive(false);
		SingletonMonoBehaviour<MayhemMeterManager>.Instance.AddMayhemPoints(mayhemPoints);
		SingletonMonoBehaviour<MultiplierManager>.Instance.IncreaseCombo();
	}

	private static void Fire(Action handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
