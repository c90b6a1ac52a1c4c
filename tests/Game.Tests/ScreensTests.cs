/*
 * Checks the game's screen navigation end to end. Most tests start a completed game through
 * GameProcess, type a list of commands and check what each one printed, using Step to cut the
 * output from one "> command" echo to the next. Each of those tests first clicks closeButton to
 * dismiss the server's notice that a completed game opens under. The last test instead runs in
 * process on a fresh engine and checks UIRelationshipMaintenance's callback order directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreensTests
{
	[Fact]
	public void TheNavigationBarOpensTheShopsAndItsBackButtonReturnsToTheMap()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click addCoins", "click addDiamond", "click addEnergy", "click upBackButton");
			Assert.Contains("screen: CoinsUI", GameProcess.Step(output, "click addCoins"));
			Assert.Contains("text title: Coins", GameProcess.Step(output, "click addCoins"));
			Assert.Contains("screen: GemsUI", GameProcess.Step(output, "click addDiamond"));
			Assert.Contains("screen: EnergyUI", GameProcess.Step(output, "click addEnergy"));
			var back = GameProcess.Step(output, "click upBackButton");
			Assert.Contains("screen: MapUI", back);
			Assert.Contains("text title: Map", back);
			// The check starts at the first addCoins echo, so anything printed during startup
			// cannot fail this assertion.
			Assert.DoesNotContain("Exception", output.Substring(output.IndexOf("> click addCoins", StringComparison.Ordinal)));
		}
	}

	[Fact]
	public void ADialogOpensOverThePopupAndItsButtonReturnsToIt()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click settingsButton", "click redeemCodeButton", "type intputText NOCODE", "click okButton", "click okBtn", "click closeButton");
			var dialog = GameProcess.Step(output, "click okButton");
			Assert.Contains("screen: DialogPopup", dialog);
			Assert.Contains("text title: Failed", dialog);
			Assert.Contains("text content: The code is not valid.", dialog);
			// Closing the dialog brings back the settings popup it opened over.
			Assert.Contains("screen: SettingsPopup", GameProcess.Step(output, "click okBtn"));
			// last is true because the first closeButton dismissed the server notice, while the
			// last one closes the settings popup.
			Assert.Contains("screen: MapUI", GameProcess.Step(output, "click closeButton", true));
		}
	}

	[Fact]
	public void TheAchievementsPopupShowsEachGoalsProgress()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click store", "click boostersButton", "click item1/buyButton", "click upBackButton", "click buttonDone", "click achievementBtn", "click closeButton");
			var popup = GameProcess.Step(output, "click achievementBtn");
			Assert.Contains("screen: AchievementsPopup", popup);
			// The one booster bought at item1 counts as one of the ten purchases.
			Assert.Contains("Make 10 purchases: 1/10", popup);
			Assert.Contains("screen: MapUI", GameProcess.Step(output, "click closeButton", true));
		}
	}

	[Fact]
	public void APopupThatReplacedTheOneUnderItShowsThatOneAgainWhenItCloses()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click Node1/levelButton", "click buttonPlay", "wait 4", "click pauseDone", "click quitButton", "click closeButton", "click buttonDone");
			// Closing the popup that replaced the one holding buttonDone shows that button again.
			Assert.Contains("button buttonDone", GameProcess.Step(output, "click closeButton", true));
			Assert.Contains("screen: GameUI", GameProcess.Step(output, "click buttonDone"));
		}
	}

	[Fact]
	public void ThePhonesBackKeyClosesAPopupAndPausesARun()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click settingsButton", "back", "click Node1/levelButton", "click buttonPlay", "wait 4", "back");
			// Step finds the first "back", pressed while the settings popup was open; the last one
			// is pressed during the run, so it must pause instead.
			Assert.Contains("screen: MapUI", GameProcess.Step(output, "back"));
			Assert.Contains("PausePopup", GameProcess.Step(output, "back", true));
		}
	}

	[Fact]
	public void CallbacksHandedToADialogRunWithThoseItHeldWhenItCloses()
	{
		GameProcess.FreshEngine("screens-tests");
		var dialog = new GameObject("DialogPopup").AddComponent<DialogPopup>();
		dialog.ID = UIScreens.DialogPopup;
		var ran = new List<string>();
		// While the dialog is open, CanOpenUI refuses the reward popup and keeps its callback for
		// when the dialog closes.
		Assert.False(UIRelationshipMaintenance.CanOpenUI(dialog, UIScreens.NodeRewardPopup, ui => ran.Add("held")));
		UIRelationshipMaintenance.AddUIEvent(UIScreens.DialogPopup, new List<Action<BaseUI>> { ui => ran.Add("handed") });
		UIRelationshipMaintenance.CloseUI(dialog);
		// The held callback runs before the one added through AddUIEvent.
		Assert.Equal(new[] { "held", "handed" }, ran);
	}
}
