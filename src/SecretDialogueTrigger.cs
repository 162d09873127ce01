/*
 * Holds a speaker name and a line of text, and on a ping shows them in the scene's SecretDialogue,
 * anchored at this object's position.
 */
using UnityEngine;

public class SecretDialogueTrigger : MonoBehaviour {

	public string name = string.Empty;
	public string dialogueText = string.Empty;
	private SecretDialogue dialogue;

	public bool repeat = true;

	// Use this for initialization
	void Start () {
		dialogue = FindObjectOfType<SecretDialogue>();
	}
	
	public void OnPing() {
		dialogue.Show(name, dialogueText, transform.position);
	}
}
