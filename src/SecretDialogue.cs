/*
 * Opens and closes a dialogue panel by easing its vertical scale toward 1 or 0, and deactivates
 * the panel once it is fully closed. Show fills in the text, reactivates the panel and records the
 * position it was triggered from. Update hides the panel again once the "Heron" object moves more
 * than distBeforeHide from that position.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecretDialogue : MonoBehaviour {

	public GameObject panel;
	private float panelTargetScale;
	public Text textBox;
	private float panelScaleSpeed = 20f;
	public Text nametag;

	public bool show = true;

	public AudioSource sound;

	public float distBeforeHide = 4f;

	private Transform sonic;
	private Vector3 lastPosition;

	// Use this for initialization
	void Start () {
		sonic = GameObject.Find("Heron").transform;
	}
	
	// Update is called once per frame
	void Update () {

		// Nothing runs while the panel is inactive, so only Show, which reactivates it, can start
		// a new animation.
		if (!panel.gameObject.activeInHierarchy) {
			return;
		}

		if (show) {
			panelTargetScale = 1f;
		} else {
			panelTargetScale = 0f;
		}
		
		Vector3 scale = panel.transform.localScale;

		// Each frame moves part of the way, with t = 20 * deltaTime (about 0.32 at 60 fps). Within
		// 0.01 of the target the scale snaps exactly, and a closed panel is switched off.
		if (Mathf.Abs(scale.y - panelTargetScale) > 0.01f) {
			scale.y = Mathf.SmoothStep(scale.y, panelTargetScale, panelScaleSpeed * Time.deltaTime);
			panel.transform.localScale = scale;
		} else {
			scale.y = panelTargetScale;
			panel.transform.localScale = scale;

			if (!show) {
				panel.gameObject.SetActive(false);
			}
		}

		if (show && sonic != null) {
			if (Vector3.Distance(sonic.position, lastPosition) > distBeforeHide) {
				Hide();
			}
		}

	}

	public void Hide() {
		// The sound plays only on a change from shown to hidden, so repeated Hide calls stay
		// silent.
		if (show) {
			sound.Play();
		}

		show = false;
	}
	
	public void Show(string nameTag, string dialogue, Vector3 lastPos) {
		panel.gameObject.SetActive(true);

		nametag.text = nameTag;
		textBox.text = dialogue;

		if (!show) {
			sound.Play();
		}

		lastPosition = lastPos;

		show = true;
	}

}
