using System;
using Xunit;

public class ScreensTests
{
	/// <summary>
	/// What the game printed for the last command that starts with the given text (up to the next command).
	/// </summary>
	private static string Step(string output, string command)
	{
		int start = output.LastIndexOf("> " + command, StringComparison.Ordinal);
		Assert.True(start >= 0, output);
		int end = output.IndexOf("\n> ", start + 2, StringComparison.Ordinal);
		return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
	}

	[Fact]
	public void TheNavigationBarOpensTheShopsAndItsBackButtonReturnsToTheMap()
	{
		using (var game = StartTests.CompletedGame())
		{
			var output = game.Run("click closeButton", "click addCoins", "click addDiamond", "click addEnergy", "click upBackButton");
			Assert.Contains("screen: CoinsUI", Step(output, "click addCoins"));
			Assert.Contains("text title: Coins", Step(output, "click addCoins"));
			Assert.Contains("screen: GemsUI", Step(output, "click addDiamond"));
			Assert.Contains("screen: EnergyUI", Step(output, "click addEnergy"));
			var back = Step(output, "click upBackButton");
			Assert.Contains("screen: MapUI", back);
			Assert.Contains("text title: Map", back);
			Assert.DoesNotContain("Exception", output.Substring(output.IndexOf("> click addCoins", StringComparison.Ordinal)));
		}
	}

	[Fact]
	public void ADialogOpensOverThePopupAndItsButtonReturnsToIt()
	{
		using (var game = StartTests.CompletedGame())
		{
			var output = game.Run("click closeButton", "click settingsButton", "click redeemCodeButton", "type intputText NOCODE", "click okButton", "click okBtn", "click closeButton");
			var dialog = Step(output, "click okButton");
			Assert.Contains("screen: DialogPopup", dialog);
			Assert.Contains("text title: Failed", dialog);
			Assert.Contains("text content: The code is not valid.", dialog);
			Assert.Contains("screen: SettingsPopup", Step(output, "click okBtn"));
			Assert.Contains("screen: MapUI", Step(output, "click closeButton"));
		}
	}

	[Fact]
	public void TheAchievementsPopupShowsEachGoalsProgress()
	{
		using (var game = StartTests.CompletedGame())
		{
			var output = game.Run("click closeButton", "click store", "click boostersButton", "click item1/buyButton", "click upBackButton", "click buttonDone", "click achievementBtn", "click closeButton");
			var popup = Step(output, "click achievementBtn");
			Assert.Contains("screen: AchievementsPopup", popup);
			Assert.Contains("Make 10 purchases: 1/10", popup);
			Assert.Contains("screen: MapUI", Step(output, "click closeButton"));
		}
	}

	[Fact]
	public void ALevelsLobbyShowsItsMission()
	{
		using (var game = StartTests.CompletedGame())
		{
			var lobby = Step(game.Run("click closeButton", "click Node1/levelButton"), "click Node1/levelButton");
			Assert.Contains("screen: GameStarUI", lobby);
			Assert.Contains("text title: Level 1", lobby);
			Assert.Contains("missionDescription: Level 1 mission: Score", lobby);
			Assert.Contains("text target3: ", lobby);
		}
	}
}
