/*
 * Blends the sky gradient, the sky light's intensity and the marble colour between day and night
 * settings over transitionTime seconds. The isDay flag, which other scripts set, decides the
 * direction.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {

    public Light skyLight;

    public Renderer skyRenderer;
    private Material skyMat;

    public Color dayTopColor;
    public Color dayBottomColor;
    public Color nightTopColor;
    public Color nightBottomColor;

    private float transitionTimer;
    public float transitionTime = 3;

    public Material marbleMat;
    public Color marbleDayColor;
    public Color marbleNightColor;

    public bool isDay;

    public AnimationCurve curve;

    void Start()
    {
        // Reading renderer.material gives this renderer its own material instance, while marbleMat
        // is changed directly.
        skyMat = skyRenderer.material;
    }

    void Update()
    {
        if (isDay== true)
        {
            transitionTimer -= 1f * Time.deltaTime;
        }
        else
        {
            transitionTimer += 1f * Time.deltaTime;
        }
        transitionTimer = Mathf.Clamp(transitionTimer, 0, transitionTime);
        
        // For example, with transitionTime 3 a timer of 1.5 feeds 0.5 into the curve; 0 is full
        // day and 1 is full night.
        float t = curve.Evaluate(transitionTimer / transitionTime);
        skyMat.SetColor("_Color", Color.Lerp(dayTopColor, nightTopColor, t));
        skyMat.SetColor("_Color1", Color.Lerp(dayBottomColor, nightBottomColor, t));

        skyLight.intensity = Mathf.Lerp(0.5f, 0, t);

        marbleMat.color = Color.Lerp(marbleDayColor, marbleNightColor, t);
    }
}
