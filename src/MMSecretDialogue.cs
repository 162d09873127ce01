/*
 * Shows a dialogue panel with a name and text, animates its height open or shut, and hides it once
 * the camera strays too far from the position passed to Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMSecretDialogue : MonoBehaviour {
	public GameObject panel;
	private float panelTargetScale;
	public Text textBox;
	public Text nametag;
	public AudioSource sound;
	private Transform mainCamera;
	public bool show = true;
	public float distBeforeHide = 4f;
	private Vector3 lastPosition;

	private float panelScaleSpeed = 20f;
	// Use this for initialization
	void Start () {
		mainCamera = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(!panel.gameObject.activeInHierarchy) return;

		if(show) panelTargetScale = 1f;
		else panelTargetScale = 0f;

		var panelScale = panel.transform.localScale;
		if(Mathf.Abs(panelScale.y - panelTargetScale) > 0.01f)
		{
			// SmoothStep with a rate-scaled t moves the scale partway each frame until it is
			// within 0.01 of the target.
			panelScale.y = Mathf.SmoothStep(panelScale.y,panelTargetScale,panelScaleSpeed*Time.deltaTime);
			panel.transform.localScale = panelScale;
		}
		else
		{
			panelScale.y = panelTargetScale;
			panel.transform.localScale = panelScale;
			
			// The panel deactivates only after fully collapsing, so closing still animates.
			if(!show) panel.gameObject.SetActive(false);
		}

		if(show && Vector3.Distance(mainCamera.position,lastPosition) > distBeforeHide) Hide();

		
	}

	public void Hide()
	{
		// Sound plays only on a change from shown to hidden, so repeated Hide calls stay silent.
		if(show)sound.Play();
		show = false;
	}

	public void Show(string nameTag, string dialogue, Vector3 lastPos)
	{
		panel.gameObject.SetActive(true);
		nametag.text = nameTag;
		textBox.text = dialogue;
		if(!show) sound.Play();
		lastPosition = lastPos;
		show = true;
	}
}
