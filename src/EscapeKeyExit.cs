/*
 * Holding a key fills a progress value and releasing it drains it. The value drives a slider and a
 * fading canvas, and an event fires once it is full.
 */
using UnityEngine;

public class EscapeKeyExit : MonoBehaviour
{
    public KeyCode EscapeButtonKey = KeyCode.Escape;

    private bool EscapeButtonIsPressed { get { return Input.GetKey(EscapeButtonKey); } }

    public float HoldTime = 1.0f;

    public float DecaySpeed = 4.0f;

    private float Progress;

    public TorvaBexEasing.EaseType SliderCurve;

    public UnityEngine.UI.Slider Slider;

    public CanvasGroup CanvasGroup;

    public UnityEngine.Events.UnityEvent FilledUpEvent;

    void Awake()
    {
        Progress = 0f;
        UpdateGUI();
    }

    void Update()
    {
        float startProgress = Progress;
        // Progress rises by 1 per second while the key is held, so a full hold takes one second.
        // It falls at DecaySpeed per second when the key is released, so 4 drains a full bar in
        // 0.25 seconds.
        Progress += Time.deltaTime * (EscapeButtonIsPressed ? 1f : -DecaySpeed);
        Progress = Mathf.Clamp01(Progress);

        if (startProgress != Progress)
        {
            UpdateGUI();
        }

        if (Progress >= 1f)
        {
            // The event fires on every frame that the key stays held at full progress.
            FilledUpEvent.Invoke();
        }
    }

    private void UpdateGUI()
    {
        // Alpha is twice the progress, capped at 0.8, which it reaches at progress 0.4.
        CanvasGroup.alpha = Mathf.Clamp(Progress * 2f, 0f, 0.8f);
        Slider.normalizedValue = TorvaBexEasing.Evaluate(SliderCurve, Progress);
    }
}
