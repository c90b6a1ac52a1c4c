/*
 * Runs the game through GameProcess with the sign-in service's friends and the game server's known
 * players set up for that run. It then checks the log and saved prefs for logging in,
 * leaderboards, the server's notice, feedback, the questionnaire, invites and their gifts, video
 * energy, the rating request, sharing and the daily award. Run sets friends and server before each
 * run. Inbox and InvitedGame build the invited-friends case that the inbox tests share. The
 * offline test instead calls FacebookManager and UIManager directly in a fresh engine with
 * reachability switched off.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// ---------- jobs, through the start ----------

	/// <summary>
	/// Runs the game with the sign-in service's friends of the player ("id:name,...") and the players the game server
	/// already knows (GAME_SERVER_SEED's JSON).
	/// </summary>
	private static string Run(GameProcess game, string friends, string server, params string[] commands)
	{
		// Both values are set on the process before the run, so they hold for that run. Null is
		// passed where a test needs none of them.
		game.Friends = friends;
		game.Server = server;
		return game.Run(commands);
	}

	[Fact]
	public void LoggingInBringsThePlayersAccountFromTheGameServer()
	{
		using (var game = GameProcess.Completed())
		{
			// The server record's fbId matches the signed-in player, so logging in loads its coins
			// and gems over the device's own values and saves them.
			var server = "{\"300\":{\"fbId\":\"local-user\",\"topScore\":\"2500\",\"gems\":\"77\",\"coins\":\"4321\",\"availableNode\":\"5\"}}";
			var output = GameProcess.Step(Run(game, null, server, "click closeButton", "click loginBtn"), "click loginBtn");
			Assert.Contains("text coins: 4321", output);
			Assert.Contains("text gems: 77", output);
			Assert.Contains("button inivteFriednBtn", output);
			Assert.Equal(4321, (int)game.Prefs()["ints"]["Coins"]);
		}
	}

	[Fact]
	public void AFirstLogInKeepsTheDevicesProgressGivesItsRewardAndStaysLoggedIn()
	{
		using (var game = GameProcess.Completed())
		{
			// With no server record, a first log in keeps the device's progress and pays 10 gems,
			// raising 10 to 20. A restart must stay logged in, with the invite button shown and no
			// second reward.
			var output = game.Run("click closeButton", "click loginBtn", "click getRewardButton");
			Assert.Contains("priceLabel: + 10", GameProcess.Step(output, "click loginBtn"));
			Assert.Contains("text gems: 20", GameProcess.Step(output, "click getRewardButton"));
			var restart = game.Run();
			Assert.Contains("button inivteFriednBtn", restart);
			Assert.DoesNotContain("button loginBtn", restart);
			Assert.DoesNotContain("Your reward", restart);
		}
	}

	[Fact]
	public void TheFriendsLeaderboardRanksTheFriendsByTheirScoresOnTheServer()
	{
		using (var game = GameProcess.Completed())
		{
			var server = "{\"200\":{\"fbId\":\"f1\",\"topScore\":\"500\"},\"201\":{\"fbId\":\"f2\",\"topScore\":\"1500\"}}";
			// The friends' server scores are 500 and 1500 and the player's is 0, so the popup
			// lists the 1500 friend first, then the 500 friend, then the player.
			var output = GameProcess.Step(Run(game, "f1:Ann,f2:Bob", server, "click closeButton", "click loginBtn", "click getRewardButton", "click friendsButton"), "click friendsButton");
			Assert.Contains("screen: FriendPopupUI", output);
			int bob = output.IndexOf("nameText: Bob"), ann = output.IndexOf("nameText: Ann"), player = output.IndexOf("nameText: Player");
			Assert.True(bob >= 0 && bob < ann && ann < player, output);
			Assert.Contains("scoreText: 1500", output);
		}
	}

	[Fact]
	public void TheServersNoticeOpensOnTheMapOnceASession()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click heroesButton", "click upBackButton");
			// The notice opens at start, so only the log before the first command is checked for
			// it.
			var start = output.Substring(0, output.IndexOf("> click closeButton", StringComparison.Ordinal));
			Assert.Contains("screen: AnnouncementPopup", start);
			Assert.Contains("titleText: Welcome", start);
			Assert.Contains("contentText: New levels and heroes are waiting on the map.", start);
			// Going to the heroes screen and back to the map within the same session must not open
			// the notice again.
			var back = GameProcess.Step(output, "click upBackButton");
			Assert.Contains("screen: MapUI", back);
			Assert.DoesNotContain("AnnouncementPopup", back);
		}
	}

	[Fact]
	public void FeedbackIsSentOnlyWithBothFieldsFilled()
	{
		// The questionnaire of the server is answered, so the map offers feedback instead.
		using (var game = GameProcess.Completed(strings: ",\"QMSortID\":\"1\""))
		{
			// The first Send comes with both fields empty and must send nothing. The second Send
			// comes after both fields are typed.
			var output = game.Run("click closeButton", "click buttonFeedback", "click SendButton", "type fieldEmail me@example.com", "type fieldContack Great game", "click SendButton");
			// Step picks the first Send, where the popup stays open and no addMsg request appears.
			var empty = GameProcess.Step(output, "click SendButton");
			Assert.Contains("screen: FeedbackPopup", empty);
			Assert.DoesNotContain("game/addMsg", empty);
			// LastIndexOf picks the second Send, whose request returns code 200 and takes the
			// player back to the map.
			var sent = output.Substring(output.LastIndexOf("> click SendButton", StringComparison.Ordinal));
			Assert.Contains("game/addMsg : {\"code\":200", sent);
			Assert.Contains("screen: MapUI", sent);
		}
	}

	[Fact]
	public void TheQuestionnaireWaitsForItsRequiredAnswerAndIsOfferedUntilAnswered()
	{
		using (var game = GameProcess.Completed())
		{
			// The first Done comes before the required answer and must neither submit nor close.
			// The second, after Q1Option1, submits, and its reward popup pays gems.
			var output = game.Run("click closeButton", "click buttonQuestionnaire", "click doneButton", "click Q1Option1", "click doneButton", "click getRewardButton");
			var open = GameProcess.Step(output, "click doneButton");
			Assert.Contains("screen: QuestionnaireUI", open);
			Assert.DoesNotContain("questionSubmit", open);
			var answered = GameProcess.Step(output, "click getRewardButton");
			Assert.Contains("button buttonFeedback", answered);
			Assert.DoesNotContain("button buttonQuestionnaire", answered);
			Assert.Contains("text gems: 20", answered);
			Assert.Equal(20, (int)game.Prefs()["ints"]["Gems"]);
			// The answered state is saved, so a restart still offers feedback instead of the
			// questionnaire.
			var restart = game.Run("click closeButton");
			Assert.Contains("button buttonFeedback", restart);
			Assert.DoesNotContain("button buttonQuestionnaire", restart);
		}
	}

	[Fact]
	public void TheInviteGiftPopupSendsAnInviteAndAsksToLogIn()
	{
		// The gift popup opens on the day's first visit once the first levels are behind.
		using (var game = GameProcess.Completed(",\"AvailableNodeKey\":4"))
		{
			var output = game.Run("click EnInviteButton", "click LoginButton");
			// Only the log before the first command is checked, since the popup opens at start.
			Assert.Contains("screen: FriendInvitGiftPopup", output.Substring(0, output.IndexOf("> click EnInviteButton", StringComparison.Ordinal)));
			var invited = GameProcess.Step(output, "click EnInviteButton");
			Assert.Contains("screen: FacebookLoginPopup", invited);
			Assert.Contains("TitleText: Invite friends", invited);
			var loggedIn = GameProcess.Step(output, "click LoginButton");
			Assert.DoesNotContain("FacebookLoginPopup", loggedIn);
			Assert.Contains("button inivteFriednBtn", loggedIn);
		}
	}

	[Fact]
	public void InvitedFriendsWhoJoinedBringAGiftMessageOnlyWhenTwoDid()
	{
		// Logging in, then going to the heroes screen and back, brings the player to the map where
		// the gift message comes in.
		var commands = new[] { "click closeButton", "click loginBtn", "click getRewardButton", "click heroesButton", "click upBackButton" };
		// Two friends were invited in both cases. In the first case only one of them is among the
		// sign-in friends, so no gift message count appears.
		using (var game = GameProcess.Completed(strings: ",\"inviteStateData\":\"{\\\"Ann\\\":1,\\\"Bob\\\":1}\""))
		{
			var output = GameProcess.Step(Run(game, "f1:Ann", null, commands), "click upBackButton");
			Assert.Contains("screen: MapUI", output);
			Assert.DoesNotContain("text count:", output);
		}
		using (var game = GameProcess.Completed(strings: ",\"inviteStateData\":\"{\\\"Ann\\\":1,\\\"Bob\\\":1}\""))
		{
			// With both invited friends signed in, one message arrives and Rambo_Reward is saved
			// as 1.
			Assert.Contains("text count: 1", GameProcess.Step(Run(game, "f1:Ann,f2:Bob", null, commands), "click upBackButton"));
			Assert.Equal(1, (int)game.Prefs()["ints"]["Rambo_Reward"]);
		}
	}

	[Fact]
	public void AVideoAdsRewardRefillsEnergy()
	{
		// The free energy of a new player was taken already.
		using (var game = GameProcess.Completed(",\"Free_Energys\":1", floats: "\"EnergyAmount\":3"))
		{
			var output = game.Run("click closeButton", "click buttonChallge", "click showVideoButton");
			Assert.Contains("screen: EnergyRefillPopup", GameProcess.Step(output, "click buttonChallge"));
			var watched = GameProcess.Step(output, "click showVideoButton");
			Assert.Contains("screen: MapUI", watched);
			Assert.Contains("text energy: 13", watched);
		}
	}

	[Fact]
	public void TheFifthSuccessfulRunAsksForARatingOnce()
	{
		// The first run with a newly bought hero counts as successful.
		using (var game = GameProcess.Completed(",\"Gun_M16\":0,\"RateMeSuccessfulRuns\":4", ",\"CurrentGunGrade\":\"M16\""))
		{
			var output = game.Run("click closeButton", "click Node1/levelButton", "wait 2", "click buttonPlay", "wait 60", "click okBtn");
			Assert.Contains("content: Do you like the game? Please rate it!", GameProcess.Step(output, "wait 60"));
			// OK opens the fan page's link and saves RateMeReviewWrited as 1.
			Assert.Contains("[url] https://community.example/fan-page", GameProcess.Step(output, "click okBtn"));
			Assert.Equal(1, (int)game.Prefs()["ints"]["RateMeReviewWrited"]);
		}
	}

	/// <summary>
	/// Logs in with the two invited friends who joined (their gift message comes in on the map), opens the inbox from the
	/// Rambo page of the heroes screen and types the commands; returns the whole output.
	/// </summary>
	private static string Inbox(GameProcess game, params string[] commands)
	{
		// The heroes screen is opened twice. The first return to the map lets the gift message
		// arrive, and the second visit scrolls to Rambo's page to open the inbox.
		var open = new[] { "click closeButton", "click loginBtn", "click getRewardButton", "click heroesButton", "click upBackButton", "click heroesButton", "click scrollRightButton", "click buttonFreeRambo" };
		return Run(game, "f1:Ann,f2:Bob", null, open.Concat(commands).ToArray());
	}

	/// <summary>
	/// Ann and Bob were invited; the hero played is the Stick, whose page comes before Rambo's.
	/// </summary>
	private static GameProcess InvitedGame()
	{
		// Stick's page comes before Rambo's, which is why Inbox scrolls right once.
		return GameProcess.Completed(",\"Gun_Stick\":0", ",\"CurrentGunGrade\":\"Stick\",\"inviteStateData\":\"{\\\"Ann\\\":1,\\\"Bob\\\":1}\"");
	}

	[Fact]
	public void TheInboxListsTheFriendsGiftAndClaimingItGivesItsGemsAndRambo()
	{
		using (var game = InvitedGame())
		{
			// Gems go from 10 to 20 with the first log in's reward, then to 40 with the gift's 20.
			// Claiming the gift also unlocks Rambo.
			var output = Inbox(game, "click getButton");
			var list = GameProcess.Step(output, "click buttonFreeRambo");
			Assert.Contains("screen: MessagePopup", list);
			Assert.Contains("nameText: Bob", list);
			Assert.Contains("awardContentText: 20", list);
			Assert.Contains("button getButton", list);
			Assert.Equal(40, (int)game.Prefs()["ints"]["Gems"]);
			Assert.Equal(1, (int)game.Prefs()["ints"]["Gun_Rambo"]);
		}
	}

	[Fact]
	public void TheLevelsLobbyShowsTheServersPlayersAtThatLevel()
	{
		using (var game = GameProcess.Completed())
		{
			// The server holds one player at level 1 and one at level 3, so level 1's lobby lists
			// only the first.
			var server = "{\"200\":{\"fbId\":\"f1\",\"nick\":\"Ann\",\"topScore\":\"500\",\"availableNode\":\"1\"},\"201\":{\"fbId\":\"f2\",\"nick\":\"Bob\",\"topScore\":\"900\",\"availableNode\":\"3\"}}";
			var lobby = GameProcess.Step(Run(game, null, server, "click closeButton", "click Node1/levelButton"), "click Node1/levelButton");
			Assert.Contains("screen: GameStarUI", lobby);
			Assert.Contains("nameText: Ann", lobby);
			Assert.Contains("scoreText: 500", lobby);
			Assert.DoesNotContain("Bob", lobby);
		}
	}

	[Fact]
	public void WithNoVideoToGiveTheResultsShareButtonSharesTheRunsResult()
	{
		using (var game = GameProcess.Completed())
		{
			// With no video to offer, the results show the share button instead of the video
			// button.
			game.NoVideoAds = true;
			var output = game.Run("click closeButton", "click Node1/levelButton", "click buttonPlay", "wait 10", "wait 8", "click shareButton");
			Assert.DoesNotContain("button videoButton", GameProcess.Step(output, "wait 8"));
			// Sharing logs a post id made from the player's id and the level.
			Assert.Contains("RawResult:{\"postId\":\"local-user_1\"}", GameProcess.Step(output, "click shareButton"));
		}
	}

	[Fact]
	public void TheDayAwardOpensOnTheMapPaysOneGemAndIsNotOfferedOnceClaimed()
	{
		using (var game = GameProcess.Completed())
		{
			// With the award marked due, the award popup opens at start. Claiming it adds one gem,
			// taking 10 to 11.
			game.DayAwardDue = true;
			var output = game.Run("click GetItButton", "click Node1/levelButton", "click upBackButton");
			Assert.Contains("screen: EveryAwardPopup", output.Substring(0, output.IndexOf("> click GetItButton", StringComparison.Ordinal)));
			Assert.Contains("text gems: 11", GameProcess.Step(output, "click GetItButton"));
			Assert.DoesNotContain("GetItButton", GameProcess.Step(output, "click upBackButton"));
			// The server's answer once it is claimed today.
			game.DayAwardDue = false;
			Assert.DoesNotContain("EveryAwardPopup", game.Run());
		}
	}

	// ---------- rules ----------

	[Fact]
	public void OfflineTheLogInOnlySaysThereIsNoConnection()
	{
		GameProcess.FreshEngine("social-tests");
		var ui = new GameObject("UIManager", typeof(RectTransform));
		// The object stays inactive while UIManager is added and its serialized references are
		// filled. A component added to an inactive object in Unity does not run Awake until the
		// object is activated.
		ui.SetActive(false);
		ui.AddComponent<UIManager>();
		Engine.FillSerializedReferences(ui);
		ui.SetActive(true);
		// Reachability is static engine state, so finally restores it for later tests.
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			FacebookManager.Login(false);
			// A few engine steps let the login attempt finish, leaving a dialog open and no login.
			Engine.Step(3);
			Assert.Equal(UIScreens.DialogPopup, UIManager.Instance.CurrentScreen.ID);
			Assert.False(Facebook.Unity.FB.IsLoggedIn);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void AClaimedMessageIsNotClaimedAgainByClaimingAll()
	{
		using (var game = InvitedGame())
		{
			// Get claims the gift, Collect opens the claim-all choice and Process runs it. The
			// gems stay at 40, so the claimed gift is not paid again, and it shows as already got.
			var output = GameProcess.Step(Inbox(game, "click getButton", "click collectButton", "click processButton"), "click processButton");
			Assert.Contains("button haveGetButton", output);
			Assert.Equal(40, (int)game.Prefs()["ints"]["Gems"]);
		}
	}
}
