/*
 * Drives a camera-and-lighting scene through four modes: title, customizer, screenshot and upload.
 * Each frame it switches which menu objects are active and eases the camera, field of view and two
 * lights toward targets that the button handlers set. Handlers only change the mode or call
 * SetTarget and set light targets, and Update does all the movement, so every change animates over
 * several frames. Screenshots run through TakeScreenshot and then AfterScreenshot. Uploading runs
 * UploadMenu, UploadAnim and UploadOK in turn.
 */
using UnityEngine;
using System.Collections;

public class CustomizerMenu : MonoBehaviour {
	
	/// <summary>
	/// mode starts as title because title is the first enum value and nothing sets mode in Start.
	/// </summary>
	private enum Mode {title, screenshot, customizer, seganet}
	public bool allowScreenshotsInEditorMode = false;
	private Mode mode;
	/// <summary>
	/// Index into camScreenPositions used by NextScreenCam. ToggleMenu resets it to 1 while aiming
	/// at camScreenPosition, so the first NextScreenCam jumps to index 2, or wraps to 0 when the
	/// array has two or fewer entries.
	/// </summary>
	private int camScreenIndex = 1;
	public float camSpeed = 4;
	public float lightSpeed = 2;
	
	public float lightIntensityCustomizer = 0.25f;
	public float lightIntensityScreenshot = 0.45f;
	public float spotIntensityCustomizer = 1f;
	public float spotIntensityScreenshot = 0.35f;

	public GameObject customizerMenu;
	public GameObject screenshotMenu;
	public GameObject titleMenu;
	public GameObject titleMenuCam;
	public GameObject seganetMenu;
	public GameObject seganetOKMenu;
	public Transform cam;
	private Camera camCamera;
	private Transform camTargetPosition;
	public Transform[] camScreenPositions;
	public Transform camScreenPosition;
	private float camTargetFOV;
	public Transform camCustomizerPosition;
	public Transform camSeganetPosition;
	public Light directionalLight;
	private float lightTarget;
	public Light spotLight;
	private float spotTarget;
	
	public GameObject hideDuringScreenshot;
	public AudioSource errorSound;
	public AudioSource uploadSound;
	public GameObject showDuringError;
	private float fadeTime = 2;
	
	public BetterDragRigidbodies dragRigidbody;
	
	public AudioClip screenshotSound;
	public RenderTexture renderTex;
	
	private bool _hasTakenScreenshot = false;
	public GameObject lastScreenshotUI;
	private string _lastScreenshotPath;
	public TorvaBexEaseComponent TitleIntroEasing;
	public MonoBehaviour edgeDetection;
	
	void Start() {
		CameraFade.StartAlphaFade(Color.white, true, 3, 0);
		edgeDetection.enabled = false;
		lastScreenshotUI.SetActive(false);
		camCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
		// The camera chases this object every frame, so it must exist before SetTarget or Update
		// run; parenting it to the camera's parent makes it move with that parent.
		camTargetPosition = new GameObject("Cam Target Position").transform;
		camTargetPosition.parent = cam.parent;
		SetTarget(camCustomizerPosition);
		lightTarget = lightIntensityScreenshot;
		spotTarget = spotIntensityScreenshot;
		showDuringError.SetActive(false);
		Seganet.Instance.TryToConnect();
		TitleIntroEasing.Play();
	}
	
	/// <summary>
	/// Copies the marker's world pose into the chase target. The FOV changes only when the marker
	/// carries a Camera component; otherwise the previous target FOV stays.
	/// </summary>
	private void SetTarget(Transform t) {
		camTargetPosition.rotation = t.rotation;
		camTargetPosition.position = t.position;
		Camera markerCamera = t.GetComponent<Camera>();
		if(markerCamera) {
			camTargetFOV = markerCamera.fieldOfView;
		}
	}

	public bool IsScreenshotMode()
	{
		if (mode == Mode.screenshot) {return true;};
		return false;
	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("Loader");
		}
		// All five menu objects are set from the mode every frame, so only the current mode's
		// objects stay active and any SetActive made elsewhere on them is overwritten.
		bool toggleMenuOn = false;
		bool toggleMenuShot = false;
		bool toggleTitle = false;
		bool toggleSeganet = false;
		switch(mode) {
		case Mode.title:
			toggleTitle = true;
			dragRigidbody.enabled = false;
			break;
		case Mode.customizer:
			toggleMenuOn = true;
			dragRigidbody.enabled = true;
			break;
		case Mode.screenshot:
			toggleMenuShot = true;
			dragRigidbody.enabled = true;
			break;
		case Mode.seganet:
			toggleSeganet = true;
			dragRigidbody.enabled = false;
			break;
		default: break;
		}
		customizerMenu.SetActive(toggleMenuOn);
		screenshotMenu.SetActive(toggleMenuShot);
		titleMenu.SetActive(toggleTitle);
		titleMenuCam.SetActive(toggleTitle);
		seganetMenu.SetActive(toggleSeganet);

		// Lerp by deltaTime times a speed closes a fixed fraction of the remaining gap each frame.
		// With camSpeed 4 at 60 fps, position covers about 6.7% of the gap, rotation 10% and FOV
		// 13%, so motion eases out and never quite lands.
		cam.position = Vector3.Lerp(cam.position, camTargetPosition.position, Time.deltaTime * camSpeed);
		cam.rotation = Quaternion.Lerp(cam.rotation, camTargetPosition.rotation, Time.deltaTime * camSpeed * 1.5f);
		camCamera.fieldOfView = Mathf.Lerp(camCamera.fieldOfView, camTargetFOV, Time.deltaTime * camSpeed * 2);
		spotLight.intensity = Mathf.Lerp(spotLight.intensity, spotTarget, Time.deltaTime * lightSpeed);
		directionalLight.intensity = Mathf.Lerp(directionalLight.intensity, lightTarget, Time.deltaTime * lightSpeed);
	}
	
	public void ToggleColoringBook() {
		coloringBookMode = !coloringBookMode;
		edgeDetection.enabled = coloringBookMode;
	}
	private bool coloringBookMode;
	
	/// <summary>
	/// hideDuringScreenshot is turned off before the capture; AfterScreenshot turns it back on a
	/// frame plus 0.1 s later.
	/// </summary>
	public void TakeScreenshot() {
		AudioSource.PlayClipAtPoint(screenshotSound, Vector3.zero);
		hideDuringScreenshot.SetActive(false);
		_hasTakenScreenshot = false;
		// In the editor no file is written unless allowed, yet AfterScreenshot still runs and sets
		// _hasTakenScreenshot, so UploadScreenshot then uses whatever _lastScreenshotPath held
		// before.
		if (!Application.isEditor || allowScreenshotsInEditorMode)
		{
			_lastScreenshotPath = SaveMediaUtil.GetCustomizerFilePath(FindObjectOfType<CreateNewName>().currentName, ".png");
			Debug.Log(_lastScreenshotPath);
			Application.CaptureScreenshot(_lastScreenshotPath);
		}
		StartCoroutine(AfterScreenshot());
	}
	
	IEnumerator AfterScreenshot() {
		yield return new WaitForEndOfFrame ();
		// Routes the camera to renderTex for 0.1 s and then back to the screen, before fading in
		// from white over fadeTime / 2 (1 s by default).
		camCamera.targetTexture = renderTex;
		yield return new WaitForSeconds (0.1f);
		camCamera.targetTexture = null;
		CameraFade.StartAlphaFade(Color.white, true, fadeTime / 2, 0);
		hideDuringScreenshot.SetActive(true);
		lastScreenshotUI.SetActive(true);
		_hasTakenScreenshot = true;
	}
	
	/// <summary>
	/// Needs a finished capture and a non-empty path; before the first screenshot completes,
	/// nothing happens.
	/// </summary>
	public void UploadScreenshot() {
		if (_hasTakenScreenshot && !string.IsNullOrEmpty(_lastScreenshotPath))
		{
			TwitterMessageHelper.TweetImage(_lastScreenshotPath, null);
		}
	}
	
	/// <summary>
	/// finishedTitle makes this run only once. The fade's completion callback starts MenuOn, so the
	/// menu switch happens while the screen is fully white.
	/// </summary>
	public void TitleStart() {
		if (!finishedTitle) {
			finishedTitle = true;
			CameraFade.StartAlphaFade(Color.white, false, fadeTime, 0, delegate() {
				StartCoroutine(MenuOn());
			});
			FindObjectOfType<SoundCustomizer>().PlayCuckoo();
		}
	}
	public bool finishedTitle;
	
	/// <summary>
	/// ToggleMenu turns title into customizer. The fade-in waits one frame so the new menus are
	/// active before the screen clears over fadeTime * 2 (4 s).
	/// </summary>
	IEnumerator MenuOn() {
		ToggleMenu();
		yield return new WaitForEndOfFrame ();
		CameraFade.StartAlphaFade(Color.white, true, fadeTime * 2, 0);
	}

	public GameObject seganetSymbol;
	
	/// <summary>
	/// Branches on the network state: a connected client goes to UploadMenu, anything else gets the
	/// glitch sequence in PlayError.
	/// </summary>
	public void Error() {
		if(Seganet.Instance.isConnectedToSeganet)
		{
			UploadMenu();
		}
		else
		{
			StartCoroutine(PlayError());
		}
	}
	
	public bool connectedToSeganet = true;
	
	public IEnumerator PlayError() {
		hideDuringScreenshot.SetActive(false);
		// Integer Random.Range excludes the upper bound, so this gives 2 to 29 jumps.
		int numErrors = Random.Range(2, 30);
		CameraFade.StartAlphaFade(Color.red, false, 0.3f, 0);
		showDuringError.SetActive(true);
		errorSound.pitch = 2;
		errorSound.volume = 10;
		errorSound.Play ();
		while(numErrors > 0) {
			// Each jump teleports the camera within ±100 units on every axis; Update's Lerp keeps
			// dragging it back toward the current target.
			cam.position = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f));
			yield return new WaitForSeconds(Random.Range(0.001f, 0.04f));
			numErrors--;
			errorSound.pitch -= 0.35f;
			errorSound.volume -= 0.01f;
		}
		yield return new WaitForSeconds(Random.Range(0.2f, 1f));
		showDuringError.SetActive(false);
		errorSound.Stop();
		hideDuringScreenshot.SetActive(true);
	}
	
	/// <summary>
	/// Records the current name and color in SecretDataTracker before the animation. The color is
	/// read from the material, so it may still be easing toward a newly shuffled one.
	/// </summary>
	public void UploadMenu() {
		mode = Mode.seganet;
		SetTarget(camSeganetPosition);
		seganetOKMenu.SetActive(false);
		SecretDataTracker.CreateCharacter(FindObjectOfType<CreateNewName>().currentName);
		SecretDataTracker.SetSonicColor(FindObjectOfType<ShuffleJointSize>().GetSonicColor());
		StartCoroutine(UploadAnim());
	}
	
	/// <summary>
	/// After 2.6 s, the symbol's speed rises by 5 each frame from 0 to 3000. That takes 600 frames,
	/// about 10 s at 60 fps. Then the OK menu appears and waits for UploadOK.
	/// </summary>
	public IEnumerator UploadAnim() {
		SoundCustomizer sound = FindObjectOfType<SoundCustomizer>();
		sound.DuckMusic();
		seganetSymbol.transform.rotation = Quaternion.identity;
		float startingRotSpeed = 1f;
		float rotMaxSpeed = 3000f;
		RotateObject rot = seganetSymbol.GetComponent<RotateObject>();
		rot.speed = 0;
		yield return new WaitForSeconds(2.6f);
		uploadSound.Play();
		while(rot.speed < rotMaxSpeed) {
			rot.speed += 5f;
			yield return new WaitForEndOfFrame();
		}
		sound.PlayTwitch();
		CameraFade.StartAlphaFade(Color.white, true, 3, 0);
		rot.speed = 0;
		seganetSymbol.transform.rotation = Quaternion.identity;
		seganetOKMenu.SetActive(true);
	}
	
	public void UploadOK() {
		mode = Mode.screenshot;
		SetTarget(camScreenPosition);
		lightTarget = lightIntensityScreenshot;
		spotTarget = spotIntensityScreenshot;
		FindObjectOfType<SoundCustomizer>().PlayTwitch();
		FindObjectOfType<SoundCustomizer>().RandomlyEffectMusic();
	}

	/// <summary>
	/// Title and screenshot both go to customizer; customizer and seganet both go to screenshot.
	/// </summary>
	public void ToggleMenu() {
		if (mode == Mode.screenshot || mode == Mode.title) {
			mode = Mode.customizer;
		} else {
			mode = Mode.screenshot;
		}

		if(mode == Mode.screenshot) {
			camScreenIndex = 1;
			SetTarget(camScreenPosition);
			lightTarget = lightIntensityScreenshot;
			spotTarget = spotIntensityScreenshot;
		}
		else {
			SetTarget(camCustomizerPosition);
			lightTarget = lightIntensityCustomizer;
			spotTarget = spotIntensityCustomizer;
		}
	}
	
	public void NextScreenCam() {
		camScreenIndex++;
		if(camScreenIndex >= camScreenPositions.Length) {
			camScreenIndex = 0;
		}
		SetTarget(camScreenPositions[camScreenIndex]);
	}

	public void QuitButton() {
		Application.LoadLevel("Loader");
	}
}
