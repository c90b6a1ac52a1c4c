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
}
