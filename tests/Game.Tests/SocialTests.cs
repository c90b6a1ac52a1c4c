using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// ---------- jobs, through the start ----------

	/// <summary>
	/// A game whose first launch is done, with the given prefs ("ints" and "strings" members) on top: it opens on the
	/// map under the server's notice, which the first command closes.
	/// </summary>
	private static GameProcess Game(string ints = "", string strings = "", string floats = "")
	{
		var game = new GameProcess();
		Directory.CreateDirectory(game.DataDirectory);
		File.WriteAllText(PrefsFile(game), "{\"ints\":{\"IntroScenePlayed\":1,\"TutorialCompleted\":1" + ints + "},\"floats\":{" + floats + "},\"strings\":{\"FirstLaunch\":\"FullyComplete\"" + strings + "}}");
		return game;
	}

	/// <summary>
	/// Runs the game with the sign-in service's friends of the player ("id:name,...") and the players the game server
	/// already knows (GAME_SERVER_SEED's JSON).
	/// </summary>
	private static string Run(GameProcess game, string friends, string server, params string[] commands)
	{
		string seed = null;
		if (server != null)
		{
			seed = Path.Combine(game.DataDirectory, "server.json");
			File.WriteAllText(seed, server);
		}
		Environment.SetEnvironmentVariable("GAME_LOCAL_USER_FRIENDS", friends);
		Environment.SetEnvironmentVariable("GAME_SERVER_SEED", seed);
		try
		{
			return game.Run(commands);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_LOCAL_USER_FRIENDS", null);
			Environment.SetEnvironmentVariable("GAME_SERVER_SEED", null);
		}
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
	/// What the game printed after the command that starts with the given text (up to the next command).
	/// </summary>
	private static string After(string output, string command)
	{
		int i = output.IndexOf("> " + command, StringComparison.Ordinal);
		Assert.True(i >= 0, output);
		int next = output.IndexOf("\n> ", i + 2, StringComparison.Ordinal);
		return next < 0 ? output.Substring(i) : output.Substring(i, next - i);
	}

	[Fact]
	public void LoggingInBringsThePlayersAccountFromTheGameServer()
	{
		using (var game = Game())
		{
			var server = "{\"300\":{\"fbId\":\"local-user\",\"topScore\":\"2500\",\"gems\":\"77\",\"coins\":\"4321\",\"availableNode\":\"5\"}}";
			var output = After(Run(game, null, server, "click closeButton", "click loginBtn"), "click loginBtn");
			Assert.Contains("text coins: 4321", output);
			Assert.Contains("text gems: 77", output);
			Assert.Contains("button inivteFriednBtn", output);
			Assert.Equal(4321, (int)Prefs(game)["ints"]["Coins"]);
		}
	}

	[Fact]
	public void AFirstLogInKeepsTheDevicesProgressGivesItsRewardAndStaysLoggedIn()
	{
		using (var game = Game())
		{
			var output = game.Run("click closeButton", "click loginBtn", "click getRewardButton");
			Assert.Contains("priceLabel: + 10", After(output, "click loginBtn"));
			Assert.Contains("text gems: 20", After(output, "click getRewardButton"));
			var restart = game.Run();
			Assert.Contains("button inivteFriednBtn", restart);
			Assert.DoesNotContain("button loginBtn", restart);
			Assert.DoesNotContain("Your reward", restart);
		}
	}

	[Fact]
	public void TheFriendsLeaderboardRanksTheFriendsByTheirScoresOnTheServer()
	{
		using (var game = Game())
		{
			var server = "{\"200\":{\"fbId\":\"f1\",\"topScore\":\"500\"},\"201\":{\"fbId\":\"f2\",\"topScore\":\"1500\"}}";
			var output = After(Run(game, "f1:Ann,f2:Bob", server, "click closeButton", "click loginBtn", "click getRewardButton", "click friendsButton"), "click friendsButton");
			Assert.Contains("screen: FriendPopupUI", output);
			int bob = output.IndexOf("nameText: Bob"), ann = output.IndexOf("nameText: Ann"), player = output.IndexOf("nameText: Player");
			Assert.True(bob >= 0 && bob < ann && ann < player, output);
			Assert.Contains("scoreText: 1500", output);
		}
	}

	[Fact]
	public void TheServersNoticeOpensOnTheMapOnceASession()
	{
		using (var game = Game())
		{
			var output = game.Run("click closeButton", "click heroesButton", "click upBackButton");
			var start = output.Substring(0, output.IndexOf("> click closeButton", StringComparison.Ordinal));
			Assert.Contains("screen: AnnouncementPopup", start);
			Assert.Contains("titleText: Welcome", start);
			Assert.Contains("contentText: New levels and heroes are waiting on the map.", start);
			var back = After(output, "click upBackButton");
			Assert.Contains("screen: MapUI", back);
			Assert.DoesNotContain("AnnouncementPopup", back);
		}
	}

	[Fact]
	public void FeedbackIsSentOnlyWithBothFieldsFilled()
	{
		// The questionnaire of the server is answered, so the map offers feedback instead.
		using (var game = Game(strings: ",\"QMSortID\":\"1\""))
		{
			var output = game.Run("click closeButton", "click buttonFeedback", "click SendButton", "type fieldEmail me@example.com", "type fieldContack Great game", "click SendButton");
			var empty = After(output, "click SendButton");
			Assert.Contains("screen: FeedbackPopup", empty);
			Assert.DoesNotContain("game/addMsg", empty);
			var sent = output.Substring(output.LastIndexOf("> click SendButton", StringComparison.Ordinal));
			Assert.Contains("game/addMsg : {\"code\":200", sent);
			Assert.Contains("screen: MapUI", sent);
		}
	}

	[Fact]
	public void TheQuestionnaireWaitsForItsRequiredAnswerAndIsOfferedUntilAnswered()
	{
		using (var game = Game())
		{
			var output = game.Run("click closeButton", "click buttonQuestionnaire", "click doneButton", "click Q1Option1", "click doneButton", "click getRewardButton");
			var open = After(output, "click doneButton");
			Assert.Contains("screen: QuestionnaireUI", open);
			Assert.DoesNotContain("questionSubmit", open);
			var answered = After(output, "click getRewardButton");
			Assert.Contains("button buttonFeedback", answered);
			Assert.DoesNotContain("button buttonQuestionnaire", answered);
			var restart = game.Run("click closeButton");
			Assert.Contains("button buttonFeedback", restart);
			Assert.DoesNotContain("button buttonQuestionnaire", restart);
		}
	}

	[Fact]
	public void TheInviteGiftPopupSendsAnInviteAndAsksToLogIn()
	{
		// The gift popup opens on the day's first visit once the first levels are behind.
		using (var game = Game(",\"AvailableNodeKey\":4"))
		{
			var output = game.Run("click EnInviteButton", "click LoginButton");
			Assert.Contains("screen: FriendInvitGiftPopup", output.Substring(0, output.IndexOf("> click EnInviteButton", StringComparison.Ordinal)));
			var invited = After(output, "click EnInviteButton");
			Assert.Contains("screen: FacebookLoginPopup", invited);
			Assert.Contains("TitleText: Invite friends", invited);
			var loggedIn = After(output, "click LoginButton");
			Assert.DoesNotContain("FacebookLoginPopup", loggedIn);
			Assert.Contains("button inivteFriednBtn", loggedIn);
		}
	}

	[Fact]
	public void InvitedFriendsWhoJoinedBringAGiftMessageOnlyWhenTwoDid()
	{
		var commands = new[] { "click closeButton", "click loginBtn", "click getRewardButton", "click heroesButton", "click upBackButton" };
		using (var game = Game(strings: ",\"inviteStateData\":\"{\\\"Ann\\\":1,\\\"Bob\\\":1}\""))
		{
			var output = After(Run(game, "f1:Ann", null, commands), "click upBackButton");
			Assert.Contains("screen: MapUI", output);
			Assert.DoesNotContain("text count:", output);
		}
		using (var game = Game(strings: ",\"inviteStateData\":\"{\\\"Ann\\\":1,\\\"Bob\\\":1}\""))
		{
			Assert.Contains("text count: 1", After(Run(game, "f1:Ann,f2:Bob", null, commands), "click upBackButton"));
			Assert.Equal(1, (int)Prefs(game)["ints"]["Rambo_Reward"]);
		}
	}

	[Fact]
	public void AVideoAdsRewardRefillsEnergy()
	{
		// The free energy of a new player was taken already.
		using (var game = Game(",\"Free_Energys\":1", floats: "\"EnergyAmount\":3"))
		{
			var output = game.Run("click closeButton", "click buttonChallge", "click showVideoButton");
			Assert.Contains("screen: EnergyRefillPopup", After(output, "click buttonChallge"));
			var watched = After(output, "click showVideoButton");
			Assert.Contains("screen: MapUI", watched);
			Assert.Contains("text energy: 13", watched);
		}
	}

	[Fact]
	public void TheFifthSuccessfulRunAsksForARatingOnce()
	{
		// The first run with a newly bought hero counts as successful.
		using (var game = Game(",\"Gun_M16\":0,\"RateMeSuccessfulRuns\":4", ",\"CurrentGunGrade\":\"M16\""))
		{
			var output = game.Run("click closeButton", "click Node1/levelButton", "wait 2", "click buttonPlay", "wait 60", "click okBtn");
			Assert.Contains("content: Do you like the game? Please rate it!", After(output, "wait 60"));
			Assert.Contains("[url] https://community.example/fan-page", After(output, "click okBtn"));
			Assert.Equal(1, (int)Prefs(game)["ints"]["RateMeReviewWrited"]);
		}
	}

	// ---------- rules ----------

	[Fact]
	public void OfflineTheLogInOnlySaysThereIsNoConnection()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "social-tests");
		var ui = new GameObject("UIManager", typeof(RectTransform));
		ui.SetActive(false);
		ui.AddComponent<UIManager>();
		Engine.FillSerializedReferences(ui);
		ui.SetActive(true);
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			FacebookManager.Login(false);
			Engine.Step(3);
			Assert.Equal(UIScreens.DialogPopup, UIManager.Instance.CurrentScreen.ID);
			Assert.False(Facebook.Unity.FB.IsLoggedIn);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
