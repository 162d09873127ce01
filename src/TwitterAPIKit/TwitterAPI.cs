using System;
using System.Collections.Generic;
using UnityEngine;
using WWWKit;
using WWWKit.Authenticators;
using MiniJSON;
using System.Linq;
using System.IO;
using System.Text;

namespace TwitterAPIKit {
	public class TwitterAPI : MonoBehaviour {

		/// <summary>
		/// Each APPEND request carries one part of this many bytes; only the last part may be
		/// shorter. A 1,200 KB file gives parts of 500, 500 and 200 KB.
		/// </summary>
		private const int CHUNKSIZE = 500 * 1024;

		//Base URLs:
		public const string REST_API_BASE_URL = "https://api.twitter.com/"; 
		private const string UPLOAD_API_BASE_URL = "https://upload.twitter.com/";


		/// <summary>
		/// Static, so keys set through SetConsumerKey or read from file are shared by every
		/// instance and survive scene loads.
		/// </summary>
		private static string _oauthConsumerKey;
		private static string _oauthConsumerSecret;


		/// <summary>
		/// Held only between RequestToken and RequestAccessToken; never written to PlayerPrefs, so
		/// the pair is lost if the app restarts mid-authorization.
		/// </summary>
		private string _temporaryOAuthToken;
		private string _temporaryOAuthTokenSecret;


		private static TwitterAPI _instance;

		private static string oauthConsumerKey {
			get{
				return _oauthConsumerKey;
			}
			set {
				_oauthConsumerKey = value;
			}
		}

		private static string oauthConsumerSecret {
			get{
				return _oauthConsumerSecret;
			}
			set {
				_oauthConsumerSecret = value;
			}
		}

		//Alternative to reading from file
		public static void SetConsumerKey(string key) {
			oauthConsumerKey = key;
		}
		public static void SetConsumerSecret(string secret) {
			oauthConsumerSecret = secret;
		}

		/// <summary>
		/// Caches the access token pair in memory and mirrors every write to PlayerPrefs, so a
		/// linked account persists across launches.
		/// </summary>
		static class OAuthStorageInterface
		{
			private const string PlayerPrefsTokenString = "tw_t";
			private const string PlayerPrefsTokenSecretString = "tw_ts";
			private static string _tokenSecret;
			private static string DefaultToken;
			private static string DefaultTokenSecret;
			private static string _token = null;

			public static string GetToken()
			{
				// The cached value wins over PlayerPrefs; a null cache falls back to the stored
				// value, then to DefaultToken.
				_token = _token ?? PlayerPrefs.GetString(PlayerPrefsTokenString, null) ?? DefaultToken;
				return _token;
			}
			public static string GetTokenSecret()
			{
				_tokenSecret = _tokenSecret ?? PlayerPrefs.GetString(PlayerPrefsTokenSecretString, null) ?? DefaultTokenSecret;
				return _tokenSecret;
			}
			public static void SetToken(string key)
			{
				_token = key;
				PlayerPrefs.SetString(PlayerPrefsTokenString, key);
			}
			public static void SetTokenSecret(string secret)
			{
				_tokenSecret = secret;
				PlayerPrefs.SetString(PlayerPrefsTokenSecretString, secret);
			}
			/// <summary>
			/// Clears the cache as well as the stored keys, otherwise GetToken would keep returning
			/// the old value.
			/// </summary>
			public static void ClearPrefs()
			{
				_token = null;
				_tokenSecret = null;
				PlayerPrefs.DeleteKey(PlayerPrefsTokenString);
				PlayerPrefs.DeleteKey(PlayerPrefsTokenSecretString);
			}
		}

		string oauthToken {
			get { 
				return OAuthStorageInterface.GetToken();
			}
			set { 
				OAuthStorageInterface.SetToken (value);
			}
		}

		string oauthTokenSecret {
			get { 
				return OAuthStorageInterface.GetTokenSecret();
			}
			set{ 
				OAuthStorageInterface.SetTokenSecret(value);
			}
		}

		/// <summary>
		/// Creates a hidden host object on first use; Awake then makes it persist across scenes and
		/// loads the key file.
		/// </summary>
		public static TwitterAPI Instance {
			get {
				if (_instance == null) {
					_instance = new GameObject ("TwitterAPI").AddComponent<TwitterAPI>();
				}
				return _instance;
			}
		}

		public bool IsAuthenticated() {
			if (!string.IsNullOrEmpty(oauthToken) && !string.IsNullOrEmpty(oauthTokenSecret)) {
				return true;
			}
			return false;
		}

		// Use this for initialization
		void Awake () {
			DontDestroyOnLoad (this);
			// Values in the file overwrite any access token already in PlayerPrefs, because the
			// setters write through to storage.
			ReadKeysFromFile ("twitterkeys.txt");
		}

		/// <summary>
		/// Expects "name:value" lines; spaces are stripped anywhere in the line, and a line with
		/// more than one colon is skipped because the split must give exactly two parts.
		/// </summary>
		void ReadKeysFromFile(string filename) {
			if (File.Exists (filename)) {
				string line;
				StreamReader theReader = new StreamReader(filename, Encoding.Default);
				using (theReader) {
					do {
						line = theReader.ReadLine();
						if (line != null) {
							if (line.Length == 0)
								continue; //skip empty lines
							if (line.Length >= 2 && line.StartsWith ("//"))
								continue; //skip commented lines
							//clear whitespace
							line = line.Replace (" ", string.Empty);
							//split line into key and value
							string[] entries = line.Split(':');
							if (entries.Length == 2) {
								string theKey = entries[0];
								string theValue = entries[1];
								switch (theKey) {
								case "consumerkey":
									oauthConsumerKey = theValue;
									break;
								case "consumersecret":
									oauthConsumerSecret = theValue;
									break;
								case "accesstoken":
									oauthToken = theValue;
									break;
								case "accesstokensecret":
									oauthTokenSecret = theValue;
									break;
								}
							}
						}
					} while (line != null);
				}
			}
		}

		/// <summary>
		/// A zero-length file gives zero parts, so lastChunkIndex is -1 and remainingBytes is 500
		/// KB; the copy then reads from offset -500 KB and throws.
		/// </summary>
		List<byte[]> ChunkFile(byte[] file) {
			int fileSizeBytes = file.Length;
			List<byte[]> FileChunks = new List<byte[]> ();

			// The float cast keeps the division from truncating: 1,200 KB / 500 KB rounds up to 3
			// parts rather than 2.
			int numberOfChunks = (int) Mathf.Ceil(fileSizeBytes / (float)CHUNKSIZE);
			//make all chunks except the last one
			for (int i = 0; i < (numberOfChunks - 1); i++) {
				var chunk = new byte[CHUNKSIZE];
				Buffer.BlockCopy(file, CHUNKSIZE * i, chunk, 0, CHUNKSIZE);
				FileChunks.Add(chunk);
			}
			//make the last chunk
			int lastChunkIndex = (numberOfChunks - 1);
			int remainingBytes = fileSizeBytes - CHUNKSIZE * lastChunkIndex;
			var lastChunk = new byte[remainingBytes];
			Buffer.BlockCopy(file, CHUNKSIZE * lastChunkIndex, lastChunk, 0, remainingBytes);
			FileChunks.Add(lastChunk);
			
			return FileChunks;
		}

		/// <summary>
		/// segment_index must match the part's position in the file, since the server joins parts
		/// by index.
		/// </summary>
		private WWWRequest BuildAppendRequest(byte[] chunk, string mediaId, int index) {
			var append = new WWWRequest("1.1/media/upload.json", HttpMethod.POST);
			append.AlwaysMultipart = true;
			append.AddBinaryData("media", chunk);
			append.AddParameter("command", TwitterUploadCommand.APPEND.ToString());
			append.AddParameter("media_id", mediaId);
			append.AddParameter("segment_index", index.ToString());
			return append;
		}

		public void DefaultOnComplete<T>(T response) where T : WWWResponse {
			if (response.Success()) {

			} else {
				Debug.LogError(response.Errors());
				Debug.LogError (response.StatusCode());
			}
		}

		public void DefaultOnCompleteMulti<T>(List<T> responses) where T : WWWResponse {
			foreach (var response in responses) {
				if (response.Success()) {
					
				} else {
					Debug.LogError(response.Errors());
					Debug.LogError (response.StatusCode());
				}
			}
		}

		/// <summary>
		/// Step one of the sign-in flow. Without a callback, a successful response opens the
		/// authorize page in the browser.
		/// </summary>
		public void RequestToken(Action<TwitterOAuthTokenResponse> onComplete = null) {		
			var client = new WWWClient(REST_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForRequestToken(oauthConsumerKey, oauthConsumerSecret);
			var request = new WWWRequest("oauth/request_token", HttpMethod.POST);
			
			StartCoroutine(client.Execute<TwitterOAuthTokenResponse>(request, response => {

				if (response.Success()) {
					// Kept so RequestAccessToken can sign the exchange of the verifier for the
					// lasting token.
					_temporaryOAuthToken = response.ContentAtKey("oauth_token");
					_temporaryOAuthTokenSecret = response.ContentAtKey("oauth_token_secret");
				} else {
					Debug.LogError(response.Errors());
				}
				
				if (onComplete != null) {
					onComplete(response);
				} else {
					//default behavior action is a redirect to the Twitter auth page
					if (response.Success()) {
						Application.OpenURL(response.GetAuthenticationUrl());
					}
				}
			}));
		}

		/// <summary>
		/// Call only after RequestToken has succeeded and the user has returned with the verifier.
		/// </summary>
		public void RequestAccessToken(string verifier, Action<TwitterOAuthTokenResponse> onComplete = null) {
			var client = new WWWClient(REST_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForAccessToken(oauthConsumerKey, oauthConsumerSecret, _temporaryOAuthToken, _temporaryOAuthTokenSecret, verifier);
			var request = new WWWRequest("oauth/access_token", HttpMethod.POST);
			
			StartCoroutine(client.Execute<TwitterOAuthTokenResponse>(request, response => {
				if (response.Success()) {
					// These setters persist the new pair, so IsAuthenticated is true from here on.
					oauthToken = response.ContentAtKey("oauth_token");
					oauthTokenSecret = response.ContentAtKey("oauth_token_secret");
				} else {
					Debug.LogError(response.Errors());
				}
				if (onComplete != null) {
					onComplete(response);
				} else if (response.Success()) {
					Verify(); 
				}
			}));
		}

		public void Verify(Action<TwitterRestResponse> onComplete = null) {
			var client = new WWWClient(REST_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			var request = new WWWRequest("1.1/account/verify_credentials.json", HttpMethod.GET);
			
			StartCoroutine(client.Execute<TwitterRestResponse>(request, onComplete ?? DefaultOnComplete));
		}

		public void UploadMedia(string mediaPath, Action<TwitterUploadMediaResponse> onComplete = null) {
			UploadMedia (File.ReadAllBytes (mediaPath), onComplete);
		}

		public void UploadMedia(byte[] file, Action<TwitterUploadMediaResponse> onComplete = null) {
			var client = new WWWClient(UPLOAD_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			
			var request = new WWWRequest("1.1/media/upload.json", HttpMethod.POST);
			request.AlwaysMultipart = true;
			request.AddBinaryData("media", file);

			StartCoroutine(client.Execute<TwitterUploadMediaResponse>(request, onComplete ?? DefaultOnComplete));
		}

		/// <summary>
		/// All files are read into memory before any request starts; one missing path throws before
		/// anything is uploaded.
		/// </summary>
		public void UploadMediaMulti(List<string> filePaths, Action<List<TwitterUploadMediaResponse>> onComplete = null) {
			var allFiles = new List<byte[]> ();
			foreach (var filePath in filePaths) {
				allFiles.Add (File.ReadAllBytes (filePath));
			}
			UploadMediaMulti (allFiles, onComplete);
		}

		public void UploadMediaMulti(List<byte[]> files, Action<List<TwitterUploadMediaResponse>> onComplete = null) {
			var client = new WWWClient(UPLOAD_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);

			var requests = new List<WWWRequest> ();
			foreach (var file in files) {
				var request = new WWWRequest("1.1/media/upload.json", HttpMethod.POST);
				request.AlwaysMultipart = true;
				request.AddBinaryData("media", file);
				requests.Add (request);
			}

			// Each single response goes to DefaultOnComplete; onComplete receives the whole list
			// at the end.
			StartCoroutine(client.Co_Execute_Multi<TwitterUploadMediaResponse>(requests, DefaultOnComplete, onComplete ?? DefaultOnCompleteMulti));
		}

		/// <summary>
		/// Builds an upload flow. This is intended for immpementing custom upload flows.
		/// The onFinalize is the first callback defined inside the upload flow that gets called after the initializer callback is done.
		/// This is intended to let the user control their own callbacks/chunking/etc.
		/// Should be passed as such in UploadMediaChunked.
		/// </summary>
		/// <param name="file">The byte array of the file requiring upload.</param>
		/// <param name="onFinalize">On finalize.</param>
		/// <returns>The build upload flow ready to be passed in UploadMediaChunked.</returns>
		public Action<TwitterUploadMediaResponse> DefaultBuildUploadFlow(byte[] file, Action<TwitterUploadMediaResponse> onFinalize = null) {
			// Runs as the INIT callback: on success it sends every part, and after the last part
			// it finalizes and reports to onFinalize. A failure at any step skips the later steps
			// and goes straight to onFinalize.
			Action<TwitterUploadMediaResponse> onInit = (initResponse) => {
				
				if (initResponse.Success()) {
					MonoBehaviour.print (initResponse.Content ());
					MonoBehaviour.print (initResponse.StatusCode ());
					// The id comes back as a string so its full value stays exact.
					string mediaId = (string) initResponse.ContainsAtKey ("media_id_string");
					
					Action<TwitterUploadMediaResponse> onAppendComplete = (appendResponse) => {
						if (appendResponse.Success()) {
							MonoBehaviour.print (appendResponse.Content ());
							MonoBehaviour.print (appendResponse.StatusCode ());
							UploadMediaChunked_Finalize(mediaId, onFinalize);
						} else {
							MonoBehaviour.print (appendResponse.Errors ());
							onFinalize.SafeCall(appendResponse);
						}
					};  //end onAppendComplete
					
					UploadMediaChunked_Append(file, mediaId, null, onAppendComplete);
					
				} else {
					Debug.LogError (initResponse.Errors ());
					onFinalize.SafeCall(initResponse);
				}
			}; //end onInit
			return onInit;
		}

		public void UploadMediaChunked(string mediaPath, Action<TwitterUploadMediaResponse> onFinalize = null) {
			Debug.Log ("uploading " + mediaPath);
			UploadMediaChunked (File.ReadAllBytes (mediaPath), onFinalize);
		}

		/// <summary>
		/// Upload media to Twitter using the default upload flow.
		/// In general, if the file is small enough, to use default or non chunked (UploadMedia) flow.
		/// Otherwise use this one.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="onFinalize">Sets the onFinalize delegate, triggered after the default flow has finalized.</param>
		public void UploadMediaChunked(byte[] file, Action<TwitterUploadMediaResponse> onFinalize = null) {
			UploadMediaChunked_Init(file, DefaultBuildUploadFlow(file, onFinalize));
		}

		/// <summary>
		/// Upload media to Twitter using a custom upload flow, built via delegates.
		/// The buildUploadFlow parameter should be a function that takes in a byte[] and an Action delegate and returns an Action delegate.
		/// The first action delegate should be defined as the action of the onFinalize, that triggers after the upload is complete and finalized via Twitter.
		/// This call triggers the passed in action, defining the base of the upload flow.
		/// Changes to the init callback should be made at the buildUploadFlow, in general (though it follows the same pattern as onFinalize).
		/// </summary>
		/// <param name="mediaPath">Path of the file.</param>
		/// <param name="buildUploadFlow">Build upload flow function.</param>
		public void UploadMediaChunked(string mediaPath, Func<byte[], Action<TwitterUploadMediaResponse>, Action<TwitterUploadMediaResponse>> buildUploadFlow = null) {
			UploadMediaChunked (File.ReadAllBytes (mediaPath), buildUploadFlow);
		}
		public void UploadMediaChunked(byte[] file, Func<byte[], Action<TwitterUploadMediaResponse>, Action<TwitterUploadMediaResponse>> buildUploadFlow = null) {
			// Passes null as onFinalize, so the default flow ends with no caller callback.
			buildUploadFlow = buildUploadFlow ?? DefaultBuildUploadFlow;
			UploadMediaChunked_Init(file, buildUploadFlow (file, null));
		}

		/// <summary>
		/// Upload Media Initializer function. Chunked part 1/3.
		/// If using the custom upload flow system, create an Action delegate that maps to the callback of this one.
		/// Should probably never need to call this method manually.
		/// Twitter will have error 400 if a media upload isn't initialized properly
		/// </summary>
		/// <param name="file">the file</param>
		/// <param name="onInit">the delegate that calls upon successful response. this delegate must contain the mediaID for the pending upload</param>
		public void UploadMediaChunked_Init(byte[] file, Action<TwitterUploadMediaResponse> onInit = null) {
			var client = new WWWClient(UPLOAD_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			
			var request = new WWWRequest("1.1/media/upload.json", HttpMethod.POST);
			request.AlwaysMultipart = true;
			request.AddParameter("command", TwitterUploadCommand.INIT.ToString());
			// The media type is fixed, so this INIT declares every file to be mp4 video whatever
			// it holds.
			request.AddParameter("media_type", "video/mp4");
			// Must equal the sum of all appended parts, or FINALIZE is refused.
			request.AddParameter("total_bytes", file.Length.ToString());

			//the callback that gets executed after the initial request is complete
			Action<TwitterUploadMediaResponse> _onInit = (initResponse) => {
				
				if (initResponse.Success()) {
					MonoBehaviour.print (initResponse.Content ());
					MonoBehaviour.print (initResponse.StatusCode ());
					string mediaId = (string) initResponse.ContainsAtKey ("media_id_string");
					UploadMediaChunked_Append(file, mediaId);				
				} else {
					Debug.LogError (initResponse.Errors ());
				}
			}; //end onInit

			Debug.Log ("executing init");
			
			// A caller-supplied onInit replaces _onInit entirely; it must start the append itself
			// with the returned media id.
			StartCoroutine(client.Execute<TwitterUploadMediaResponse>(request, onInit ?? _onInit));
		}

		/// <summary>
		/// Upload Media APPEND chunked part 2/3.
		/// The core of the chunked upload system that chunks up the file and sequentially uploads all the chunks in order of their index.
		/// Call UploadMediaChunked instead of this.
		/// </summary>
		/// <param name="file">The file to upload</param>
		/// <param name="mediaId">Media id for the upload chunks, gained from upload_media_init response</param>
		/// <param name="onAppend">The task to perform after the response. This is resused for every chunk for debugging/error catching purposes</param>
		public void UploadMediaChunked_Append(byte[] file, string mediaId, Action<TwitterUploadMediaResponse> onAppend = null, Action<TwitterUploadMediaResponse> onAppendComplete = null) {
			
			//chunk file
			List<byte[]> FileChunks = ChunkFile (file);
			
			//build list of requests
			List<WWWRequest> requests = new List<WWWRequest>();
			for (int i = 0; i < FileChunks.Count; i++) {
				requests.Add(BuildAppendRequest(FileChunks[i], mediaId, i));
			}
			
			var client = new WWWClient(UPLOAD_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			
			//for the callback at the end of the appends
			Action<TwitterUploadMediaResponse> _onAppendComplete = (appendResponse) => {
				
				if (appendResponse.Success()) {
					
					MonoBehaviour.print (appendResponse.Content ());
					MonoBehaviour.print (appendResponse.StatusCode ());
					UploadMediaChunked_Finalize(mediaId);
				} else {
					MonoBehaviour.print (appendResponse.Errors());
				}
				
			};  //end onAppendComplete


			// Parts are sent one after another in index order; onAppend sees each response and
			// onAppendComplete sees the last one.
			StartCoroutine (client.Execute_Multi<TwitterUploadMediaResponse> (requests, onAppend ?? DefaultOnComplete, onAppendComplete ?? _onAppendComplete)); // callback executed after last request
		}

		/// <summary>
		/// The final part of the upload chunked sequence. This tells Twitter the upload is complete.
		/// Until this is successfully executed, the media won't be finalized or usable.
		/// </summary>
		/// <param name="mediaId">Media identifier.</param>
		/// <param name="onFinalize">On finalize event. Stores the media id string for use in tweets.</param>
		public void UploadMediaChunked_Finalize(string mediaId, Action<TwitterUploadMediaResponse> onFinalize = null) {
			//form finalize request
			var client = new WWWClient(UPLOAD_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			
			var request = new WWWRequest("1.1/media/upload.json", HttpMethod.POST);
			request.AlwaysMultipart = true;
			request.AddParameter("command", TwitterUploadCommand.FINALIZE.ToString());
			request.AddParameter("media_id", mediaId);
			
			StartCoroutine(client.Execute<TwitterUploadMediaResponse>(request, onFinalize ?? DefaultOnComplete));
		}//end UploadMediaChunkedFinalize

		public void PostTweet(string status, string mediaId = null, Action<TwitterPostTweetResponse> onComplete = null) {
			var client = new WWWClient(REST_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			
			var request = new WWWRequest("1.1/statuses/update.json", HttpMethod.POST);
			//until parsing is fixed in unity, replace all brackets with square brackets
			status = status.Replace ("(", "[")
				.Replace (")", "]")
				.Replace ("*", "★");
			request.AddParameter("status", status);
			// Multiple ids must already be comma-joined in one string.
			if (mediaId != null) {
				request.AddParameter("media_ids", mediaId);
			}
			
			StartCoroutine(client.Execute<TwitterPostTweetResponse>(request, onComplete ?? DefaultOnComplete));
		}

		public void SearchTweets(string keywords, Action<TwitterRestResponse> onComplete = null) {
			var client = new WWWClient(REST_API_BASE_URL);
			client.Authenticator = OAuth1Authenticator.ForProtectedResource(oauthConsumerKey, oauthConsumerSecret, oauthToken, oauthTokenSecret);
			
			var request = new WWWRequest("1.1/search/tweets.json", HttpMethod.GET);

			request.AddParameter("q", keywords);
			// Asks for at most 100 results, sorted by popularity rather than time.
			request.AddParameter("count", "100");
			request.AddParameter ("result_type", "popular");
			
			StartCoroutine(client.Execute<TwitterRestResponse>(request, onComplete ?? DefaultOnComplete));
		}

		public static void ClearPlayerPrefsStorage()
		{
			OAuthStorageInterface.ClearPrefs();
		}
	}
}
