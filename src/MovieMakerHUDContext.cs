/*
 * Fades a canvas group in while BetterDragRigidbodies reports a drag and out otherwise, and fades
 * a tutorial material's tint alpha while the right mouse button is held; both fades are clamped to
 * 0–1 and eased.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieMakerHUDContext : MonoBehaviour {
	public CanvasGroup group;
	public Renderer tutRenderer;
	Material tutMat;

	float groupFade;
	float tutorialFade;
	public TorvaBexEasing.EaseType easeType;
	
	public float speed = 1f;

	void Start () {
		tutMat = tutRenderer.material;
	}
	
	void Update () {
		if (BetterDragRigidbodies.IsDragging()) {
			groupFade += speed * Time.deltaTime;
		} else {
			groupFade -= speed * Time.deltaTime;
		}
		
		groupFade = Mathf.Clamp01(groupFade);

		group.alpha = TorvaBexEasing.Evaluate(easeType, groupFade);
		

		if (Input.GetMouseButton(1)) {
			// Half speed, so at speed 1 a full tutorial fade takes 2 seconds.
			tutorialFade += speed * 0.5f * Time.deltaTime;
		} else {
			tutorialFade -= speed * 0.5f * Time.deltaTime;
		}
		tutorialFade = Mathf.Clamp01(tutorialFade);
		
		Color c = tutMat.GetColor("_TintColor");
		// Tint alpha peaks at 0.5.
		c.a = TorvaBexEasing.Evaluate(easeType, tutorialFade) * 0.5f;
		tutMat.SetColor("_TintColor", c);
	}
}
