/*
 * Runs the title menu as a small state machine: every write to MenuState calls ApplyState, which
 * fills the description panels from the games array, picks a slide position and music cutoff
 * target, and plays sounds. Update then eases the panel holder and the low-pass cutoff toward
 * those targets every frame, and while in the Oculus state it refreshes the connection UI.
 * Selecting a game sets gameIndex before the state, since ApplyState reads it at once. Launching
 * plays the game's clip, starts a fade and loads the scene after a delay. Save clearing,
 * screen-size scaling and a one-time unlock message are also handled here.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Per-game data shown in the description panels and used to pick the scene to load.
/// </summary>
[Serializable]
public class GameInfo {
	public string gameName;
	public string sceneName;
	public string description;
	public Sprite thumbnail;
	public AudioClip selectSound;
	public AudioClip playSound;
}


public class GameMenu : MonoBehaviour
{
    public UnityEngine.UI.Image titleImage;
    private State _menuState = State.None;
    /// <summary>
    /// The setter calls ApplyState even when the value is unchanged, so setting the same state
    /// again replays its sounds.
    /// </summary>
    public State MenuState
    {
        get { return _menuState; }
        set
        {
            _menuState = value;
            ApplyState();
        }
    }
    public enum State
    {
        None,
        Main,
        Description,
        Launching,
        Oculus
    }

    public GameObject mainMenu;
    public GameObject descriptionMenu;
    public GameObject oculusDescriptionMenu;
    public Text descriptionText;
    public Text titleText;
    public Text oculusDescriptionText;
    public Text oculusTitleText;
    public Text[] oculusNotConnectedText;
    public Text oculusConnectedText;
    public Image oculusPlayButton;

    public WaveTitle waveTitle;

    public Text screenSizeText;

    public GameInfo[] games;
    /// <summary>
    /// Indexes games in ApplyState and in the load callback; it must be within the array's bounds.
    /// </summary>
    public int gameIndex = 0;

    public AudioSource menuMusic;
    public AudioLowPassFilter musicFilter;
    /// <summary>
    /// The cutoff target swaps between 10000 (Main) and 450 (a description panel), muffling the
    /// music while a game is shown.
    /// </summary>
    private float musicFilterChangeSpeed = 4.3f;
    private float musicFilterTargetValue = 1.0f;
    private float minFilterValue = 450;
    private float maxFilterValue = 10000;

    private Animator[] _animators;

    public Transform animationHolder;

    private Vector3 targetAnimPos = Vector3.zero;
    /// <summary>
    /// Holder targets: Main 0, Description and Oculus -800, Launching -1600 on x.
    /// </summary>
    public float menuXOffset = 800;

    /// <summary>
    /// Used as a per-second lerp rate, so at 0 the panels never slide.
    /// </summary>
    public float animSpeed = 0.0f;

    public Image thumbnailImage;
    public Image oculusThumbnailImage;

    public AudioClip selectSound;
    public AudioClip deselectSound;

    private bool launching = false;

    public TorvaBexEaseComponent IntroEaseComponent;

	/// <summary>
	/// Runs before Start so the size label and music pitch are set on the first frame.
	/// </summary>
	private void Awake() {
        UpdateScreenSizeText();
	}

    // Use this for initialization
    void Start()
    {
        Screen.lockCursor = false;
        _animators = GetComponentsInChildren<Animator>();
        RenderSettings.fog = true;
        // Goes through the setter, so the Main branch runs and plays the deselect sound.
        MenuState = State.Main;
		
		waveTitle.AnimateWaveAmountFromTo(10.0f, 0.075f);

        menuMusic.Play();
		Seganet.Instance.TryToConnect();
        
        IntroEaseComponent.Play();

        CheckRoommateDLCUnlock();

        UpdateScreenSizeText();
    }

    public void SelectGame(int game)
    {
        this.gameIndex = game;
        MenuState = State.Description;
    }

    public void SelectOcculusGame(int game)
    {
        this.gameIndex = game;
        MenuState = State.Oculus;
    }

    public void Back()
    {
        // Ignored while launching so the pending scene load can't be undone by a menu change.
        if (MenuState != State.Launching)
        {
            MenuState = State.Main;
        }
    }

    public void LaunchGame()
    {
        // Guards against a second fade and a second delayed load.
        if (MenuState != State.Launching)
        {
            MenuState = State.Launching;
        }
    }

    public void GoToNorsaTiaSite()
    {
        Application.OpenURL("http://studio-one.example/");
    }

    public void GoToZalvaLorSite()
    {
        Application.OpenURL("http://studio-two.example/");
    }

    public void ApplyState()
    {
        Debug.Log("setting state: " + this.MenuState);

        if (MenuState == State.Main)
        {
            // The Main branch leaves both description panels active and only slides them out of
            // view.
            musicFilterTargetValue = maxFilterValue;
            targetAnimPos = new Vector3(0, 0, 0);
            AudioSource.PlayClipAtPoint(deselectSound, Vector3.zero);

        }
        else if (MenuState == State.Description)
        {
            // Only one of the two description panels is active at a time, chosen by state.
            descriptionMenu.SetActive(true);
            oculusDescriptionMenu.SetActive(false);

            titleText.text = games[gameIndex].gameName;
            descriptionText.text = games[gameIndex].description;

            thumbnailImage.sprite = games[gameIndex].thumbnail;

            musicFilterTargetValue = minFilterValue;
            targetAnimPos = new Vector3(-menuXOffset, 0, 0);

            AudioSource.PlayClipAtPoint(selectSound, Vector3.zero);

            AudioClip descriptionClip = games[gameIndex].selectSound;
            if (descriptionClip != null)
            {
                AudioClipUtil.PlayClip(descriptionClip, 1, false, 1, 0.2f);
            }
        }
        else if (MenuState == State.Oculus)
        {
            descriptionMenu.SetActive(false);
            oculusDescriptionMenu.SetActive(true);

            oculusTitleText.text = games[gameIndex].gameName;
            oculusDescriptionText.text = games[gameIndex].description;

            oculusThumbnailImage.sprite = games[gameIndex].thumbnail;

            musicFilterTargetValue = minFilterValue;
            targetAnimPos = new Vector3(-menuXOffset, 0, 0);

            AudioSource.PlayClipAtPoint(selectSound, Vector3.zero);

            AudioClip descriptionClip = games[gameIndex].selectSound;
            if (descriptionClip != null)
            {
                AudioClipUtil.PlayClip(descriptionClip, 1, false, 1, 0.2f);
            }
        }
        else if (MenuState == State.Launching)
        {
            // Slides a further panel width left, past the description panel.
            targetAnimPos = new Vector3(-menuXOffset * 2.0f, 0, 0);
            AudioSource.PlayClipAtPoint(selectSound, Vector3.zero);

            // Without a play clip the load waits 1.35 s. With a 2 s clip: max(1.25, 0.15 + 2 +
            // 0.1) = 2.25 s; 0.15 matches the last argument passed to PlayClip.
            float fadeTime = 1.25f;
            float loadTime = fadeTime + 0.1f;

            AudioClip playClip = games[gameIndex].playSound;
            if (playClip != null)
            {
                AudioClipUtil.PlayClip(playClip, 1, false, 1, 0.15f);
                loadTime = Mathf.Max(fadeTime, 0.15f + playClip.length + 0.1f);
            }

            // Fade out
            CameraFade.StartAlphaFade(Color.white, false, fadeTime * 2.0f, 0, null, true);
            this.WaitAndCallback(loadTime, () =>
            {
                // gameIndex is read when the callback fires, not when it is scheduled.
                Application.LoadLevel(games[gameIndex].sceneName);
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A lerp factor of rate times deltaTime closes a fixed share of the gap each frame, giving
        // an ease-out that never quite lands.
        animationHolder.localPosition = Vector3.Lerp(animationHolder.localPosition, targetAnimPos, animSpeed * Time.deltaTime);

        // At 4.3 per second the cutoff closes about 7% of the gap per frame at 60 fps.
        musicFilter.cutoffFrequency = Mathf.Lerp(musicFilter.cutoffFrequency, musicFilterTargetValue, musicFilterChangeSpeed * Time.deltaTime);

        // Oculus specific
        if (MenuState == State.Oculus)
        {
            // Checked every frame, so the panel reacts when the headset is plugged in or removed.
            var isOcculusConnected = OVRDevice.SensorCount > 0;

            // Green when a sensor is found, grey otherwise.
            oculusPlayButton.color = isOcculusConnected ?
                new Color(0.4666f, 0.8156f, 0.3529f) :
                new Color(0.8f, 0.8f, 0.8f);

            for (var i = 0; i < oculusNotConnectedText.Length; ++i)
            {
                oculusNotConnectedText[i].enabled = !isOcculusConnected;
            }

            oculusConnectedText.enabled = isOcculusConnected;
            // HACK
            oculusConnectedText.transform.parent.GetComponent<Button>().interactable = isOcculusConnected;
        }

        // Pressing D opens the save-clearing prompt.
        if (Input.GetKeyDown(KeyCode.D))
        {
            ShowClearSaveDialog();
        }
    }

    public void ShowClearSaveDialog()
    {
        // Skips the prompt if any message box is already up, so presses don't stack dialogs.
        if (!MessageBoxManager.Instance.IsShowingMessage())
        {
            MessageBoxManager.Instance.ShowYesNoMessage(
    "Warning",
     "Clear all save data?",
    delegate(bool response)
    {
        // Each callback pops its own box before showing the next, so only one box is on screen.
        MessageBoxManager.Instance.PopMessageBox();

        if (response)
        {
            MessageBoxManager.Instance.ShowYesNoMessage(
                        "Warning",
                         "Are you sure?",
                        delegate(bool response2)
                        {
                            MessageBoxManager.Instance.PopMessageBox();

                            if (response2)
                            {
                                // Only a yes to both prompts deletes every PlayerPrefs key; the
                                // app quits when the final message is dismissed.
                                PlayerPrefs.DeleteAll();
                                MessageBoxManager.Instance.ShowErrorMessage("It worked, see ya later", () => Application.Quit());
                            }
                        });
        }
    });
        }
    }

    private void CheckRoommateDLCUnlock()
    {
        // Shows the unlock message once: it needs the beaten flag set and the shown flag still 0,
        // then sets the shown flag.
        if (PlayerPrefs.GetInt("displayedUnlockMessage", 0) == 0 &&
            PlayerPrefs.GetInt("beatroommate", 0) > 0)
        {
            MessageBoxManager.Instance.ShowErrorMessage("Sonic Movie Maker Bonus Stage Unlocked!", null);
            PlayerPrefs.SetInt("displayedUnlockMessage", 1);
        }
    }

    public void IncreaseScreenSize()
    {
        // Each change is followed by a refresh of the size label and music pitch.
        AspectRatioController.Instance.IncreaseResScale();
        UpdateScreenSizeText();        
    }

    public void DecreaseScreenSize()
    {
        AspectRatioController.Instance.DecreaseResScale();
        UpdateScreenSizeText();
    }

    /// <summary>
    /// Also called from Awake; AspectRatioController.Instance creates the controller if needed.
    /// </summary>
    private void UpdateScreenSizeText()
    {
        screenSizeText.text = string.Format("{0}x{1}",
            AspectRatioController.Instance.CurrentWidth,
            AspectRatioController.Instance.CurrentHeight);

        // Pitch moves a quarter of the way to the scale ratio: with CurrentResScale twice the
        // default, 1 + (0.5 - 1) * 0.25 = 0.875. The float cast avoids integer division.
        menuMusic.pitch = Mathf.Lerp(1.0f, (float)AspectRatioController.DefaultResScale / AspectRatioController.Instance.CurrentResScale, 0.25f);
    }

    public void OpenVersionUpdateUrl()
    {
        // Opens the update link only when the update controller reports one.
        if (UpdateController.Instance.UpdateAvailable)
        {
            Application.OpenURL(UpdateController.Instance.UpdateVersionUrl);
        }
    }
}
