/*
 * Fills one text row per achievement from MissionManager's list each time the window updates,
 * making new rows only when the list outgrows them; closing hides it and makes the window beneath
 * current without reopening it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements, opened from the map: one row per achievement with its goal, its progress and its reward, or
/// that the reward was collected.
/// </summary>
public class AchievementsPopup : BaseUI
{
	private const string REWARD_KEY = "gui.achievement.reward";
	private const string COLLECTED_KEY = "gui.hud.collected";
	private const string TARGET_TAG = "%tag_target%";

	[SerializeField] private Transform content;
	[SerializeField] private Text rowPrefab;
	[SerializeField] private GameObject closeButton;

	private readonly List<Text> rows = new List<Text>();

	void Start()
	{
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	private void OnCloseClicked(GameObject obj)
	{
		CloseAndNoOpenPreWind();
	}

	public override void UpdateUI()
	{
		Achievement[] achievements = MissionManager.Instance.achievements;
		for (int i = 0; i < achievements.Length; i++)
		{
			// Rows are made on the first update that needs them and reused afterwards, so row i
			// keeps showing achievement i.
			if (rows.Count <= i)
			{
				Text row = Instantiate(rowPrefab, content);
				row.name = "achievement" + (i + 1);
				rows.Add(row);
			}
			Achievement achievement = achievements[i];
			List<float> targets = achievement.AttachedMission.TargetValues;
			// The last target value is the achievement's goal; a mission with targets 10, 50, 100
			// shows 100.
			float target = targets[targets.Count - 1];
			string goal = LocalisationManager.Instance.GetTextByKey(achievement.Description).Replace(TARGET_TAG, target.FloatToString());
			string reward = achievement.IsRewardCollected
				? LocalisationManager.Instance.GetTextByKey(COLLECTED_KEY)
				: LocalisationManager.Instance.GetTextByKey(REWARD_KEY).Replace(TARGET_TAG, achievement.Reward.ToString());
			// Progress is capped at the goal, so 120 of 100 shows as 100/100.
			rows[i].text = string.Format("{0}: {1}/{2}, {3}", goal, Mathf.Min(achievement.Progress, target).FloatToString(), target.FloatToString(), reward);
		}
	}
}
