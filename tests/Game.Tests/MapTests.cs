using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	// ---------- jobs, through the start ----------

	/// <summary>
	/// A game whose first launch is done, with the given prefs ("ints" members, the map's stars per node) on top: it
	/// opens on the map.
	/// </summary>
	private static GameProcess Game(string ints, string stars, string strings = "")
	{
		var game = new GameProcess();
		Directory.CreateDirectory(game.DataDirectory);
		File.WriteAllText(PrefsFile(game), "{\"ints\":{\"IntroScenePlayed\":1,\"TutorialCompleted\":1" + ints + "},\"floats\":{},\"strings\":{\"FirstLaunch\":\"FullyComplete\",\"NodeKeys\":" + JsonConvertString(stars) + strings + "}}");
		return game;
	}

	private static string JsonConvertString(string value)
	{
		return new JValue(value).ToString(Newtonsoft.Json.Formatting.None);
	}

	private static string PrefsFile(GameProcess game)
	{
		return Path.Combine(game.DataDirectory, "PlayerPrefs.json");
	}

	private static JObject Prefs(GameProcess game)
	{
		return JObject.Parse(File.ReadAllText(PrefsFile(game)));
	}

	/// <summary>
	/// What the game printed after the command that starts with the given text.
	/// </summary>
	private static string After(string output, string command)
	{
		int i = output.IndexOf("> " + command, StringComparison.Ordinal);
		Assert.True(i >= 0, output);
		return output.Substring(i);
	}

	/// <summary>
	/// Eight levels of the first zone played with one star each (twelve keys open its gate) plus the given ones.
	/// </summary>
	private const string FirstZoneStars = "{\"1\":1,\"2\":1,\"3\":1,\"4\":1,\"5\":1,\"6\":1,\"7\":1,\"8\":1";

	[Fact]
	public void PickingALevelOnTheMapShowsItsMissionAndTheStarsEarned()
	{
		using (var game = Game(",\"AvailableNodeKey\":2", "{\"1\":2}"))
		{
			var output = game.Run("click closeButton", "click Node2/levelButton", "wait 2");
			Assert.Contains("currentKeysCount: 2", After(output, "click closeButton"));
			var lobby = After(output, "wait 2");
			Assert.Contains("screen: GameStarUI", lobby);
			Assert.Contains("Level 2 mission: Collect <color=\"#FFFF00FF\">25</color> coins in one run", lobby);
			Assert.Contains("target3: 75", lobby);
			Assert.Equal(2, (int)Prefs(game)["ints"]["NodeKey"]);
		}
	}

	[Fact]
	public void KeysOpenTheGateAndTheUnlockPopupOpensItForGems()
	{
		using (var game = Game(",\"AvailableNodeKey\":8,\"NodeKey\":8,\"Gems\":30", FirstZoneStars + "}"))
		{
			var output = game.Run("click keysButton", "click payToUnlockButton");
			var popup = After(output, "click keysButton");
			Assert.Contains("screen: UnlockAreaPopup", popup);
			Assert.Contains("<color=\"#666666FF\">8</color><color=\"#BBBBBBFF\"> / 12</color>", popup);
			Assert.Contains("unlockForGems: 20", popup);
			Assert.Contains("Collect more keys: 4 keys.", popup);
			Assert.Contains("text gems: 10", After(output, "click payToUnlockButton"));
			var ints = Prefs(game)["ints"];
			Assert.Equal(2, (int)ints["AvailableZoneKey"]);
			Assert.Equal(9, (int)ints["AvailableNodeKey"]);
		}
		using (var game = Game(",\"AvailableNodeKey\":8,\"NodeKey\":8", FirstZoneStars.Replace("\"1\":1,\"2\":1,\"3\":1,\"4\":1", "\"1\":2,\"2\":2,\"3\":2,\"4\":2") + "}"))
		{
			game.Run();
			var ints = Prefs(game)["ints"];
			Assert.Equal(2, (int)ints["AvailableZoneKey"]);
			Assert.Equal(9, (int)ints["AvailableNodeKey"]);
		}
	}

	[Fact]
	public void ALevelWithThreeStarsGivesItsRewardOnce()
	{
		using (var game = Game(",\"AvailableNodeKey\":2,\"NodeKey\":1", "{\"1\":3}"))
		{
			var output = game.Run("click getRewardButton");
			Assert.Contains("popUpTitle: Level 1 reward", output);
			Assert.Contains("priceLabel: + 110", output);
			Assert.Contains("text coins: 610", After(output, "click getRewardButton"));
			Assert.DoesNotContain("NodeRewardPopup", game.Run());
			Assert.Equal(610, (int)Prefs(game)["ints"]["Coins"]);
		}
	}

	// ---------- rules ----------

	[Fact]
	public void TheGateNeedsAllItsKeysOrItsGems()
	{
		// Eleven keys: the gate stays shut and the next zone's first level stays locked; ten gems do not pay for it.
		using (var game = Game(",\"AvailableNodeKey\":8,\"NodeKey\":8", FirstZoneStars.Replace("\"1\":1,\"2\":1", "\"1\":3,\"2\":2") + "}"))
		{
			var output = game.Run("click keysButton", "click payToUnlockButton");
			Assert.Contains("Collect more keys: 1 keys.", After(output, "click keysButton"));
			var paid = After(output, "click payToUnlockButton");
			Assert.Contains("Not enough gems!", paid);
			Assert.Contains("text gems: 10", paid);
			var ints = Prefs(game)["ints"];
			Assert.Equal(1, (int)ints["AvailableZoneKey"]);
			Assert.Equal(8, (int)ints["AvailableNodeKey"]);
		}
	}

	[Fact]
	public void TheRewardOfTheLevelStoodOnIsGivenEvenWhenTheNextLevelsWasCollected()
	{
		using (var game = Game(",\"AvailableNodeKey\":3,\"NodeKey\":1,\"RewardNodePosition - 1\":1", "{\"1\":3,\"2\":3}", ",\"RewardsCollected\":\"[false,true]\""))
		{
			Assert.Contains("popUpTitle: Level 1 reward", game.Run());
		}
	}

	/// <summary>
	/// An empty engine with fresh prefs and the main scene's screen manager (no screen open), standing on the map's
	/// first level.
	/// </summary>
	private static Profile FreshProfile()
	{
		Engine.Reset();
		var directory = Path.Combine(Path.GetTempPath(), "map-tests");
		if (Directory.Exists(directory))
		{
			Directory.Delete(directory, true);
		}
		Engine.PersistentDataPath = directory;
		new GameObject("UIManager").AddComponent<UIManager>();
		var profile = SingletonMonoBehaviour<Profile>.Instance;
		profile.MapData.CurrentNode = 1;
		return profile;
	}

	[Fact]
	public void ALevelKeepsItsBestStarsAndARunWithoutStarsChangesNothing()
	{
		var profile = FreshProfile();
		var missions = SingletonMonoBehaviour<MissionManager>.Instance;
		var mission = missions.CurrentMission;
		foreach (int score in new[] { 1000, 600, 100 })
		{
			mission.StartRun();
			profile.CurrentScore = 0;
			profile.CurrentScore = score;
			missions.CheckMisisonFailed();
		}
		Assert.Equal(2, missions.GetNodeCompletedStars(1));
		Assert.Equal(0, mission.CurrentEarnStars);
		Assert.Equal(3, mission.CompleteAttempts);
	}

	[Fact]
	public void AnAchievementIsEarnedOnceAndPaysOnce()
	{
		var profile = FreshProfile();
		var missions = SingletonMonoBehaviour<MissionManager>.Instance;
		var achievement = missions.achievements.First(a => a.Id == "collect_coins");
		int earned = 0;
		Action<Achievement> onEarned = a => earned += a == achievement ? 1 : 0;
		Achievement.OnEarned += onEarned;
		try
		{
			missions.LogEvent(MissionEventType.Collect, 999f, MissionEventKey.Coin);
			Assert.False(achievement.IsCompleted);
			missions.LogEvent(MissionEventType.Collect, 1f, MissionEventKey.Coin);
			missions.LogEvent(MissionEventType.Collect, 5f, MissionEventKey.Coin);
			Assert.Equal(1, earned);
			Assert.True(missions.HasReward());
			int coins = profile.Coins;
			missions.UpdateMissionsProgress();
			missions.UpdateMissionsProgress();
			Assert.Equal(coins + achievement.Reward, profile.Coins);
			Assert.False(missions.HasReward());
		}
		finally
		{
			Achievement.OnEarned -= onEarned;
		}
	}
}
