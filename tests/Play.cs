using System;
using System.IO;
using PlayerHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the player in-process on a fresh data folder and returns what it printed.
static class Play
{
	public static string DataDir;

	public static string Start(string scene, params string[] commands)
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		return Capture(() => Commands.Start(scene, DataDir), commands);
	}

	static Services.ServicesHost services;
	public static string ConfigPath = Path.Combine(Path.GetTempPath(), "game-tests-config-" + Guid.NewGuid().ToString("N") + ".json");

	// Starts the local replacement of the outside servers once, and points the game's WWW at it.
	public static void StartServices()
	{
		if (services != null)
			return;
		File.WriteAllText(ConfigPath, "{}");
		// A free port, so test runs side by side on one machine do not meet.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		services = new Services.ServicesHost(port, ConfigPath, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "twitterkeys.txt"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ascension.txt"));
		services.Log = TextWriter.Null;
		services.Start();
		Environment.SetEnvironmentVariable("GAME_SERVICES", services.BaseUrl);
	}

	public static string Run(params string[] commands)
	{
		return Capture(null, commands);
	}

	static string Capture(Action first, string[] commands)
	{
		var writer = new StringWriter();
		var old = Console.Out;
		Console.SetOut(writer);
		try
		{
			first?.Invoke();
			foreach (var c in commands)
				Commands.Execute(c);
		}
		finally
		{
			Console.SetOut(old);
		}
		return writer.ToString();
	}
}
