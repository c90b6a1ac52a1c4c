using System;

/// <summary>
/// A timed ability of the run. Its level (bought in the shop) lengthens it; activating starts the
/// timer and tells the listeners, both through the events and through NotificationCenter
/// ("OnActivated_Dash", "OnStopped_Dash" ...).
/// </summary>
public class Ability
{
	private const string LEVEL_KEY = "Ability.Level.";
	private const string DESCRIPTION_KEY = "gui.shop.ability.";
	private const string DURATION_TAG = "%tag_target%";

	public event Action OnActivated;
	public event Action OnStopped;

	private float baseDuration;
	private float durationPerLevel;
	private bool isActived;
	private float timeLeft;

	public Ability(AbilityType type, float baseDuration, float durationPerLevel, int maxLevel)
	{
		Type = type;
		this.baseDuration = baseDuration;
		this.durationPerLevel = durationPerLevel;
		MaxLevel = maxLevel;
	}

	public AbilityType Type { get; private set; }

	public int MaxLevel { get; private set; }

	public int Level
	{
		get { return CustomPlayerPrefs.GetInt(LEVEL_KEY + Type); }
		set { CustomPlayerPrefs.SetInt(LEVEL_KEY + Type, value, true); }
	}

	public bool CanMakeUpgrade
	{
		get { return Level < MaxLevel; }
	}

	/// <summary>
	/// Seconds at the current level: 5 s at level 0 with 1 s a level gives 8 s at level 3.
	/// </summary>
	public float Duration
	{
		get { return baseDuration + durationPerLevel * Level; }
	}

	public float TimeLeft
	{
		get { return timeLeft; }
	}

	/// <summary>
	/// Setting true (re)starts the timer; the listeners hear only a real start or stop.
	/// </summary>
	public bool IsActived
	{
		get { return isActived; }
		set
		{
			if (value)
			{
				timeLeft = Duration;
			}
			if (isActived == value)
			{
				return;
			}

			isActived = value;
			if (value)
			{
				NotificationCenter.Invoke("OnActivated_" + Type);
				if (OnActivated != null)
				{
					OnActivated();
				}
			}
			else
			{
				timeLeft = 0f;
				NotificationCenter.Invoke("OnStopped_" + Type);
				if (OnStopped != null)
				{
					OnStopped();
				}
			}
		}
	}

	public void Tick(float deltaTime)
	{
		if (isActived)
		{
			timeLeft -= deltaTime;
			if (timeLeft <= 0f)
			{
				IsActived = false;
			}
		}
	}

	public string UpdateShopDescription()
	{
		return LocalisationManager.Instance.GetTextByKey(DESCRIPTION_KEY + Type).Replace(DURATION_TAG, Duration.ToString("F0"));
	}
}
