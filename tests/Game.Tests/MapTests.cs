/*
 * Drives the whole game through GameProcess, which starts it on prepared prefs, feeds it click,
 * type and wait commands, and returns a text log of screens, labels and buttons. Each job test
 * then checks that log and the saved prefs for the map's levels, stars, zone gate, level rewards,
 * results and achievements. Game builds the prefs of a finished first launch with stars per level,
 * and PlayLevel1 is one command list that several runs reuse. GameProcess.After and Step pick out
 * the log at a given command. The rule tests at the end skip the process and call Profile and
 * MissionManager directly in a fresh engine.
 */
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
	private static GameProcess Game(string ints, string stars, string strings = "", string floats = "")
	{
		// The stars object is written as a JSON string value, so NodeKeys holds text such as
		// "{\"1\":2}" rather than a nested object, which is why the stars are later read back with
		// JObject.Parse. The ints text and any extra strings entries must each start with their
		// own comma, because they are appended after existing members.
		return GameProcess.Completed(ints, ",\"NodeKeys\":" + new JValue(stars).ToString(Newtonsoft.Json.Formatting.None) + strings, floats);
	}

	/// <summary>
	/// The first zone's seven levels with a star each; its gate asks for twelve keys (stars) or twenty gems. A start on
	/// its last level opens level 8 (Profile.RevampData) but not the gate.
	/// </summary>
	private const string FirstZoneStars = "{\"1\":1,\"2\":1,\"3\":1,\"4\":1,\"5\":1,\"6\":1,\"7\":1";

	[Fact]
	public void PickingALevelOnTheMapShowsItsMissionAndTheStarsEarned()
	{
		// Level 1 has two stars and level 2 is open. So once the first screen is closed, the map
		// counts 2 keys, level 2's lobby shows its mission and star targets, and choosing it
		// stores NodeKey 2.
		using (var game = Game(",\"AvailableNodeKey\":2", "{\"1\":2}"))
		{
			var output = game.Run("click closeButton", "click Node2/levelButton", "wait 2");
			Assert.Contains("currentKeysCount: 2", GameProcess.After(output, "click closeButton"));
			var lobby = GameProcess.After(output, "wait 2");
			Assert.Contains("screen: GameStarUI", lobby);
			Assert.Contains("Level 2 mission: Collect <color=\"#FFFF00FF\">25</color> coins in one run", lobby);
			Assert.Contains("target3: 75", lobby);
			Assert.Equal(2, (int)game.Prefs()["ints"]["NodeKey"]);
		}
	}

	[Fact]
	public void KeysOpenTheGateAndTheUnlockPopupOpensItForGems()
	{
		// Seven levels with one star each give 7 of the 12 keys, so the popup asks for 12 - 7 = 5
		// more. Paying the 20 gems out of 30 leaves 10 and opens zone 2 and level 8.
		using (var game = Game(",\"AvailableNodeKey\":7,\"NodeKey\":7,\"Gems\":30", FirstZoneStars + "}"))
		{
			var output = game.Run("click keysButton", "click payToUnlockButton");
			var popup = GameProcess.After(output, "click keysButton");
			Assert.Contains("screen: UnlockAreaPopup", popup);
			Assert.Contains("<color=\"#666666FF\">7</color><color=\"#BBBBBBFF\"> / 12</color>", popup);
			Assert.Contains("unlockForGems: 20", popup);
			Assert.Contains("Collect more keys: 5 keys.", popup);
			Assert.Contains("text gems: 10", GameProcess.After(output, "click payToUnlockButton"));
			var ints = game.Prefs()["ints"];
			Assert.Equal(2, (int)ints["AvailableZoneKey"]);
			Assert.Equal(8, (int)ints["AvailableNodeKey"]);
		}
		// Stars of 3, 3, 2 and four single stars add up to 3 + 3 + 2 + 4 = 12 keys. That meets the
		// gate, so a start with no commands already opens zone 2 and level 8.
		using (var game = Game(",\"AvailableNodeKey\":7,\"NodeKey\":7", FirstZoneStars.Replace("\"1\":1,\"2\":1,\"3\":1", "\"1\":3,\"2\":3,\"3\":2") + "}"))
		{
			game.Run();
			var ints = game.Prefs()["ints"];
			Assert.Equal(2, (int)ints["AvailableZoneKey"]);
			Assert.Equal(8, (int)ints["AvailableNodeKey"]);
		}
	}

	[Fact]
	public void ALevelWithThreeStarsGivesItsRewardOnce()
	{
		// Three stars on level 1 earn its 110-coin reward on the map, which raises the start's 500
		// coins to 610.
		using (var game = Game(",\"AvailableNodeKey\":2,\"NodeKey\":1", "{\"1\":3}"))
		{
			var output = game.Run("click getRewardButton");
			Assert.Contains("popUpTitle: Level 1 reward", output);
			Assert.Contains("priceLabel: + 110", output);
			Assert.Contains("text coins: 610", GameProcess.After(output, "click getRewardButton"));
			// A second start must not offer the reward again.
			Assert.DoesNotContain("NodeRewardPopup", game.Run());
			Assert.Equal(610, (int)game.Prefs()["ints"]["Coins"]);
		}
	}

	/// <summary>
	/// Level 1 played from its lobby, the runner shooting on thirty taps, until the results show.
	/// </summary>
	private static readonly string[] PlayLevel1 = new[] { "click closeButton", "click Node1/levelButton", "click buttonPlay" }
		.Concat(Enumerable.Repeat("click touchButton", 30)).Concat(new[] { "wait 10", "wait 3" }).ToArray();

	[Fact]
	public void ARunCountsTowardsTheLevelsMissionAndTheAchievements()
	{
		// The collect-points achievement starts 200 short of 50000, so a single level 1 run
		// completes it. Its reward of 5 gems raises the map's 10 gems to 15.
		using (var game = Game("", "{}", floats: "\"AchievementProgress_collect_points\":49800"))
		{
			var output = game.Run(PlayLevel1.Concat(new[] { "click homeButton", "click achievementBtn" }).ToArray());
			var run = GameProcess.After(output, "click buttonPlay");
			Assert.Contains("text message: SCORE 50000 POINTS", run);
			Assert.Contains("text priceLabel: Reward: 5", run);
			// NodeKeys is saved as a string, so it is parsed again to read level 1's stars. The
			// map's key count is then compared with those stars, because the run's exact stars are
			// not fixed.
			int stars = (int)JObject.Parse((string)game.Prefs()["strings"]["NodeKeys"])["1"];
			Assert.True(stars > 0, output);
			var map = GameProcess.After(output, "click homeButton");
			Assert.Contains("currentKeysCount: " + stars, map);
			Assert.Contains("text gems: 15", map);
			var popup = GameProcess.After(output, "click achievementBtn");
			Assert.Contains("Score 50000 points: 50000/50000, Collected", popup);
			// Shots fired by the thirty taps count towards the bullets achievement, so the
			// progress is some positive number out of 500.
			Assert.Matches("Fire 500 bullets: [1-9][0-9]*/500", popup);
		}
	}

	[Fact]
	public void TheResultsAfterARunShowItsStarsScoreAndNewHighScore()
	{
		// Both high scores start at 100, so any run scoring above 100 must show a new high score
		// and save its score as TopScore.
		using (var game = Game(",\"TopScore\":100,\"LastTopScore\":100", "{}"))
		{
			// The combo's score earns the level's three stars: the map gives the level's reward before the next lobby.
			var output = game.Run(PlayLevel1.Concat(new[] { "click getRewardButton", "click nextButton", "click getRewardButton", "wait 2" }).ToArray());
			var results = GameProcess.After(output, "wait 3");
			Assert.Contains("text title: Results", results);
			Assert.Contains("textCenter: Next", results);
			Assert.Contains("stateLabel: New high score!", results);
			// The score is read from the results label, because the run's score is not fixed; the
			// saved TopScore must equal it.
			int score = GameProcess.Number(results, "scoreText");
			Assert.True(score > 100, results);
			Assert.Equal(score, (int)game.Prefs()["ints"]["TopScore"]);
			Assert.Contains("Level 2 mission", GameProcess.After(output, "click nextButton"));
		}
	}

	[Fact]
	public void TheResultsShowTheFriendsAroundThePlayer()
	{
		using (var game = Game("", "{}"))
		{
			game.Friends = "f1:Ann,f2:Bob";
			game.Server = "{\"200\":{\"fbId\":\"f1\",\"topScore\":\"900\"},\"201\":{\"fbId\":\"f2\",\"topScore\":\"50\"}}";
			// The start screen is closed before logging in, so the level run skips PlayLevel1's
			// own first close.
			var output = game.Run(new[] { "click closeButton", "click loginBtn", "click getRewardButton" }.Concat(PlayLevel1.Skip(1)).ToArray());
			// The friends score 900 and 50 and the player 0, so the list shows ranks 2 and 3: the
			// friend with 50, then the player.
			Assert.Contains("listText: 2. Bob 50 3. Player 0", GameProcess.After(output, "wait 3"));
		}
	}

	[Fact]
	public void TheFirstLaunchPlaysTheTutorialRunThenOpensTheMap()
	{
		using (var game = new GameProcess())
		{
			// A first launch has no prefs. Twenty taps through the tutorial run are followed by
			// its results and then the map.
			var commands = new[] { "click playButton" }.Concat(Enumerable.Repeat("click touchButton", 20)).Concat(new[] { "wait 10", "click nextButton" });
			var output = game.Run(commands.ToArray());
			int jump = output.IndexOf("text text: Swipe up to jump"), shoot = output.IndexOf("text text: Touch with two fingers to shoot");
			// The three tutorial hints must appear in order: jump first, then shoot, then coins.
			Assert.True(jump > 0 && shoot > jump && output.IndexOf("text text: Collect coins for upgrades") > shoot, output);
			Assert.Contains("text title: Results", GameProcess.After(output, "wait 10"));
			Assert.Contains("text title: Map", GameProcess.After(output, "click nextButton"));
			var prefs = game.Prefs();
			// Finishing the tutorial saves both markers, TutorialCompleted and FirstLaunch, that
			// GameProcess.Completed starts from.
			Assert.Equal(1, (int)prefs["ints"]["TutorialCompleted"]);
			Assert.Equal("FullyComplete", (string)prefs["strings"]["FirstLaunch"]);
		}
	}

	[Fact]
	public void TheMapsBannerFetchesItsLinkAndATapOpensItsPage()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click bannerButton");
			// Tapping the banner logs the community page's link being opened, and the link fetched
			// at start is saved under appLinkKey.
			Assert.Contains("[url] https://community.example/game-community", GameProcess.Step(output, "click bannerButton"));
			Assert.Equal("https://apps.example/runner/phone", (string)game.Prefs()["strings"]["appLinkKey"]);
		}
	}

	// ---------- rules ----------

	[Fact]
	public void TheGateNeedsAllItsKeysOrItsGems()
	{
		// Eleven keys: the gate stays shut and the next zone stays locked; ten gems do not pay for it, the bank opens.
		using (var game = Game(",\"AvailableNodeKey\":7,\"NodeKey\":7", FirstZoneStars.Replace("\"1\":1,\"2\":1", "\"1\":3,\"2\":3") + "}"))
		{
			// Two levels with 3 stars and five with 1 give 3 + 3 + 5 = 11 keys, one short of 12.
			// The start's 10 gems are also short of 20.
			var output = game.Run("click keysButton", "click payToUnlockButton");
			Assert.Contains("Collect more keys: 1 keys.", GameProcess.After(output, "click keysButton"));
			var paid = GameProcess.After(output, "click payToUnlockButton");
			// Paying without enough gems opens the bank popup, leaves the gems at 10 and keeps
			// AvailableZoneKey at 1.
			Assert.Contains("screen: MiniBankDoublePopup", paid);
			Assert.Contains("Not enough gems!", paid);
			Assert.Contains("text gems: 10", paid);
			Assert.Equal(1, (int)game.Prefs()["ints"]["AvailableZoneKey"]);
		}
	}

	[Fact]
	public void TheRewardOfTheLevelStoodOnIsGivenEvenWhenTheNextLevelsWasCollected()
	{
		// Level 2's reward is marked collected and level 1's is not. Standing on level 1, the map
		// must still offer level 1's reward.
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
		// A new engine keyed by the test name gives fresh prefs and singletons. The UIManager
		// object stands in for the main scene's manager, and CurrentNode 1 puts the profile on the
		// map's first level.
		GameProcess.FreshEngine("map-tests");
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
		// Each pass starts a run, resets the score to 0 and then sets the run's score, so each run
		// is scored on its own before the mission checks it.
		foreach (int score in new[] { 1000, 600, 100 })
		{
			mission.StartRun();
			profile.CurrentScore = 0;
			profile.CurrentScore = score;
			missions.CheckMisisonFailed();
		}
		// The best result, two stars, is kept even though later runs earn fewer. The last run at
		// 100 earns none, and all three runs count as attempts.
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
		// The handler counts only this achievement's earned events. It is removed in finally
		// because OnEarned is static and would otherwise outlive the test.
		Action<Achievement> onEarned = a => earned += a == achievement ? 1 : 0;
		Achievement.OnEarned += onEarned;
		try
		{
			// 999 coins fall short, and the next coin completes the achievement. The 5 coins after
			// that must not raise the event a second time.
			missions.LogEvent(MissionEventType.Collect, 999f, MissionEventKey.Coin);
			Assert.False(achievement.IsCompleted);
			missions.LogEvent(MissionEventType.Collect, 1f, MissionEventKey.Coin);
			missions.LogEvent(MissionEventType.Collect, 5f, MissionEventKey.Coin);
			Assert.Equal(1, earned);
			Assert.True(missions.HasReward());
			int coins = profile.Coins;
			// Updating progress twice pays the reward once, so the coins rise by exactly one
			// Reward and no reward is left.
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
