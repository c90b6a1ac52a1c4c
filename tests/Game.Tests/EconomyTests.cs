/*
 * Checks the game's economy in two ways. The first group drives a whole game from
 * GameProcess.Completed, a game past its start, feeding it clicks and waits and matching the
 * printed screen texts and the saved prefs. The balances these tests read agree on a start of 500
 * coins, 10 gems and 30 energy, the full amount. The second group builds an empty engine with
 * FreshEngine and calls the managers directly, setting PlayerPrefs by hand to move the stored
 * dates and amounts.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	// ---------- jobs, through the start ----------

	[Fact]
	public void CoinsShopSellsStorePacksAndAnUnpaidPurchaseCreditsNothing()
	{
		using (var game = GameProcess.Completed())
		{
			// The third pack's cell, by its own name.
			var output = game.Run("click closeButton", "click addCoins", "click item3/buyButton");
			var shop = GameProcess.After(output, "click addCoins");
			Assert.Contains("screen: CoinsUI", shop);
			Assert.Contains("titleLabel: Pile of coins", shop);
			Assert.Contains("priceLabel: $0.99", shop);
			Assert.Contains("amountLabel: 37500", shop);
			// item3 is the name Prefabs.Cells gives the third cell, and the absence of the
			// no-such-button text shows the click reached it.
			Assert.DoesNotContain("no such button", GameProcess.After(output, "click item3/buyButton"));
			// The balance stays at the start's 500, on screen and in the saved ints, because the
			// store leaves the purchase unpaid.
			Assert.Contains("text coins: 500", GameProcess.After(output, "click item3/buyButton"));
			Assert.Equal(500, (int)game.Prefs()["ints"]["Coins"]);
		}
	}

	[Fact]
	public void GemsShopSellsStorePacks()
	{
		using (var game = GameProcess.Completed())
		{
			var output = GameProcess.After(game.Run("click closeButton", "click addDiamond"), "click addDiamond");
			Assert.Contains("screen: GemsUI", output);
			Assert.Contains("titleLabel: Vault of gems", output);
			Assert.Contains("priceLabel: $49.99", output);
		}
	}

	[Fact]
	public void EnergyShopSellsEnergyForGems()
	{
		// The extra prefs text lifts gems to 100. item3 then costs 5 gems (100 to 95) and brings
		// energy from 30 to 40.
		using (var game = GameProcess.Completed(",\"Gems\":100"))
		{
			var output = game.Run("click closeButton", "click addEnergy", "click item3/buyButton");
			Assert.Contains("screen: EnergyUI", GameProcess.After(output, "click addEnergy"));
			var bought = GameProcess.After(output, "click item3/buyButton");
			Assert.Contains("text gems: 95", bought);
			Assert.Contains("text energy: 40", bought);
		}
	}

	[Fact]
	public void BoostersShopUpgradesABoosterForCoins()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click store", "click boostersButton", "click item1/buyButton");
			Assert.Contains("screen: BonusesUI", GameProcess.After(output, "click boostersButton"));
			var bought = GameProcess.After(output, "click item1/buyButton");
			Assert.Contains("levelLabel: 1", bought);
			Assert.Contains("text coins: 0", bought);
			// Upgrading to level 1 spends all 500 starting coins. The empty Run afterwards still
			// shows 0 coins, so the spend was saved.
			Assert.Equal(1, (int)game.Prefs()["ints"]["BoosterLevel_Headstart"]);
			Assert.Contains("text coins: 0", game.Run());
		}
	}

	[Fact]
	public void TooFewGemsOpenTheMiniBankWhosePurchaseIsAnsweredUnpaid()
	{
		using (var game = GameProcess.Completed())
		{
			// With the start's 10 gems the first energy pack is out of reach, so the mini bank
			// opens. Its left purchase is answered unpaid, which leaves gems at 10 and energy at
			// 30.
			var output = game.Run("click closeButton", "click addEnergy", "click item1/buyButton", "click leftBuyButton");
			var bank = GameProcess.After(output, "click item1/buyButton");
			Assert.Contains("screen: MiniBankDoublePopup", bank);
			Assert.Contains("Not enough gems!", bank);
			var after = GameProcess.After(output, "click leftBuyButton");
			Assert.Contains("text gems: 10", after);
			Assert.Contains("text energy: 30", after);
		}
	}

	[Fact]
	public void TheLevelsLobbySellsPreGameBoosters()
	{
		using (var game = GameProcess.Completed())
		{
			// The ammo booster costs 200 of the 500 coins, leaving 300. After the four-second wait
			// the run shows the booster's ammo of 70.
			var output = game.Run("click closeButton", "click levelButton", "click AmmoBonusBooster/buy/buttonClick", "click buttonPlay", "wait 4");
			Assert.Contains("price: 200", GameProcess.After(output, "click levelButton"));
			Assert.Contains("text coins: 300", GameProcess.After(output, "click AmmoBonusBooster"));
			Assert.Contains("ammoText: 70", GameProcess.After(output, "wait 4"));
		}
	}

	[Fact]
	public void APlayCostsEnergyThatComesBackOverTimeAlsoAcrossARestart()
	{
		using (var game = GameProcess.Completed())
		{
			// A play takes 5 energy (30 to 25), and one unit returns after 300 seconds, so a wait
			// of 301 seconds shows 26.
			var output = game.Run("click closeButton", "click levelButton", "click buttonPlay", "wait 301");
			Assert.Contains("text energy: 25", GameProcess.After(output, "click buttonPlay"));
			Assert.Contains("text energy: 26", GameProcess.After(output, "wait 301"));
			// The countdown's start moved back 17 minutes, of which the game had counted five (passed in a moment here):
			// twelve minutes away from the game bring two units, well clear of either edge.
			var prefs = game.Prefs();
			prefs["strings"]["EnergyRegenerationStart"] = ((long)prefs["strings"]["EnergyRegenerationStart"] - TimeSpan.FromMinutes(17).Ticks).ToString();
			// The moved start is written back to the prefs file so the next Run reads it: 26 plus
			// two units makes 28.
			File.WriteAllText(game.PrefsFile, prefs.ToString());
			Assert.Contains("text energy: 28", game.Run("show"));
		}
	}

	[Fact]
	public void TheMapsEnergyCountdownShowsWhileEnergyRefillsAndGoesWhenItIsFull()
	{
		// At 29 energy the map counts down the last unit, which is under five minutes, so the
		// timer reads 04:. After 301 seconds energy is full at 30 and the countdown text is gone.
		using (var game = GameProcess.Completed(floats: "\"EnergyAmount\":29"))
		{
			var output = game.Run("click closeButton", "wait 301");
			Assert.Contains("text timerText: 04:", GameProcess.Step(output, "click closeButton"));
			var full = GameProcess.Step(output, "wait 301");
			Assert.Contains("text energy: 30", full);
			Assert.DoesNotContain("timerText", full);
		}
	}

	[Fact]
	public void DailyBonusPopupShowsTheWeeksRewards()
	{
		using (var game = GameProcess.Completed())
		{
			var output = GameProcess.After(game.Run("click closeButton", "click events"), "click events");
			Assert.Contains("screen: DailyBonusPopup", output);
			Assert.Contains("textTitle: Daily bonus", output);
			Assert.Contains("amountLabel: 500", output);
		}
	}

	[Fact]
	public void TheDailyWordCollectedInARunCreditsTheDaysRewardOnce()
	{
		using (var game = GameProcess.Completed())
		{
			// play opens the first level, taps thirty times and then waits 13 seconds; the same
			// array is reused below to run the level a second time.
			var play = new[] { "click closeButton", "click Node1/levelButton", "click buttonPlay" }.Concat(Enumerable.Repeat("click touchButton", 30)).Concat(new[] { "wait 13" }).ToArray();
			var output = game.Run(play.Concat(new[] { "click getRewardButton", "click homeButton", "click events" }).ToArray());
			var results = GameProcess.Step(output, "wait 13");
			Assert.Contains("popUpTitle: Your reward", results);
			int coins = GameProcess.Number(results, "coins");
			Assert.True(coins >= 0, results);
			// Taking the reward adds exactly 100 coins to whatever the run itself paid.
			Assert.Equal(coins + 100, GameProcess.Number(GameProcess.Step(output, "click getRewardButton"), "coins"));
			Assert.Contains("timerLabel: Next word in", GameProcess.Step(output, "click events"));
			// The same run played again brings no reward popup, so the daily word pays only once.
			Assert.DoesNotContain("popUpTitle: Your reward", GameProcess.Step(game.Run(play), "wait 13"));
		}
	}

	[Fact]
	public void FreeEnergyGiftCreditsEnergy()
	{
		// From 2 energy the gift's 40 units make 42.
		using (var game = GameProcess.Completed(floats: "\"EnergyAmount\":2"))
		{
			var output = game.Run("click closeButton", "click buttonChallge", "click okBtn", "click collectButton");
			Assert.Contains("Get it now?", GameProcess.After(output, "click buttonChallge"));
			Assert.Contains("text energy: 42", GameProcess.After(output, "click collectButton"));
		}
	}

	[Fact]
	public void TheDoubleCoinsCellShowsItsPriceAndItsPurchaseStaysUnpaid()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton", "click addCoins", "click buyButtonNode/buyButton");
			var shop = GameProcess.Step(output, "click addCoins");
			Assert.Contains("priceLabel: $2.99", shop);
			Assert.Contains("descriptionLabel: Double all the coins you collect", shop);
			Assert.Contains("priceLabel: $2.99", GameProcess.Step(output, "click buyButtonNode/buyButton"));
			// The price is still shown after the click and no doubleCoins int is saved, so the
			// purchase stayed unpaid.
			Assert.Null(game.Prefs()["ints"]["doubleCoins"]);
		}
	}

	[Fact]
	public void TheResultsVideoButtonPlaysAVideoThatPaysOneGemOnce()
	{
		using (var game = GameProcess.Completed())
		{
			// The video pays one gem (10 to 11). A second click on the video button after taking
			// the reward leaves 11 gems and opens no reward popup.
			var output = game.Run("click closeButton", "click Node1/levelButton", "click buttonPlay", "wait 4", "click touchButton", "wait 13", "click videoButton", "click getRewardButton", "click videoButton");
			Assert.Contains("button videoButton", GameProcess.Step(output, "wait 13"));
			Assert.Contains("priceLabel: + 1", GameProcess.Step(output, "click videoButton"));
			Assert.Contains("text gems: 11", GameProcess.Step(output, "click getRewardButton"));
			Assert.Contains("text gems: 11", GameProcess.Step(output, "click videoButton", true));
			Assert.DoesNotContain("NodeRewardPopup", GameProcess.Step(output, "click videoButton", true));
		}
	}

	[Fact]
	public void TheLobbysFreeEnergyIsGivenAndTheRunStarts()
	{
		// From 2 energy the gift brings 42, and the play that follows costs 5, leaving 37.
		using (var game = GameProcess.Completed(floats: "\"EnergyAmount\":2"))
		{
			var output = game.Run("click closeButton", "click Node1/levelButton", "click buttonPlay", "click okBtn", "click collectButton", "click buttonPlay");
			Assert.Contains("screen: GiftRewardScreenUI", GameProcess.Step(output, "click okBtn"));
			var lobby = GameProcess.Step(output, "click collectButton");
			Assert.Contains("screen: GameStarUI", lobby);
			Assert.Contains("text energy: 42", lobby);
			var run = GameProcess.Step(output, "click buttonPlay", true);
			Assert.Contains("screen: PreGameUI", run);
			Assert.Contains("text energy: 37", run);
		}
	}

	[Fact]
	public void TheResultsFreeEnergyReturnsToTheResultsWithoutPayingTheRunAgain()
	{
		// From 9 energy the play costs 5 (4 left) and the gift adds 40, making 44. Coins above the
		// start's 500 show the run paid some, and the same coin count on the results shows they
		// were not paid a second time.
		using (var game = GameProcess.Completed(floats: "\"EnergyAmount\":9"))
		{
			var output = game.Run("click closeButton", "click Node1/levelButton", "click buttonPlay", "wait 4", "click touchButton", "wait 13", "click okBtn", "click collectButton");
			int paid = GameProcess.Number(GameProcess.Step(output, "wait 13"), "coins");
			Assert.True(paid > 500, output);
			var results = GameProcess.Step(output, "click collectButton");
			Assert.Contains("screen: GameOverUI", results);
			Assert.Contains("text energy: 44", results);
			Assert.Equal(paid, GameProcess.Number(results, "coins"));
		}
	}

	// ---------- rules ----------

	/// <summary>
	/// An empty engine with fresh prefs and the main scene's screen manager (no screen open).
	/// </summary>
	private static void FreshEngine()
	{
		GameProcess.FreshEngine("economy-tests");
		new GameObject("UIManager").AddComponent<UIManager>();
	}

	[Fact]
	public void AStorePackIsCreditedOnlyWhenThePurchaseIsPaid()
	{
		FreshEngine();
		var shop = SingletonMonoBehaviour<ShopManager>.Instance;
		// GemsPurchases[1] is the second gems pack, cast to StoreKitShopItem so the test can read
		// its PurchaseID and Quantity.
		var pack = (StoreKitShopItem)shop.GemsPurchases[1];
		var profile = SingletonMonoBehaviour<Profile>.Instance;
		int gems = profile.Gems;
		// The first call is unpaid and adds nothing. Once the id is marked paid, the next call
		// adds pack.Quantity, and a third call adds nothing more, so one paid mark credits one
		// purchase.
		shop.PurchaseProduct(pack, 1, null);
		Assert.Equal(gems, profile.Gems);
		LLStoreManager.SetPurchasePaid(pack.PurchaseID);
		shop.PurchaseProduct(pack, 1, null);
		Assert.Equal(gems + pack.Quantity, profile.Gems);
		shop.PurchaseProduct(pack, 1, null);
		Assert.Equal(gems + pack.Quantity, profile.Gems);
	}

	[Fact]
	public void TheDailyRewardIsGivenOnceADayAndTheStreakNeedsYesterdaysReward()
	{
		FreshEngine();
		var daily = SingletonMonoBehaviour<DailyBonusManager>.Instance;
		var profile = SingletonMonoBehaviour<Profile>.Instance;
		// Before the daily word is collected, no coins are given. With CollectedWord set to the
		// current word, two checks pay day 0's amount only once.
		daily.CheckDailyReward(false);
		Assert.Equal(0, profile.Coins);
		daily.CollectedWord = daily.CurrentWord;
		daily.CheckDailyReward(false);
		daily.CheckDailyReward(false);
		Assert.Equal(daily.GetRewardInfoForDay(0).amount, profile.Coins);

		// DailyBonusDay holds the day of the last reward as yyyyMMdd. Yesterday keeps the streak
		// at level 1 and clears the collected word, while two days ago drops it to level 0.
		PlayerPrefs.SetString("DailyBonusDay", DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
		Assert.Equal(1, daily.DailyBonusLevel);
		Assert.Equal(string.Empty, daily.CollectedWord);
		PlayerPrefs.SetString("DailyBonusDay", DateTime.Today.AddDays(-2).ToString("yyyyMMdd"));
		Assert.Equal(0, daily.DailyBonusLevel);
	}

	[Fact]
	public void EnergyRegeneratesNoFurtherThanFull()
	{
		FreshEngine();
		// A start one hour back is worth twelve units at one per 300 seconds, far more than the
		// two missing. Two steps must still cap energy at the full amount and clear the stored
		// start.
		PlayerPrefs.SetFloat("EnergyAmount", 28f);
		PlayerPrefs.SetString("EnergyRegenerationStart", DateTime.UtcNow.AddHours(-1).Ticks.ToString());
		var energy = SingletonMonoBehaviour<EnergyManager>.Instance;
		Engine.Step(2);
		Assert.Equal(energy.EnergyFullAmount, energy.EnergyAmount);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("EnergyRegenerationStart"));
	}

	[Fact]
	public void TheGiftOfferGivesItsRewardThenWaitsOutItsTimer()
	{
		FreshEngine();
		var gift = SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer;
		var profile = SingletonMonoBehaviour<Profile>.Instance;
		Assert.Equal(OfferState.Proposal, gift.CurrentState);
		// Choosing twice pays the 100 coins once and puts the offer on its timer. A step leaves it
		// there until OfferTimerEnd_Gift, stored as UTC ticks, is set a second in the past.
		gift.ChooseOffer();
		gift.ChooseOffer();
		Assert.Equal(OfferState.Timer, gift.CurrentState);
		Assert.Equal(100, profile.Coins);
		Engine.Step();
		Assert.Equal(OfferState.Timer, gift.CurrentState);
		PlayerPrefs.SetString("OfferTimerEnd_Gift", DateTime.UtcNow.AddSeconds(-1).Ticks.ToString());
		Engine.Step();
		Assert.Equal(OfferState.Proposal, gift.CurrentState);
	}
}
