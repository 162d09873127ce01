/*
 * When the pending scenario asks for reverse load order, adds the MovieMakerCharacter scene
 * additively. The load is skipped when a MovieMakerGameController is already in the scene.
 */
using UnityEngine;

public class MovieMakerCharacterSceneLoader : MonoBehaviour 
{
    public bool LoadOnAwake = true;
    
    private void Awake()
    {
    	if (MovieMakerMenu.NextScenario != null)
    	{
    		if (MovieMakerMenu.NextScenario.ReverseSceneLoadOrder)
    		{
    			if (FindObjectOfType<MovieMakerGameController>() == null)
    			{
    				Application.LoadLevelAdditive("MovieMakerCharacter");
    			}
    		}
    	}
    }
}
