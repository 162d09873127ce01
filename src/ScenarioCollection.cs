/*
 * Lazily loads one ScenarioCollection from Resources and answers ordering questions about its
 * Scenarios list and name lookups in DLCScenarios.
 */
using UnityEngine;

public class ScenarioCollection : MonoBehaviour
{
	const string ScenarioCollectionPath = "ScenarioCollection";

	static ScenarioCollection _instance;

	public MovieMakerScenario[] Scenarios;
	public MovieMakerScenario[] DLCScenarios;

	public static ScenarioCollection Instance
	{
		get
		{
			// A failed load leaves _instance null, so every later access tries the load again and
			// logs again.
			if (_instance == null)
			{
				_instance = Resources.Load(ScenarioCollectionPath, typeof(ScenarioCollection)) as ScenarioCollection;

				if(_instance == null)
				{
					Debug.LogError("could not load ScenarioCollection");
				}
			}

			return _instance;
		}
	}

	public int GetScenarioIndex(MovieMakerScenario scenario)
	{
		for (int i = 0; i < Scenarios.Length; i++)
		{
			if (Scenarios[i] == scenario)
				return i;
		}

		return -1;
	}

	public MovieMakerScenario GetNextScenario(MovieMakerScenario scenario)
	{
		int index = GetScenarioIndex(scenario);
		if (index == -1)
		{
			Debug.LogError("could not find scenario");
			return null;
		}

		// The last entry has no successor: with 3 scenarios, index 2 returns null and index 0
		// returns Scenarios[1].
		if (index >= Scenarios.Length - 1)
		{
			return null;
		}

		return Scenarios[index + 1];
	}
	
	public MovieMakerScenario GetDLCScenario(string dlcName)
	{
		foreach(MovieMakerScenario scenario in DLCScenarios)
		{
			// The first DLC scenario whose DLCIdentifier equals the name wins; the result is null
			// if none match.
			if(scenario.DLCIdentifier == dlcName)
			{
				return scenario;
			}
		}
		
		return null;
	}
}
