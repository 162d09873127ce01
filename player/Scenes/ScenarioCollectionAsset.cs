// Asset data: the `ScenarioCollection` Resources prefab with the movie maker's levels and its DLC scenario.
using UnityEngine;

namespace PlayerHost
{
	static class ScenarioCollectionAsset
	{
		/// <summary>
		/// Registers the prefab once per run, so the scenarios keep their identity across scene loads.
		/// </summary>
		public static void Register()
		{
			if (Resources.Load<ScenarioCollection>("ScenarioCollection") != null)
				return;
			Make.Prefab("ScenarioCollection", () =>
			{
				var c = Make.Add<ScenarioCollection>("ScenarioCollection");
				c.Scenarios = new[]
				{
					Scenario("Feeding Frenzy", "MMScenarioFeeding"),
					Scenario("Special Delivery", "MMScenarioBirthing"),
					Scenario("Love Is In The Air", "MMScenarioAttraction"),
				};
				var secret = Scenario("Roommate Secret", "MMScenarioSecret");
				secret.IsDLC = true;
				secret.DLCIdentifier = "roommate";
				secret.ReverseSceneLoadOrder = true;
				c.DLCScenarios = new[] { secret };
				return c;
			});
		}

		static MovieMakerScenario Scenario(string title, string scene)
		{
			var s = ScriptableObject.CreateInstance<MovieMakerScenario>();
			s.name = scene;
			s.Name = title;
			s.SceneToLoad = scene;
			return s;
		}
	}
}
