/*
 * Checks from GameProcess logs the scene order at start: a first start loads splash, then intro,
 * then buffer and main on the first-launch screen. A later start skips the intro, and a completed
 * first launch opens the map.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartPlaysTheIntroThenLoadsTheMainSceneOnTheFirstLaunchScreen()
	{
		using (var game = new GameProcess())
		{
			var output = game.Run();
			var intro = output.IndexOf("[scene] loaded 2 Intro");
			Assert.True(intro > output.IndexOf("[scene] loaded 1 Splash"), output);
			Assert.True(output.IndexOf("[scene] loaded 3 Buffer") > intro, output);
			Assert.True(output.IndexOf("[scene] loaded 4 Main") > intro, output);
			Assert.Contains("== screen: FirstLaunchUI", output);
		}
	}

	[Fact]
	public void SecondStartSkipsTheIntro()
	{
		using (var game = new GameProcess())
		{
			// The first run is what makes the second a later start, so only the second run's log
			// is checked.
			game.Run();
			var output = game.Run();
			Assert.DoesNotContain("[scene] loaded 2 Intro", output);
			Assert.Contains("[scene] loaded 4 Main", output);
		}
	}

	[Fact]
	public void ACompletedFirstLaunchOpensTheMap()
	{
		using (var game = GameProcess.Completed())
		{
			var output = game.Run("click closeButton");
			Assert.DoesNotContain("FirstLaunchUI", output);
			Assert.Contains("== screen: MapUI", output);
			Assert.Contains("text title: Map", output);
		}
	}
}
