/*
 * Shows letterbox bars while the right mouse button is held: Update sets a target of 0 or 1,
 * UpdateAmount moves the current amount toward it at a capped rate, and ApplyAmount sets both
 * bars' height and alpha from that amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamBorderController : MonoBehaviour
{
    public Image TopImage;
    public Image BottomImage;

    public float TargetAmount;
    private float _currentAmount;

    public float AmountSpeed = 30f;
    public float HeightAmount = 80f;

    private void ApplyAmount(float amount)
    {
        // An amount of 0.5 with HeightAmount 80 gives 40-unit bars at half opacity.
        float height = amount*this.HeightAmount;
        float alpha = amount;

        this.ApplyHeight(TopImage.rectTransform, height);
        this.ApplyAlpha(TopImage, alpha);
        this.ApplyHeight(BottomImage.rectTransform, height);
        this.ApplyAlpha(BottomImage, alpha);
    }

    private void ApplyHeight(RectTransform rectTransform, float height)
    {
        Vector2 sizeDelta = rectTransform.sizeDelta;
        sizeDelta.y = height;
        rectTransform.sizeDelta = sizeDelta;
    }

    private void ApplyAlpha(Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    void Awake()
    {
        this.ApplyAmount(_currentAmount);
    }
    void Update()
    {
        this.TargetAmount = Input.GetMouseButton(1) ? 1f : 0f;
        this.UpdateAmount();
    }

    void UpdateAmount()
    {
        // Skips the UI writes once the amount has settled on its target.
        if (!Mathf.Approximately(this._currentAmount, this.TargetAmount))
        {
            // With AmountSpeed 30, the full change from 0 to 1 takes about a thirtieth of a
            // second.
            this._currentAmount = Mathf.MoveTowards(
                this._currentAmount,
                this.TargetAmount,
                Time.deltaTime*this.AmountSpeed
            );
            this.ApplyAmount(this._currentAmount);
        }
    }
}
