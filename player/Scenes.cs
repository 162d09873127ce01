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
			{ "MovieMakerMenu", MovieMakerMenuScene.Build },
			{ "HowToPlayMM", HowToPlayMMScene.Build },
			{ "MovieMakerWrapParty", MovieMakerWrapPartyScene.Build },
			{ "SeganetServer", SeganetServerScene.Build },
			{ "Customizer", CustomizerScene.Build },
			{ "secretgamelogin", SecretGameLoginScene.Build },
			{ "secretgame", SecretGameScene.Build },
			{ "MovieMakerCharacter", MovieMakerCharacterScene.Build },
			{ "MMScenarioFeeding", MMScenarioFeedingScene.Build },
			{ "MMScenarioBirthing", MMScenarioBirthingScene.Build },
			{ "MMScenarioAttraction", MMScenarioAttractionScene.Build },
			{ "MMScenarioSecret", MMScenarioSecretScene.Build },
			{ "MovieMakerScreening", MovieMakerScreeningScene.Build },
			{ "Roommates", RoommatesScene.Build },
			{ "Fuckball", FuckballScene.Build },
			{ "ArcaneText", ArcaneTextScene.Build },
		};

		public static void Register()
		{
			UnityEngine.Engine.Scenes = new Dictionary<string, Action>(All);
		}
	}
}
