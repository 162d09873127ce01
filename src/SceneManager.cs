using UnityEngine;

public class SceneManager : MonoBehaviour {

	void Start () {

	}
	
	/// <summary>
	/// Releasing the Cancel button reloads whichever scene is currently loaded.
	/// </summary>
	void Update () {
		if(Input.GetButtonUp("Cancel")) {
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
