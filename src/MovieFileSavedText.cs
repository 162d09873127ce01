/*
 * On Awake, shows the full path of the saved movie file if one exists, fades the text in after
 * 0.25 s, and after HideDelay fades it out and deactivates this object. OpenFile opens the folder
 * that holds that file. With no path, the text is hidden.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MovieFileSavedText : MonoBehaviour 
{
	public Text FileSavedText;
	private string _path;
	public float HideDelay = 1f;
	
	private string FileSavedPath
	{
        get { return MovieMakerGameController.OgvMovieFilePath; }
    }
    
    public void Awake()
    {
    	string path = this.FileSavedPath;
    	if (!string.IsNullOrEmpty(path))
    	{
    		// FileInfo turns a relative path into a full one, so the shown text and OpenFile both
    		// use the full path.
    		_path = (new FileInfo (path)).FullName;
    		FileSavedText.gameObject.SetActive(true);
    		FileSavedText.text = "vid saved: " + _path;
    		// Both timers start at the same moment, so with the default HideDelay of 1 s the
    		// fade-out begins while the 1 s fade-in is still running.
    		this.WaitAndCallback(0.25f, ()=>{
    		    TorvaBexEasing.RunEase(this, 0, 1, 1, TorvaBexEasing.EaseType.EaseInCubic, (float val) => {
    		        Color textColor = FileSavedText.color;
    		        textColor.a = val;
    		        FileSavedText.color = textColor;
    		    }, null);
    		});
    		this.WaitAndCallback(HideDelay, ()=>{
    		    TorvaBexEasing.RunEase(this, 1, 0, 1, TorvaBexEasing.EaseType.EaseOutCubic, (float val) => {
    		        Color textColor = FileSavedText.color;
    		        textColor.a = val;
    		        FileSavedText.color = textColor;
    		    }, () => {
    		        // This deactivates this whole object, not only the text.
    		        gameObject.SetActive(false);
    		    });
    		});
    	}
    	else
    	{
    		FileSavedText.gameObject.SetActive(false);
    	}
    }
    
    public void OpenFile()
    {
    	string path = _path;
    	if (!string.IsNullOrEmpty(path))
    	{
    		string dirName = Path.GetDirectoryName(path);
    		Debug.Log(dirName);
    		// This opens the folder that contains the movie, not the movie file itself.
    		Application.OpenURL("file://" + dirName);
    	}
    }
}
