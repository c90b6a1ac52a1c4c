using UnityEngine;

/// <summary>
/// Counts the mayhem of a run (obstacles broken). A full meter starts the dash, and while the dash
/// lasts the meter shows the time it has left.
/// </summary>
public class MayhemMeterManager : SingletonMonoBehaviour<MayhemMeterManager>
{
	[SerializeField]
	private int pointsForDash = 10;

	private int points;

	public float MayhemProgress
	{
		get
		{
			Ability dash = SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility;
			if (dash.IsActived)
			{
				return dash.TimeLeft / dash.Duration;
			}
			return Mathf.Clamp01((float)points / pointsForDash);
		}
	}

	private void OnEnable()
	{
		Actor.ResetToStartEvent += ResetPoints;
	}

	private void OnDisable()
	{
		Actor.ResetToStartEvent -= ResetPoints;
	}

	public void AddMayhemPoints(int amount)
	{
		Ability dash = SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility;
		if (dash.IsActived)
		{
			return;
		}

		points += amount;
		if (points >= pointsForDash)
		{
			points = 0;
			dash.IsActived = true;
		}
	}

	private void ResetPoints()
	{
		points = 0;
	}
}
