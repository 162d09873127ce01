/*
 * Drives Twitter sharing through stacked message boxes: a post dialog prefilled with default text,
 * a yes/no prompt to connect the account, a request-token step that opens the authorization page
 * in the browser, and a PIN dialog that exchanges the PIN for an access token. Each busy box shown
 * before an async TwitterAPI or TwitterController call is popped first in that call's callback, so
 * later pops act on the caller's own boxes. Authentication state lives in TwitterAPI.Instance, and
 * disconnecting clears its PlayerPrefs storage.
 */
using UnityEngine;
using System;
using TwitterAPIKit;
using UnityEngine.Events;

public partial class TwitterMessageHelper : MonoBehaviour {

	/// <summary>
	/// Resource paths used by the prefab getters below, relative to a Resources folder.
	/// </summary>
	static string TwitterPostPrefabName = "MessageBox/MessageBox_PostTweet";
	static string TwitterAuthPrefabName = "MessageBox/MessageBox_TwitterAuth";

	/// <summary>
	/// Uses the text from UpdateController when it is non-empty; for null or "" it falls back to
	/// the built-in tweet below.
	/// </summary>
	public static string DefaultVideoTweet {
		get {
			string defaultFirestoreTweet = UpdateController.Instance.TwitterDefaultVideoTweet;

			if (!String.IsNullOrEmpty (defaultFirestoreTweet)) {
				return defaultFirestoreTweet;
			}

			return "Check out my new Sonic movie! Thanks @examplestudio";
		}
	}

	/// <summary>
	/// Same rule as DefaultVideoTweet, with the image text as fallback.
	/// </summary>
	public static string DefaultImageTweet {
		get {
			string defaultFirestoreTweet = UpdateController.Instance.TwitterDefaultImageTweet;

			if (!String.IsNullOrEmpty (defaultFirestoreTweet)) {
				return defaultFirestoreTweet;
			}

			return "I made my own Sonic, check it out! Thanks @examplestudio";
		}
	}

	/// <summary>
	/// Loads the prefab on every access; the as-cast yields null if the asset is missing or is of
	/// another type.
	/// </summary>
	static TwitterPostMessageBox TwitterPostPrefab {
		get {
			return Resources.Load (TwitterPostPrefabName, typeof(TwitterPostMessageBox)) as TwitterPostMessageBox;
		}
	}

	static TwitterAuthMessageBox TwitterAuthPrefab {
		get {
			return Resources.Load (TwitterAuthPrefabName, typeof(TwitterAuthMessageBox)) as TwitterAuthMessageBox;
		}
	}

	#region Post Tweet
	public static void TweetVideo(string fileUrl, System.Action<bool> onComplete = null) {
		MessageBoxConfig mbConfig = new MessageBoxConfig ();
		mbConfig.SpecificPrefab = TwitterPostPrefab;
		mbConfig.Title = "Enter message";
		// Assigned only after ShowMessageBox returns; the closure reads it later, when OK is
		// clicked, so it is set by then.
		TwitterPostMessageBox messageBox = null;
		Func<string> GetCurrentTweet = () => {
			return messageBox.MessageText;
		};
			
		mbConfig.AddButton ("O K", () => {
			if(IsAuthenticated ()) {
				Debug.Log ("is authenticated, starting video stuff");
				MessageBoxManager.Instance.ShowBusyMessage ("Video", "Please wait...");
				// On success there are two pops: first the busy box, then the post dialog. On
				// failure only the busy box goes, and an error appears over the still-open post
				// dialog so the user can retry.
				TwitterController.ConvertAndPostAviVideoTweet( fileUrl, GetCurrentTweet(), (bool success) => {
					MessageBoxManager.Instance.PopMessageBox();
					if (success) {
						MessageBoxManager.Instance.PopMessageBox ();
					} else {
						MessageBoxManager.Instance.ShowErrorMessage("There was a big error! Sorry!");
					}
					onComplete.SafeCall(success);
				});
			} else {
				Debug.Log ("is not authenticated, starting auth process");
				// The post dialog stays open, so after connecting the user presses OK again to
				// send.
				StartAuthProcess ();
			}
		});

		mbConfig.AddButton ("N O", () => {
			MessageBoxManager.Instance.PopMessageBox();
		});

		messageBox = MessageBoxManager.Instance.ShowMessageBox<TwitterPostMessageBox> (mbConfig);
		messageBox.MessageText = DefaultVideoTweet;

	}

	public static void StartAuthProcess() {
		MessageBoxManager.Instance.ShowYesNoMessage ("Twitter", "Connect account?", (bool yesNoResponse) => {
			// Close the current MessageBox
			MessageBoxManager.Instance.PopMessageBox ();

			if (yesNoResponse) {
				InternalStartAuthProcess();
			}
		});
	}

	private static void InternalStartAuthProcess() {
		RequestToken((response) => {
			if(response.Success()) {
				// The browser shows the PIN while the PIN window opens in the game for the user to
				// type it in.
				Application.OpenURL(response.GetAuthenticationUrl());
				OpenAuthWindow();

			} else {
				MessageBoxManager.Instance.ShowErrorMessage(response.Errors());
			}
		});

	}

	private static void OpenAuthWindow() {
		MessageBoxConfig mbConfig = new MessageBoxConfig ();
		mbConfig.SpecificPrefab = TwitterAuthPrefab;
		mbConfig.Title = "Enter PIN";
		TwitterAuthMessageBox messageBox = null;
		Func<string> GetCurrentPin = () => {
			return messageBox.PinText;
		};

		mbConfig.AddButton ("O K", () => {
			// The PIN the player typed is the verifier that is exchanged for the access token.
			TryAuthenticate(GetCurrentPin(), (response) => {
				if (response.Success ()) {
					MessageBoxManager.Instance.PopMessageBox ();
					// Pops only the PIN window, leaving any post dialog beneath it open.
					TwitterAPI.Instance.Verify (null);
				} else {
					MessageBoxManager.Instance.ShowErrorMessage (response.Errors ());
				}
			});
		});

		mbConfig.AddButton ("N O", () => {
			MessageBoxManager.Instance.PopMessageBox ();
		});

		messageBox = MessageBoxManager.Instance.ShowMessageBox<TwitterAuthMessageBox> (mbConfig);
	}

	public static void TryAuthenticate(string pin, System.Action<TwitterOAuthTokenResponse> onComplete) {
		MessageBoxConfig busyMessageConfig = new MessageBoxConfig ("Authenticating", "Please Wait...");
		MessageBoxManager.Instance.ShowMessageBox (busyMessageConfig);
		// The busy box is popped before onComplete runs, so the caller's own pops hit its dialogs.
		TwitterAPI.Instance.RequestAccessToken(pin, (response) => {
			MessageBoxManager.Instance.PopMessageBox();
			onComplete.SafeCall(response);
		});
	}

	/// <summary>
	/// Clears the authentication PlayerPrefs storage.
	/// </summary>
	public static void ClearAuthPrefs() {
		TwitterAPI.ClearPlayerPrefsStorage ();
	}

	#endregion

	public static bool IsAuthenticated() {
		return TwitterAPI.Instance.IsAuthenticated ();
	}

	/// <summary>
	/// onComplete is called with Invoke, so it must be non-null.
	/// </summary>
	public static void RequestToken(Action<TwitterOAuthTokenResponse> onComplete) {
		MessageBoxManager.Instance.ShowBusyMessage ("Getting Token", "Please wait...");
		TwitterAPI.Instance.RequestToken ((response) => {
			MessageBoxManager.Instance.PopMessageBox();
			onComplete.Invoke(response);
		});
	}

	/// <summary>
	/// Instance wrapper, so the static clear can be called through a component instance.
	/// </summary>
	public void LocalClearAuthPrefs() {
		ClearAuthPrefs ();
	}

	/// <summary>
	/// Same flow as TweetVideo, but it uploads a picture and prefills the image default text.
	/// </summary>
	public static void TweetImage(string fileUrl, System.Action<bool> onComplete = null) {
		MessageBoxConfig mbConfig = new MessageBoxConfig ();
		mbConfig.SpecificPrefab = TwitterPostPrefab;
		mbConfig.Title = "Enter message";
		TwitterPostMessageBox messageBox = null;
		Func<string> GetCurrentTweet = () => {
			return messageBox.MessageText;
		};

		mbConfig.AddButton ("O K", () => {
			if(IsAuthenticated ()) {
				Debug.Log ("is authenticated, starting image stuff");
				MessageBoxManager.Instance.ShowBusyMessage ("Image", "Please wait...");
				TwitterController.UploadPictureAndPostTweet(fileUrl, GetCurrentTweet(), (bool success) => {
					MessageBoxManager.Instance.PopMessageBox();
					if (success) {
						MessageBoxManager.Instance.PopMessageBox ();
					} else {
						MessageBoxManager.Instance.ShowErrorMessage("There was a big error! Sorry!");
					}
					onComplete.SafeCall(success);
				});
			} else {
				Debug.Log ("is not authenticated, starting auth process");
				StartAuthProcess ();
			}
		});

		mbConfig.AddButton ("N O", () => {
			MessageBoxManager.Instance.PopMessageBox();
		});

		messageBox = MessageBoxManager.Instance.ShowMessageBox<TwitterPostMessageBox> (mbConfig);
		messageBox.MessageText = DefaultImageTweet;
	}

	public static void AskToClearAuth(System.Action<bool> callBack = null) {
		MessageBoxManager.Instance.ShowYesNoMessage ("Twitter", "Disconnect account?", (bool response) => {
			MessageBoxManager.Instance.PopMessageBox();
			if (response) {
				ClearAuthPrefs ();
			}
			// The callback gets the user's answer whether or not the prefs were cleared.
			callBack.SafeCall(response);
		});
	}
}
