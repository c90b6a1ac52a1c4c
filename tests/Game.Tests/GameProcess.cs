using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the README's start command does, with its saved data in one folder, types commands and returns what it printed.
/// </summary>
public sealed class GameProcess : IDisposable
{
	public readonly string DataDirectory = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The sign-in service's friends of the player ("id:name,..."), for the runs that follow.
	/// </summary>
	public string Friends;

	/// <summary>
	/// The players the game server already knows (GAME_SERVER_SEED's JSON), for the runs that follow.
	/// </summary>
	public string Server;

	/// <summary>
	/// Whether the game server's day award is still due to the player today; otherwise it counts as claimed, so that the
	/// map opens without its popup.
	/// </summary>
	public bool DayAwardDue;

	/// <summary>
	/// Whether the ad network has no video to give (GAME_VIDEO_ADS=none).
	/// </summary>
	public bool NoVideoAds;

	/// <summary>
	/// A game whose first launch and tutorial are done (it opens on the map under the server's notice), with the given
	/// prefs on top: "ints" and "strings" members each after a comma, "floats" members.
	/// </summary>
	public static GameProcess Completed(string ints = "", string strings = "", string floats = "")
	{
		var game = new GameProcess();
		Directory.CreateDirectory(game.DataDirectory);
		File.WriteAllText(game.PrefsFile, "{\"ints\":{\"IntroScenePlayed\":1,\"TutorialCompleted\":1" + ints + "},\"floats\":{" + floats + "},\"strings\":{\"FirstLaunch\":\"FullyComplete\"" + strings + "}}");
		return game;
	}

	public string PrefsFile
	{
		get { return Path.Combine(DataDirectory, "PlayerPrefs.json"); }
	}

	public JObject Prefs()
	{
		return JObject.Parse(File.ReadAllText(PrefsFile));
	}

	public string Run(params string[] commands)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.Environment["GAME_DATA_DIR"] = DataDirectory;
		if (Friends != null)
		{
			start.Environment["GAME_LOCAL_USER_FRIENDS"] = Friends;
		}
		if (NoVideoAds)
		{
			start.Environment["GAME_VIDEO_ADS"] = "none";
		}
		var players = JObject.Parse(Server ?? "{}");
		if (!DayAwardDue)
		{
			players[SkyNet.UserId] = players[SkyNet.UserId] ?? new JObject();
			players[SkyNet.UserId]["dayAward"] = DateTime.Now.ToString("yyyyMMdd");
		}
		var seed = Path.Combine(DataDirectory, "server.json");
		Directory.CreateDirectory(DataDirectory);
		File.WriteAllText(seed, players.ToString());
		start.Environment["GAME_SERVER_SEED"] = seed;
		using (var process = Process.Start(start))
		{
			var error = process.StandardError.ReadToEndAsync();
			foreach (var command in commands)
			{
				process.StandardInput.WriteLine(command);
			}
			process.StandardInput.WriteLine("quit");
			var output = process.StandardOutput.ReadToEndAsync();
			Assert.True(process.WaitForExit(240000), "the game did not quit");
			return output.Result + error.Result;
		}
	}

	public void Dispose()
	{
		if (Directory.Exists(DataDirectory))
		{
			Directory.Delete(DataDirectory, true);
		}
	}

	/// <summary>
	/// What the game printed for the first (or the last) command that starts with the given text, up to the next command.
	/// </summary>
	public static string Step(string output, string command, bool last = false)
	{
		int start = last ? output.LastIndexOf("> " + command, StringComparison.Ordinal) : output.IndexOf("> " + command, StringComparison.Ordinal);
		Assert.True(start >= 0, output);
		int end = output.IndexOf("\n> ", start + 2, StringComparison.Ordinal);
		return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
	}

	/// <summary>
	/// The number a shown text holds ("text NAME: 12", a timer's ":05" too), or -1 where no such text shows.
	/// </summary>
	public static int Number(string output, string text)
	{
		var match = System.Text.RegularExpressions.Regex.Match(output, "text " + text + ": :?(\\d+)");
		return match.Success ? int.Parse(match.Groups[1].Value) : -1;
	}

	/// <summary>
	/// For in-process rule tests: an empty engine whose prefs start afresh in their own folder.
	/// </summary>
	public static void FreshEngine(string folder)
	{
		Engine.Reset();
		var directory = Path.Combine(Path.GetTempPath(), folder);
		if (Directory.Exists(directory))
		{
			Directory.Delete(directory, true);
		}
		Engine.PersistentDataPath = directory;
	}

	/// <summary>
	/// What the game printed from the first command that starts with the given text to the end.
	/// </summary>
	public static string After(string output, string command)
	{
		int start = output.IndexOf("> " + command, StringComparison.Ordinal);
		Assert.True(start >= 0, output);
		return output.Substring(start);
	}
}
