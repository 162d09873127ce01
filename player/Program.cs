// Player.exe: starts a scene, then runs the frame loop from commands read on standard input.
using System;

namespace PlayerHost
{
	static class Program
	{
		static int Main(string[] args)
		{
			string scene = "Loader", data = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
				else
					scene = args[i];
			}
			Commands.Start(scene, data);
			string line;
			while (!Commands.Quit && (line = Console.ReadLine()) != null)
				Commands.Execute(line);
			return 0;
		}
	}
}
