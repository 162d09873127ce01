/*
 * Steps through an array of intro screens, keeping one active at a time, with a white fade and a
 * sound between them. Update counts seconds since the last change: after timeBeforeSkip Backspace
 * skips, after timeBeforeInput any key advances, and screen 1 advances by itself. The static
 * hasPlayedIntro lets later loads jump straight to the last screen. A version-update panel is
 * shown once UpdateController reports an update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadSequence : MonoBehaviour {

	public GameObject[] screens;
	private int currentScreen;
	public float timeBeforeInput = 5f;
	public float timeBeforeSkip = 2f;
	private float inputDelayTimer;
	private bool canInput;

	public static bool hasPlayedIntro = false;
	public AudioSource sceneChangeSound;

  public GameObject VersionUpdateRoot;
  public Text VersionUpdateText;

  void Awake ()
  {
    foreach (GameObject s in screens)
      s.SetActive(false);

    RenderSettings.fog = false;

    // A static flag keeps its value across scene loads, so a return visit opens on the last screen
    // and reuses the update info already retrieved instead of fetching it again.
    if (hasPlayedIntro)
    {
      screens[screens.Length-1].SetActive(true);
      currentScreen = screens.Length-1;
      canInput = false;

      if (VersionUpdateRoot != null)
      {
        VersionUpdateRoot.SetActive(false);
        UpdateVersionUpdateText();
      }
    }
    else
    {
      sceneChangeSound.Play();
      screens[0].SetActive(true);

      if (VersionUpdateRoot != null)
      {
        VersionUpdateRoot.SetActive(false);
        UpdateController.Instance.RetrieveVersionUpdates(UpdateVersionUpdateText);
      }
    }

    Screen.showCursor = true;
    Screen.lockCursor = false;
  }


	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();

		// With the default of 2, Backspace only skips once two seconds have passed since the last
		// screen change.
		if ( inputDelayTimer > timeBeforeSkip && Input.GetKeyDown(KeyCode.Backspace) )
			ForceNextScreen();

		if (inputDelayTimer < timeBeforeInput)
		{
			inputDelayTimer += 1f * Time.deltaTime;
			canInput = false;
		}
		else
		{
			inputDelayTimer += 1f * Time.deltaTime;
			// With the default timeBeforeInput of 5, screen 1 advances on its own after 10
			// seconds; NextScreen resets the timer to zero, which stops this from firing again.
			if (currentScreen == 1 && inputDelayTimer > timeBeforeInput*2)
      {
        Debug.Log("auto advancing studio screen");
        StartCoroutine(NextScreen());
      }

			canInput = true;
		}

		if ( canInput &&
			 currentScreen < screens.Length-1 &&
			 Input.anyKeyDown)
      StartCoroutine( NextScreen() );

    if (Application.isEditor)
    {
      if (Input.GetKey(KeyCode.Z))
        Time.timeScale = 10f;
      else
        Time.timeScale = 1f;
    }
	}

	public void ForceNextScreen ()
  {
    // On the last screen an infinite delay keeps inputDelayTimer below timeBeforeInput, so
    // canInput stays false from then on.
    if (currentScreen+1 > screens.Length-1)
    {
      timeBeforeInput = float.PositiveInfinity;
      return;
    }

    StartCoroutine( NextScreen() );
  }

	IEnumerator NextScreen ()
  {

    // When the next screen is the last one, input is shut off by the infinite delay and the
    // coroutine waits one frame, then carries on with the transition.
    if (currentScreen + 1 >= screens.Length - 1)
    {//skip last one
      timeBeforeInput = float.PositiveInfinity;
      yield return null;
    }

    canInput = false;
    inputDelayTimer = 0f;
    Debug.Log("Next screen");

    CameraFade.StartAlphaFade(Color.white, true, 8, 2f);

    sceneChangeSound.pitch = 1f;
    sceneChangeSound.Play();

    screens[currentScreen].SetActive(false);
    currentScreen++;

    // The new screen only appears after the one-second wait, which lines it up with the fade.
    yield return new WaitForSeconds(1f);

    if (currentScreen < screens.Length)
    {
      screens[currentScreen].SetActive(true);

      if ( currentScreen >= screens.Length-1 )
      {
        Debug.Log("did the intro once, remembering");
        hasPlayedIntro = true;
      }
    }
    else
      Debug.Log("Reached end of screens");
  }

  /// <summary>
  /// Used both as the callback from RetrieveVersionUpdates and directly on repeat visits; the panel
  /// stays hidden unless an update is available.
  /// </summary>
  void UpdateVersionUpdateText ()
  {
    Debug.Log("got update version info! " + UpdateController.Instance.UpdateAvailable);

    if (VersionUpdateRoot != null && UpdateController.Instance.UpdateAvailable)
    {
      VersionUpdateRoot.SetActive(true);
      if (VersionUpdateText != null)
        VersionUpdateText.text = UpdateController.Instance.UpdateVersionDescription;
    }
  }
}
