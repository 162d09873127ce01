using UnityEngine;

public class WrapPartyManager : MonoBehaviour
{
    bool _transitioning = false;

    public CanvasGroup UIgroup;

    public float UIdelay = 2f;

    public float UIfadeSpeed = 3f;

    private float _alpha;

    public void Awake()
    {
        // Releases the cursor so the menu buttons can be clicked.
        Screen.lockCursor = false;
        UIgroup.alpha = 0.0f;
        UIgroup.gameObject.SetActive(false);
        // Called by method name, so renaming FadeInMenu stops the fade without any compile error.
        Invoke("FadeInMenu", UIdelay);
    }

    // fade in the menu
    public void FadeInMenu()
    {
        UIgroup.gameObject.SetActive(true);
        UIgroup.alpha = 0.0f;
        _alpha = 0.0f;
    }
    
    void Update()
    {
        // The fade runs only after FadeInMenu activates the group. At speed 3 it takes about 0.33
        // s.
        if(UIgroup.gameObject.activeSelf && _alpha < 1.0f)
        {
            _alpha += UIfadeSpeed * Time.deltaTime;
            UIgroup.alpha = _alpha;
        }
    }
    
    // This is when you press the guestbook button
    public void GoToGuestbook()
    {
        Application.OpenURL(WrapPartyUrl);
    }
    // Button to go to the main menu 
    public void BackToMainMenu()
    {
        // Ignores repeated clicks once a fade-out has started. The flag is never cleared here,
        // since the level load ends this scene.
        if (_transitioning)
            return;

        TransitionOut(() => Application.LoadLevel("MovieMakerMenu"));
    }

    // this controls what url gets open when the guestbook button is clicked
    public string WrapPartyUrl
    {
        get
        {
            // The UpdateController value wins. The fixed URL is used only when it is null or
            // empty.
            string url = UpdateController.Instance.DefaultWrapPartyUrl;
            if (!string.IsNullOrEmpty(url))
                return url;

            // default to this
            url = "http://www.freegb.net/gbook/chaogarden/";
            return url;
        }
    }
    public void TransitionOut(System.Action onComplete) {
        
        _transitioning = true;
        const float transitionSec = 1.5f;
        // onComplete runs after the 1.5 s fade to white.
        CameraFade.StartAlphaFade(Color.white, false, transitionSec, 0, onComplete);
    }

}
