/*
 * Runs the login screen. Start plays the intro, fades in from white, reads the ascension count and
 * asks Seganet to connect. Each frame, Update shows either the title or the character menu from
 * isTitle. It shows the ascension counter only on the character menu and only after at least one
 * ascension. OnPlayButton switches to the character menu and picks which button or message to show
 * from the connection state and the saved character. The other buttons load scenes or open a link.
 */
using UnityEngine;

public class SecretGameLogin : MonoBehaviour {

	public GameObject character;
	public GameObject noCharacterShadow;

	public bool hasCharacter;
	public bool isTitle = true;

	public GameObject loginButton;
	public GameObject errorMessage;
	public GameObject noAdapterMessage;

	public GameObject characterMenu;
	public GameObject titleMenu;

	public GameObject ascensionPanel;
	public UnityEngine.UI.Text ascensionText;

	public AudioSource playSound;
	public AudioSource introSound;
	public AudioSource music;

	private int numAscensions;

	void Start () {
		introSound.Play();
		CameraFade.StartAlphaFade( Color.white, true, 6f, 0f, null, false );

		// Read once here, so ascensions added by the editor keys in Update do not change the shown
		// count until the scene reloads.
		numAscensions = SecretDataTracker.GetNumAscended();

		Seganet.Instance.TryToConnect();

		errorMessage.SetActive(false);
		noAdapterMessage.SetActive(false);
		loginButton.SetActive(false);
	}
	
	void Update () {
		// Editor-only shortcuts: clear all saved data, ascend once, or create a test character.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Backspace)) {
			PlayerPrefs.DeleteAll();
			Debug.Log("deleting saved data");
		}

		if (Application.isEditor && Input.GetKeyDown(KeyCode.UpArrow)) {
			SecretDataTracker.OnAscend();
		}

		if (Application.isEditor && Input.GetKeyDown(KeyCode.Space)) {
			Debug.Log("Made test char");
			SecretDataTracker.CreateCharacter("test character");
			hasCharacter = SecretDataTracker.GetCharacter() != null;
		}

		titleMenu.SetActive(isTitle);
		characterMenu.SetActive(!isTitle);

		if (!isTitle && numAscensions > 0) {
			ascensionPanel.SetActive(true);
			ascensionText.text = numAscensions.ToString();
		} else {
			ascensionPanel.SetActive(false);
		}

		character.SetActive(SecretDataTracker.GetCharacter() != null);
		noCharacterShadow.SetActive(!hasCharacter);
	}

	public void OnPlayButton() {
		isTitle = false;
		playSound.Play();

		music.Play();

		introSound.Stop();

		// hasCharacter takes the connection state, not the saved data, so the shadow in Update
		// tracks whether Seganet connected.
		hasCharacter = Seganet.Instance.isConnectedToSeganet;

		// Three outcomes: connected with a saved character shows the login button, connected
		// without one shows the error, and not connected shows the no-adapter message.
		if (hasCharacter) {
			if (SecretDataTracker.GetCharacter() != null) {
				loginButton.SetActive(true);
				errorMessage.SetActive(false);
			} else {
				errorMessage.SetActive(true);
			}
			noAdapterMessage.SetActive(false);
		} else {
			errorMessage.SetActive(false);
			noAdapterMessage.SetActive(true);
		}
	}

	public void OnExitButton() {
		Application.LoadLevel("Loader");
	}

	public void OnLoginButton() {
		Application.LoadLevel("secretgame");
	}

	public void OnChaoGardenButton() {
		Application.OpenURL("http://sanctuary.example");
	}

}
