/*
 * Pushes this object's name and text to the scene's dialogue panel, anchored at its position,
 * until disabled.
 */
using UnityEngine;

public class MMSecretDialogueTrigger : MonoBehaviour {
	private MMSecretDialogue dialogue;
	public string name = string.Empty;
	public string dialogueText = string.Empty;

	bool _enabledTrigger = true;
	public bool repeat = true;
	
	// Use this for initialization
	void Start () 
	{
		dialogue = FindObjectOfType<MMSecretDialogue>();
	}
	
	public void OnTrigger () 
	{
		if(_enabledTrigger)
			dialogue.Show(name,dialogueText, transform.position);
	}
	public void DisableMe()
	{
		dialogue.Hide();
		enabled = false;
		// Clearing this blocks OnTrigger from showing dialogue again.
		_enabledTrigger = false;
	}
}
