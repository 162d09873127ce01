/*
 * Holds fog and ambient light values and writes them into Unity's global RenderSettings, or reads
 * the current global values back into these fields. RenderSettings is shared by the whole scene,
 * so whichever instance calls Apply last decides what is shown.
 */
using UnityEngine;

public class ApplyRenderSettings : MonoBehaviour
{
    public bool fog = true;
    public Color fogColor = Color.white;
    public Color ambientLight = Color.grey;
    public FogMode fogMode;
    public float fogDensity;
    public float linearFogStart;
    public float linearFogEnd;
    public bool applyOnAwake = true;

    void Start()
    {
        // The flag is checked in Start, so these values overwrite anything set during other
        // objects' Awake.
        if (applyOnAwake) {
            Apply();
        }
    }

    public void Apply()
    {
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.fogStartDistance = linearFogStart;
        RenderSettings.fogEndDistance = linearFogEnd;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogMode = fogMode;
    }

    /// <summary>
    /// The reverse of Apply: it captures the scene's current values so that a later Apply restores
    /// them.
    /// </summary>
    public void CopySettings()
    {
        fog = RenderSettings.fog;
        fogColor = RenderSettings.fogColor;
        ambientLight = RenderSettings.ambientLight;
        linearFogStart = RenderSettings.fogStartDistance;
        linearFogEnd = RenderSettings.fogEndDistance;
        fogDensity = RenderSettings.fogDensity;
        fogMode = RenderSettings.fogMode;
    }
}
