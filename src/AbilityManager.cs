/*
 * Builds the four abilities lazily from the inspector durations, advances them through Tick each
 * frame, and stops them through their IsActived setter when Actor raises a full hit or a reset.
 * Starting the air strike reaches AirStrike through that ability's OnActivated event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's abilities. Their timers run only while the runner is running; a full hit or a reset
/// stops them all. An air strike breaks every obstacle on the floor ahead.
/// </summary>
public class AbilityManager : SingletonMonoBehaviour<AbilityManager>
{
	/// <summary>
	/// The upgrade cap of all four; each level adds durationPerLevel, so a 10 s magnet lasts 15 s
	/// at level 5.
	/// </summary>
	private const int MAX_LEVEL = 5;

	[SerializeField]
	private float dashDuration = 5f;
	[SerializeField]
	private float magnetDuration = 10f;
	[SerializeField]
	private float goldenRainDuration = 10f;
	[SerializeField]
	private float airStrikeDuration = 1f;
	[SerializeField]
	private float durationPerLevel = 1f;

	/// <summary>
	/// Built on first access through Abilities, which reads the inspector durations at that moment;
	/// changing those fields afterwards doesn't reach the built abilities.
	/// </summary>
	private Dictionary<AbilityType, Ability> abilities;

	private Dictionary<AbilityType, Ability> Abilities
	{
		get
		{
			if (abilities == null)
			{
				abilities = new Dictionary<AbilityType, Ability>();
				abilities.Add(AbilityType.Dash, new Ability(AbilityType.Dash, dashDuration, durationPerLevel, MAX_LEVEL));
				abilities.Add(AbilityType.Magnet, new Ability(AbilityType.Magnet, magnetDuration, durationPerLevel, MAX_LEVEL));
				abilities.Add(AbilityType.GoldenRain, new Ability(AbilityType.GoldenRain, goldenRainDuration, durationPerLevel, MAX_LEVEL));
				// With no per-level time the air strike lasts airStrikeDuration at any level.
				abilities.Add(AbilityType.AirStrike, new Ability(AbilityType.AirStrike, airStrikeDuration, 0f, MAX_LEVEL));
				// Subscribed once; restarting the air strike while it is active only resets its
				// timer and raises no OnActivated, so nothing is broken again.
				abilities[AbilityType.AirStrike].OnActivated += AirStrike;
			}
			return abilities;
		}
	}

	public Ability DashAbility
	{
		get { return Abilities[AbilityType.Dash]; }
	}

	public Ability MagnetAbility
	{
		get { return Abilities[AbilityType.Magnet]; }
	}

	public Ability GoldenRainAbility
	{
		get { return Abilities[AbilityType.GoldenRain]; }
	}

	public Ability AirStrikeAbility
	{
		get { return Abilities[AbilityType.AirStrike]; }
	}

	private void OnEnable()
	{
		Actor.FullHitEvent += StopAllAbilities;
		Actor.ResetToStartEvent += StopAllAbilities;
	}

	private void OnDisable()
	{
		Actor.FullHitEvent -= StopAllAbilities;
		Actor.ResetToStartEvent -= StopAllAbilities;
	}

	private void Update()
	{
		// Outside the running state or after a full hit Tick isn't called, so each ability's time
		// left holds.
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning && !SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
		{
			foreach (Ability ability in Abilities.Values)
			{
				ability.Tick(Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Null for None and All.
	/// </summary>
	public Ability GetAbilityOfType(AbilityType type)
	{
		Ability ability;
		Abilities.TryGetValue(type, out ability);
		return ability;
	}

	public void StopAbilities(AbilityType type)
	{
		foreach (Ability ability in Abilities.Values)
		{
			if (type == AbilityType.All || ability.Type == type)
			{
				ability.IsActived = false;
			}
		}
	}

	private void StopAllAbilities()
	{
		StopAbilities(AbilityType.All);
	}

	private void AirStrike()
	{
		GameLayerController layer = SingletonMonoBehaviour<GameLayerController>.InstanceIfExist;
		if (layer == null)
		{
			return;
		}

		foreach (Chunk chunk in layer.floorChunkSpawner.SpawnedChunks)
		{
			foreach (LevelComponentObstacle obstacle in chunk.GetComponentsInChildren<LevelComponentObstacle>())
			{
				// Only obstacles with a larger z than the runner's, ahead of it, are shot.
				if (obstacle.transform.position.z > SingletonMonoBehaviour<Actor>.Instance.Position.z)
				{
					obstacle.Shot();
				}
			}
		}
	}
}
