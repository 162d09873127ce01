/*
 * Keeps the game in a 480 by 640 window, setting it back every frame if it is resized or made
 * fullscreen.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour {

    private const int WantedWidth = 480;
    private const int WantedHeight = 640;

    void Update()
    {
        Screen.fullScreen = false;
        if (Screen.width != WantedWidth || Screen.height != WantedHeight)
        {
            Screen.SetResolution(WantedWidth, WantedHeight, false);
        }
    }
}
