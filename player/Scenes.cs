// The scene list: each scene name the scripts load (and the start scene) maps to its set-up in Scenes/<Scene>.cs; the order is the build index.
using System;
using System.Collections.Generic;

namespace PlayerHost
{
	public static class Scenes
	{
		public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
		{
			{ "Loader", LoaderScene.Build },
			{ "Fuckball", FuckballScene.Build },
			{ "ArcaneText", ArcaneTextScene.Build },
		};

		public static void Register()
		{
			UnityEngine.Engine.Scenes = new Dictionary<string, Action>(All);
		}
	}
}
