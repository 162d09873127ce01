/*
 * Plays the recorded movie on one material of this renderer, or shows the error object and plays a
 * web video when no recording path is set. The texture and its audio track arrive in a callback
 * from TwitterController.LoadMovie.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour 
{
	public int MaterialIndex = 0;
	public GameObject ErrorMessageObject;
	
	public void Awake()
    {
    	string moviePath = MovieMakerGameController.OgvMovieFilePath;
    	
        if (!string.IsNullOrEmpty(moviePath))
        {
        	ErrorMessageObject.SetActive(false);
        	PlayMovie("file://" + moviePath);
        }
        else
        {
        	ErrorMessageObject.SetActive(true);
        	PlayMovie("https://upload.wikimedia.org/wikipedia/commons/6/62/Cheetahs_on_the_Edge_%28Director%27s_Cut%29.ogv");
        }
    }
    
    public void PlayMovie(string filePath)
    {
    	TwitterController.LoadMovie(filePath, movieTexture =>
    	{
    		// The callback can arrive after this object is destroyed; Unity's overloaded == makes
    		// this null check catch that case.
    		if (this == null)
    		{    			
    			Debug.LogError("got callback from LoadMovie, but this gameobject is already destroyed");
    		}
    		else
    		{
    			// MaterialIndex must be a valid index into this renderer's materials.
    			renderer.materials[MaterialIndex].mainTexture = movieTexture;
    			
    			// Makes sure an AudioSource exists before the audio property is used on the next
    			// line.
    			TorvaBexEasing.AddMissingComponent<AudioSource>(gameObject);
    			audio.clip = movieTexture.audioClip;
    			
    			movieTexture.loop = true;
    			movieTexture.Play();
    			audio.Play();
    		}
    	});
    }
}
