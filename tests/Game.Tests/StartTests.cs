using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartPlaysTheIntroThenLoadsTheMainScene()
	{
		using (var game = new GameProcess())
		{
			var output = game.Run();
			var intro = output.IndexOf("[scene] loaded 2 Intro");
			Assert.True(intro > output.IndexOf("[scene] loaded 1 Splash"), output);
			Assert.True(output.IndexOf("[scene] loaded 3 Buffer") > intro, output);
			Assert.True(output.IndexOf("[scene] loaded 4 Main") > intro, output);
		}
	}

	[Fact]
	public void SecondStartSkipsTheIntro()
	{
		using (var game = new GameProcess())
		{
			game.Run();
			var output = game.Run();
			Assert.DoesNotContain("[scene] loaded 2 Intro", output);
			Assert.Contains("[scene] loaded 4 Main", output);
		}
	}

	/// <summary>
	/// A game whose saved profile has its first launch completed (and the intro played).
	/// </summary>
	internal static GameProcess CompletedGame()
	{
		var game = new GameProcess();
		Directory.CreateDirectory(game.DataDirectory);
		File.WriteAllText(Path.Combine(game.DataDirectory, "PlayerPrefs.json"), "{\"ints\":{\"IntroScenePlayed\":1},\"strings\":{\"FirstLaunch\":\"FullyComplete\"}}");
		return game;
	}

	[Fact]
	public void ANewProfileOpensTheFirstLaunchScreen()
	{
		using (var game = new GameProcess())
		{
			Assert.Contains("== screen: FirstLaunchUI", game.Run());
		}
	}

	[Fact]
	public void ACompletedFirstLaunchOpensTheMap()
	{
		using (var game = CompletedGame())
		{
			var output = game.Run("click closeButton");
			Assert.DoesNotContain("FirstLaunchUI", output);
			Assert.Contains("== screen: MapUI", output);
			Assert.Contains("text title: Map", output);
		}
	}

	[Fact]
	public void ABalanceChangedThroughProfileIsThereAfterARestart()
	{
		using (var game = CompletedGame())
		{
			Assert.Contains("text coins: 0", game.Run("click closeButton", "click store", "click boostersButton", "click item1/buyButton"));
			var output = game.Run("show");
			Assert.Contains("text coins: 0", output);
			Assert.DoesNotContain("text coins: 500", output);
		}
	}
}
