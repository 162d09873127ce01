using UnityEngine;
using UnityEngine.UI;

public class MovieMakerHUDContext : MonoBehaviour {
	public CanvasGroup group;
	public Renderer tutRenderer;
	Material tutMat;

	float t;
	float t2;
	public TorvaBexEasing.EaseType easeType;
	
	public float speed = 1f;

	void Start () {
		tutMat = tutRenderer.material;
	}
	
	void Update () {
		if (BetterDragRigidbodies.IsDragging()) {
			t += speed * Time.deltaTime;
		} else {
			t -= speed * Time.deltaTime;
		}
		
		// Clamping keeps reversal immediate instead of unwinding accumulated time.
		t = Mathf.Clamp01(t);

		group.alpha = TorvaBexEasing.Evaluate(easeType, t);
		

		if (Input.GetMouseButton(1)) {
			// Half rate: at speed 1 the tutorial takes two seconds to fade fully.
			t2 += speed * 0.5f * Time.deltaTime;
		} else {
			t2 -= speed * 0.5f * Time.deltaTime;
		}
		t2 = Mathf.Clamp01(t2);
		
		Color c = tutMat.GetColor("_TintColor");
		// Halved, so the tutorial tint never exceeds alpha 0.5.
		c.a = TorvaBexEasing.Evaluate(easeType, t2) * 0.5f;
		tutMat.SetColor("_TintColor", c);
	}
}
