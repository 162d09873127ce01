/*
 * Checks the typed credentials against stored MD5 hashes. A match hides the login panel, starts
 * loud mode if it is enabled, switches the background to night and launches the server. A miss
 * shakes the camera, fades to red, puts the X object back at its start and clears both fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Kender.uGUI;

public class LoginController : MonoBehaviour {

    public InputField UserNameField;
    public InputField PasswordField;
    public ServerController ServerController;

    public static string correctUsernameHash = "d6476cac08814f448feca346f77d209a";

    // MD5 Hashes of the password
    public static string[] correctPasswordHashes = new string[]
    {
         "dd0ac1dfb130e6b3d23afcc3aff686ad",
         "13dbdb7f91df34dfa3818dac9a50a19d",
         "dd31221d0d532dcdafe6c938b17463b3"
    };

    public GameObject mainCam;
    public GameObject xObj;
    private Vector3 xStartPos;

    public AudioSource selectSound;
    public AudioSource deselectSound;

    public AudioClip welcomeAudioClip;

    private void Start()
    {
        xStartPos = xObj.transform.position;
    }

    public void StartLogin()
    {
        gameObject.SetActive(true);
    }

    protected bool VerifyPassword(string attempt)
    {
        bool verified = false;

        // Any one of the listed hashes is accepted, and the first match returns at once.
        foreach(string password in correctPasswordHashes)
        {
            if(CryptoUtil.VerifyMd5Hash(attempt, password))
            {
                return true;
            }
        }
        return verified;
    }

    public void TryLogin()
    {
        // The username is checked as typed, but the password is lowercased first, so the case of
        // its letters is ignored.
        if (CryptoUtil.VerifyMd5Hash(UserNameField.text, correctUsernameHash)
            && VerifyPassword(PasswordField.text.ToLower()))
        {
            LoginComplete();
        }
        else
        {
            LoginFail();
        }
    }

    public void LoginFail()
    {
        if (AudioController.mute == false)
        {
            deselectSound.Play();
        }
        
        iTween.ShakePosition(mainCam, iTween.Hash("amount", Vector3.one * 2, "time", 0.8f));
        CameraFade.StartAlphaFade(Color.red, true, 1);


        xObj.SetActive(true);
        // Velocity is zeroed as well as the position being reset, so the X starts again from rest.
        xObj.rigidbody.velocity = Vector3.zero;
        xObj.transform.position = xStartPos;
        UserNameField.text = string.Empty;
        PasswordField.text = string.Empty;
    }

    private void LoginComplete()
    {
        if (AudioController.mute == false)
        {
            selectSound.Play();
            AudioSource.PlayClipAtPoint(welcomeAudioClip, Vector3.zero);
        }

        // The loud music only starts if loud mode was toggled on earlier.
        FindObjectOfType<AudioController>().TryStartLoudMode();
        gameObject.SetActive(false);

        
        // Setting isDay to false starts the background's gradual fade to night.
        FindObjectOfType<BackgroundController>().isDay = false;

        ServerController.LaunchServer();
    }
}
