using System;
using UnityEngine;

/// <summary>
/// One movie maker level, an asset listed in the ScenarioCollection. OnComplete is set at run time
/// and is not saved with the asset.
/// </summary>
public class MovieMakerScenario : ScriptableObject
{
	public string Name;
	public bool IsDLC;
	public string DLCIdentifier;

	/// <summary>
	/// Loads SceneToLoad first and lets it add the character scene, instead of the character scene
	/// adding SceneToLoad.
	/// </summary>
	public bool ReverseSceneLoadOrder;
	public string SceneToLoad;

	[NonSerialized]
	public Action<MovieMakerMenu.MovieMakerLevelResult> OnComplete;
}
