/*
 * Tests a run's life: starting it from a level's lobby, shooting, the combo, the dash, pausing,
 * the second chance, the results, and buying or upgrading heroes. Most tests drive a completed
 * game process, which the Game helper gives a chosen gun that is already bought. PlayRun splits
 * the transcript at each command prompt, so steps[i] is what the i-th typed command printed.
 * Heroes returns only the output of the last command typed on the heroes screen. SetPrefs rewrites
 * a saved int between Run calls, so the next launch starts from it. The last rule tests build an
 * engine in process and advance it with Engine.RunFor.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	// ---------- jobs, through the start ----------

	/// <summary>
	/// A game whose first launch is done, playing with the given hero's gun (bought), with the given prefs on top.
	/// </summary>
	private static GameProcess Game(string gun = "BuddyGun", string floats = "")
	{
		// The three strings add int prefs, string prefs and float prefs. A gun level of 0 marks
		// the gun as bought, −1 as not bought, and 1 as upgraded once.
		return GameProcess.Completed(",\"Gun_" + gun + "\":0", ",\"CurrentGunGrade\":\"" + gun + "\"", floats);
	}

	/// <summary>
	/// Closes the map's notice, opens level 1's lobby, presses play and types the commands; returns what each command
	/// printed, in order (index 0 is the notice's close, 2 the play).
	/// </summary>
	private static string[] PlayRun(GameProcess game, params string[] commands)
	{
		var output = game.Run(new[] { "click closeButton", "click levelButton", "click buttonPlay" }.Concat(commands).ToArray());
		// Skip(1) drops what the game printed before the first prompt.
		return output.Split("\n> ").Skip(1).ToArray();
	}

	private static string[] Taps(int count)
	{
		return Enumerable.Repeat("click touchButton", count).ToArray();
	}

	[Fact]
	public void ARunStartsFromTheLevelsLobbyAndCostsEnergy()
	{
		using (var game = Game())
		{
			// steps[1] is the lobby, steps[2] the play press, and steps[3] the 4-second countdown;
			// the play costs 30 − 25 = 5 energy.
			var steps = PlayRun(game, "wait 4");
			Assert.Contains("screen: GameStarUI", steps[1]);
			Assert.Contains("text energy: 30", steps[1]);
			Assert.Contains("screen: PreGameUI", steps[2]);
			Assert.Contains("text energy: 25", steps[2]);
			Assert.Contains("screen: GameUI", steps[3]);
			Assert.Equal(25f, (float)game.Prefs()["floats"]["EnergyAmount"]);
		}
	}

	[Fact]
	public void TheRunnerRunsOnCollectingCoinsAndScoreWhileItShootsTheObstaclesAhead()
	{
		using (var game = Game())
		{
			// Skip(3) starts at the countdown's wait, and Take(21) covers it plus the 20 taps.
			var steps = PlayRun(game, new[] { "wait 4" }.Concat(Taps(20)).ToArray()).Skip(3).Take(21).ToArray();
			Assert.All(steps, step => Assert.Contains("screen: GameUI", step));
			var scores = steps.Select(step => GameProcess.Number(step, "scoreLabel")).ToArray();
			// Each step's score must be strictly higher than the step before it.
			Assert.True(scores.Zip(scores.Skip(1), (a, b) => a < b).All(up => up), string.Join(" ", scores));
			// The chunks first placed reach 80 ahead (5 s); coins still come in the last ten seconds.
			Assert.True(GameProcess.Number(steps[20], "coinsLabel") > GameProcess.Number(steps[10], "coinsLabel"), steps[20]);
			Assert.True(GameProcess.Number(steps[10], "coinsLabel") > 0, steps[10]);
		}
	}

	[Theory]
	[InlineData("BuddyGun")] // StaticMagicGun
	[InlineData("M16")] // SoldierGun
	[InlineData("Shotgun")] // ShotgunGun
	[InlineData("Stick")] // WizardGun
	public void ShootingSpendsAmmoAndAnEmptyClipReloadsWithoutRefillingIt(string gun)
	{
		using (var game = Game(gun))
		{
			var steps = PlayRun(game, new[] { "wait 6" }.Concat(Taps(13)).ToArray());
			// shots[0] is the ammo after the 6-second wait, and shots[1..13] the ammo after each
			// tap.
			var shots = steps.Skip(3).Take(14).Select(step => GameProcess.Number(step, "ammoText")).ToArray();
			var text = string.Join(" ", shots);
			Assert.True(shots[1] == shots[0] - 1, text);
			// While the clip reloads a tap fires nothing; then the shots go on from what was left.
			int reload = Enumerable.Range(2, shots.Length - 2).First(i => shots[i] == shots[i - 1]);
			// A later count one below the stalled count shows the clip went on from what was left
			// instead of refilling.
			Assert.Contains(shots.Skip(reload + 1), left => left == shots[reload] - 1);
		}
	}

	[Fact]
	public void BreakingObstaclesStartsTheDashWhoseTimerRunsOut()
	{
		using (var game = Game())
		{
			var steps = PlayRun(game, new[] { "wait 4" }.Concat(Taps(34)).ToArray());
			// The dash has started at the first step that prints timerLbl.
			int start = Array.FindIndex(steps, step => GameProcess.Number(step, "timerLbl") >= 0);
			Assert.True(start > 0, string.Join("", steps));
			Assert.Equal(5, GameProcess.Number(steps[start], "timerLbl"));
			Assert.Equal(4, GameProcess.Number(steps[start + 1], "timerLbl"));
			// Five steps after the timer showed 5, the label is gone (−1), yet the run still goes
			// on.
			Assert.Equal(-1, GameProcess.Number(steps[start + 5], "timerLbl"));
			Assert.Contains("screen: GameUI", steps[start + 5]);
		}
	}

	[Fact]
	public void PauseHoldsTheRunUntilItIsResumed()
	{
		using (var game = Game())
		{
			// Steps 4 to 7 are pause, a 3-second wait, resume and a 1-second wait.
			var steps = PlayRun(game, "wait 5", "click pauseDone", "wait 3", "click buttonDone", "wait 1");
			Assert.Contains("PausePopup", steps[4]);
			// The score is the same before and after 3 seconds of pause.
			Assert.Equal(GameProcess.Number(steps[4], "scoreLabel"), GameProcess.Number(steps[5], "scoreLabel"));
			Assert.Contains("screen: GameUI", steps[6]);
			Assert.True(GameProcess.Number(steps[7], "scoreLabel") > GameProcess.Number(steps[5], "scoreLabel"), steps[7]);
		}
	}

	[Fact]
	public void ACrashOpensTheSecondChanceAndUnsavedTheRunEndsOnTheResults()
	{
		using (var game = Game())
		{
			// The 10-second wait ends in a crash; letting the second chance lapse for 8 seconds
			// leads to the results.
			var steps = PlayRun(game, "wait 10", "wait 8");
			Assert.Contains("screen: SecondChance", steps[3]);
			Assert.Contains("button reviveButton", steps[3]);
			Assert.Contains("screen: GameOverUI", steps[4]);
			Assert.Contains("text title: Results", steps[4]);
		}
	}

	/// <summary>
	/// Closes the map's notice, opens the heroes screen and types the commands; returns what the last of them printed.
	/// </summary>
	private static string Heroes(GameProcess game, params string[] commands)
	{
		var output = game.Run(new[] { "click closeButton", "click heroesButton" }.Concat(commands).ToArray());
		// The transcript ends with the quit prompt, and the prompt before it starts the last typed
		// command's output.
		int end = output.LastIndexOf("\n> quit", StringComparison.Ordinal);
		int start = output.LastIndexOf("\n> ", end - 1, StringComparison.Ordinal);
		// With no extra commands, this is the output of the heroesButton click itself.
		return output.Substring(start, end - start);
	}

	private static int Prefs(GameProcess game, string key)
	{
		return (int)game.Prefs()["ints"][key];
	}

	private static void SetPrefs(GameProcess game, string key, int value)
	{
		var prefs = game.Prefs();
		// The change reaches the game only through the file, so it must be written before the Run
		// that should see it.
		prefs["ints"][key] = value;
		File.WriteAllText(game.PrefsFile, prefs.ToString());
	}

	[Fact]
	public void TheHeroesScreenChoosesAnotherBoughtHeroToPlayWith()
	{
		using (var game = Game())
		{
			SetPrefs(game, "Gun_M16", 0);
			// Gun_M16 is set to 0, which marks it bought. Scrolling right and pressing the left
			// button picks it and returns to the map.
			Assert.Contains("screen: MapUI", Heroes(game, "click scrollRightButton", "click leftButton"));
			Assert.Equal("M16", (string)game.Prefs()["strings"]["CurrentGunGrade"]);
			Assert.Contains("outfitName: Soldier", Heroes(game));
		}
	}

	[Fact]
	public void BuyingAHeroSpendsItsPriceAndPlaysWithIt()
	{
		using (var game = Game())
		{
			// The Soldier's gun costs 5600 − 600 = 5000 coins.
			SetPrefs(game, "Coins", 5600);
			var bought = Heroes(game, "click scrollRightButton", "click centerButton", "click buyButton");
			Assert.Contains("screen: HeroesUI", bought);
			Assert.Contains("outfitName: Soldier", bought);
			Assert.Contains("text coins: 600", bought);
			Assert.Contains("button rightButton", bought);
			Assert.Equal(0, Prefs(game, "Gun_M16"));
			Assert.Equal("M16", (string)game.Prefs()["strings"]["CurrentGunGrade"]);
		}
	}

	[Fact]
	public void UpgradingAHeroBuysItsNextPerk()
	{
		using (var game = Game())
		{
			// The first upgrade costs the starting 500 coins and raises Gun_BuddyGun from 0 to 1.
			var upgraded = Heroes(game, "click rightButton", "click upgradeButton", "click closeButton");
			Assert.Contains("screen: HeroesUI", upgraded);
			Assert.Contains("nextUpgradeDescription: More ammo from pickups", upgraded);
			Assert.Contains("text coins: 0", upgraded);
			Assert.Equal(1, Prefs(game, "Gun_BuddyGun"));
		}
	}

	[Fact]
	public void BrokenObstaclesRaiseTheComboThatFallsBackWhenNothingBreaks()
	{
		using (var game = Game())
		{
			// steps[3] is the countdown, steps[4..9] the six taps, and steps[10] the 7-second
			// wait.
			var steps = PlayRun(game, new[] { "wait 4" }.Concat(Taps(6)).Concat(new[] { "wait 7" }).ToArray());
			Assert.Contains("playerCombo: X1", steps[3]);
			Assert.Contains("playerCombo: X3", steps[9]);
			Assert.Contains("comboLabel: X2", steps[9]);
			// The runner has crashed meanwhile; under the second chance the combo has drained.
			Assert.Contains("screen: SecondChance", steps[10]);
			Assert.Contains("playerCombo: X1", steps[10]);
			Assert.DoesNotContain("comboLabel", steps[10]);
		}
	}

	[Fact]
	public void AHeadStartRunsTheCoinRunBeforeTheObstacles()
	{
		using (var game = Game())
		{
			var output = game.Run("click closeButton", "click levelButton", "click HeadstartBooster/buy/buttonClick", "click buttonPlay", "wait 4", "wait 6");
			// The head start costs 300 coins, which leaves 200 of the starting 500.
			Assert.Contains("text coins: 200", GameProcess.Step(output, "click HeadstartBooster"));
			// Its coins are collected during the countdown, and the runner meets no obstacle where a plain run has crashed.
			Assert.True(GameProcess.Number(GameProcess.Step(output, "wait 4"), "coinsLabel") > 0, output);
			Assert.Contains("screen: GameUI", GameProcess.Step(output, "wait 6"));
		}
	}

	[Fact]
	public void AnUpgradedHeroStartsTheNextRunWithItsLargerMagazine()
	{
		using (var game = Game())
		{
			var output = game.Run("click closeButton", "click heroesButton", "click rightButton", "click upgradeButton", "click closeButton", "click upBackButton", "click levelButton", "click buttonPlay", "wait 4");
			Assert.Contains("text ammoText: 65", GameProcess.Step(output, "wait 4"));
		}
	}

	[Fact]
	public void TheSecondChancesSkipShortensItsCountdown()
	{
		using (var game = Game())
		{
			// An 8.3-second wait lands in the second chance with its countdown still running.
			var steps = PlayRun(game, "wait 4", "wait 8.3", "click skipTimeButton");
			Assert.Contains("screen: SecondChance", steps[4]);
			// The countdown would still run for about a second.
			Assert.Contains("screen: GameOverUI", steps[5]);
		}
	}

	[Fact]
	public void TheTutorialRunLeftThroughThePausePlaysAgain()
	{
		// A game on its first launch, so play starts the tutorial run.
		using (var game = new GameProcess())
		{
			var output = game.Run("click playButton", "click pauseDone", "click quitButton", "click exitButton", "click playButton", "wait 3");
			Assert.Contains("screen: FirstLaunchUI", GameProcess.Step(output, "click exitButton"));
			var replay = GameProcess.Step(output, "click playButton", true);
			Assert.Contains("screen: GameUI", replay);
			// The score keeps rising after the replay starts, so the tutorial run really plays
			// again.
			Assert.True(GameProcess.Number(GameProcess.Step(output, "wait 3"), "scoreLabel") > GameProcess.Number(replay, "scoreLabel"), output);
		}
	}

	[Fact]
	public void LeavingARunThroughThePauseAndExitPopupsShowsTheResultsThenTheMap()
	{
		using (var game = Game())
		{
			// steps[4..7] are the pause, the quit popup, the exit and the home button.
			var steps = PlayRun(game, "wait 4", "click pauseDone", "click quitButton", "click exitButton", "click homeButton");
			Assert.Contains("screen: ExitToMapPopup", steps[5]);
			Assert.Contains("screen: GameOverUI", steps[6]);
			Assert.Contains("text title: Results", steps[6]);
			Assert.Contains("screen: MapUI", steps[7]);
		}
	}

	[Fact]
	public void TheInRunAmmoPurchaseTakesItsPriceAndRefillsOrOpensTheMiniBank()
	{
		// A gun of 30 shots is low after 23 taps, where the buy button offers ammo for 50 coins.
		var buy = new[] { "wait 4" }.Concat(Taps(23)).Concat(new[] { "click buyAmmoButton/buyButton", "wait 5" }).ToArray();
		using (var game = Game("Railgun"))
		{
			var steps = PlayRun(game, buy);
			// steps[26] is the 23rd tap, when the buy button shows its price, and steps[28] is the
			// wait after the purchase.
			Assert.Contains("priceLabel: 50", steps[26]);
			Assert.Equal(30, GameProcess.Number(steps[28], "ammoText"));
			// 500 − 50 = 450: the ammo price is taken from the saved coins.
			Assert.Equal(450, Prefs(game, "Coins"));
		}
		using (var game = Game("Railgun"))
		{
			SetPrefs(game, "Coins", 0);
			var steps = PlayRun(game, buy);
			// With 0 coins, the purchase opens the mini bank and takes nothing.
			Assert.Contains("screen: MiniBankDoublePopup", steps[27]);
			Assert.Equal(0, Prefs(game, "Coins"));
		}
	}

	// ---------- rules ----------

	[Fact]
	public void WithoutEnoughEnergyNoRunStartsAndNoEnergyIsTaken()
	{
		// 2 energy is below a play's cost of 5.
		using (var game = Game(floats: "\"EnergyAmount\":2"))
		{
			var steps = PlayRun(game, "wait 4");
			Assert.DoesNotContain("screen: PreGameUI", steps[2] + steps[3]);
			Assert.DoesNotContain("screen: GameUI", steps[3]);
			Assert.Contains("text energy: 2", steps[3]);
		}
	}

	[Fact]
	public void TheSecondChanceRevivesForAGemAndTheRunGoesOn()
	{
		using (var game = Game())
		{
			// steps[3] is the crash, steps[4] the revive, and steps[5..7] the taps.
			var steps = PlayRun(game, new[] { "wait 10", "click reviveButton" }.Concat(Taps(3)).ToArray());
			Assert.Contains("screen: GameUI", steps[4]);
			// The revive costs one of the starting 10 gems.
			Assert.Equal(9, GameProcess.Number(steps[4], "gemsLabel"));
			Assert.Contains("screen: GameUI", steps[7]);
			Assert.True(GameProcess.Number(steps[7], "scoreLabel") > GameProcess.Number(steps[4], "scoreLabel"), steps[7]);
		}
	}

	[Fact]
	public void AbilityTimersRunOnlyWhileTheRunGoesOnAndAFullHitStopsThem()
	{
		GameProcess.FreshEngine("run-tests");
		var actor = new GameObject("Actor").AddComponent<Actor>();
		var state = SingletonMonoBehaviour<GameStateMachine>.Instance;
		var abilities = SingletonMonoBehaviour<AbilityManager>.Instance;
		var dash = abilities.DashAbility;
		// Ability timers count down only in the running state, so it is set before the dash
		// starts.
		state.CurrentState = GameState.IsRunning;
		dash.IsActived = true;
		Engine.RunFor(2f);
		float left = dash.TimeLeft;
		// The 0.1-second margin allows for the engine's frame steps.
		Assert.InRange(left, dash.Duration - 2.1f, dash.Duration - 1.9f);
		state.Pause();
		Engine.RunFor(3f);
		Assert.Equal(left, dash.TimeLeft);
		state.Resume();
		Engine.RunFor(left + 0.1f);
		Assert.False(dash.IsActived);

		abilities.MagnetAbility.IsActived = true;
		// A full hit on an obstacle turns off an active ability.
		actor.FullHit(new GameObject("Obstacle").AddComponent<LevelComponentObstacle>());
		Assert.False(abilities.MagnetAbility.IsActived);
	}

	[Fact]
	public void WithoutEnoughCoinsOrGemsAHeroIsNotBoughtAndTheirShopOpens()
	{
		using (var game = Game())
		{
			// 500 coins fall short of the 5000 the Soldier costs, so the coins shop opens and
			// Gun_M16 stays −1.
			var output = Heroes(game, "click scrollRightButton", "click centerButton", "click buyButton");
			Assert.Contains("screen: CoinsUI", output);
			Assert.Contains("text coins: 500", output);
			Assert.Equal(-1, Prefs(game, "Gun_M16"));
		}
		using (var game = Game("Stick"))
		{
			// With the Stick chosen, the same scroll reaches Rambo, whose price is in gems, so the
			// gems shop opens.
			var output = Heroes(game, "click scrollRightButton", "click centerButton", "click buyButton");
			Assert.Contains("screen: GemsUI", output);
			Assert.Equal(-1, Prefs(game, "Gun_Rambo"));
		}
	}

	[Fact]
	public void AnOfferedHeroIsLentUntilTheOfferEnds()
	{
		GameProcess.FreshEngine("run-tests-offer");
		new GameObject("Actor").AddComponent<Actor>();
		var guns = SingletonMonoBehaviour<GunViewController>.Instance;
		// Passing true lends the gun in offer mode without buying it; passing false returns to
		// BuddyGun and clears the offer mode.
		guns.ApplayOfferedWeapon(true, GunID.Railgun);
		Assert.Equal(GunID.Railgun, guns.CurrentGunID);
		Assert.True(guns.CurrentWeapon.IsOfferMode && !guns.CurrentWeapon.IsBought);
		guns.ApplayOfferedWeapon(false, GunID.Railgun);
		Assert.Equal(GunID.BuddyGun, guns.CurrentGunID);
		Assert.False(guns.GetGunByID(GunID.Railgun).IsOfferMode);
	}
}
