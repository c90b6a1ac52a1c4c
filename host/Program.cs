// The start: plays the game from its first scene and takes typed commands on standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		var dataDirectory = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(dataDirectory))
		{
			dataDirectory = Path.Combine(Environment.CurrentDirectory, "savedata");
		}
		var host = new GameHost(Console.Out);
		host.Start(dataDirectory);
		Console.Write(host.Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!host.Execute(line))
			{
				break;
			}
		}
		GameServerStandIn.GameServer.Stop();
		return 0;
	}
}
