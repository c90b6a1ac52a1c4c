using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the README's start command does, with its saved data in one folder, types commands and returns what it printed.
/// </summary>
public sealed class GameProcess : IDisposable
{
	public readonly string DataDirectory = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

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
}
