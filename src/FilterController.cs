/*
 * Cycles through the listed image effects on each F press, enabling one at a time, with an all-off
 * state between the last and the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterController : MonoBehaviour
{
    public MonoBehaviour[] ImageEffects;
    private int _imageEffectIndex;

    void Awake()
    {
        // Starting at Length means none is active, so the first press steps past Length and wraps
        // to index 0.
        _imageEffectIndex = ImageEffects.Length;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            NextImageEffect();
        }
    }

    public void NextImageEffect()
    {
        if (_imageEffectIndex < ImageEffects.Length)
        {
            ImageEffects[_imageEffectIndex].enabled = false;
        }
        _imageEffectIndex ++;
        if (_imageEffectIndex != ImageEffects.Length)
        {
            if (_imageEffectIndex > ImageEffects.Length)
            {
                _imageEffectIndex = 0;
            }
            ImageEffects[_imageEffectIndex].enabled = true;
        }
    }

}
