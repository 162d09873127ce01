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
