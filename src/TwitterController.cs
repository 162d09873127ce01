using System;
using System.Collections;
using System.IO;
using TwitterAPIKit;
using UnityEngine;

/// <summary>
/// Posts pictures and movies through TwitterAPI, and loads movies for playback. A scene that posts
/// holds one, so the app's consumer key and secret are read when the scene starts, before the
/// player connects an account; the static calls make a hidden one when the scene has none.
/// </summary>
public class TwitterController : MonoBehaviour
{
	/// <summary>
	/// Sits next to the game's executable: "consumerkey:KEY" and "consumersecret:SECRET" lines,
	/// lines starting with "//" are comments, spaces are ignored.
	/// </summary>
	private const string KeysFileName = "twitterkeys.txt";

	private static TwitterController _instance;

	private static TwitterController Instance
	{
		get
		{
			if (_instance == null)
			{
				new GameObject("TwitterController").AddComponent<TwitterController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Goes through Instance first, so the keys have been read before any request is signed.
	/// </summary>
	private static TwitterAPI Api
	{
		get { return Instance != null ? TwitterAPI.Instance : null; }
	}

	private void Awake()
	{
		_instance = this;
		ReadConsumerKeys(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, KeysFileName));
	}

	private static void ReadConsumerKeys(string path)
	{
		if (!File.Exists(path))
		{
			Debug.LogWarning("no " + path + ": Twitter will refuse every request");
			return;
		}

		foreach (string fileLine in File.ReadAllLines(path))
		{
			string line = fileLine.Replace(" ", string.Empty);
			string[] entries = line.Split(':');
			if (line.StartsWith("//") || entries.Length != 2)
			{
				continue;
			}

			if (entries[0] == "consumerkey")
			{
				TwitterAPI.SetConsumerKey(entries[1]);
			}
			else if (entries[0] == "consumersecret")
			{
				TwitterAPI.SetConsumerSecret(entries[1]);
			}
		}
	}

	/// <summary>
	/// One simple media/upload of the file, then statuses/update with the media id. onComplete
	/// gets false when either step fails.
	/// </summary>
	public static void UploadPictureAndPostTweet(string path, string text, Action<bool> onComplete)
	{
		Api.UploadMedia(path, (uploadResponse) =>
		{
			if (!uploadResponse.Success())
			{
				Debug.LogError("picture upload failed: " + uploadResponse.Errors());
				onComplete.SafeCall(false);
				return;
			}

			PostTweet(text, uploadResponse.GetMediaIdString(), onComplete);
		});
	}

	/// <summary>
	/// Twitter takes H.264 MP4 video only, so the AVI is converted by ffmpeg first (into the same
	/// folder, with an .mp4 extension), then sent in INIT/APPEND/FINALIZE chunks and posted.
	/// </summary>
	public static void ConvertAndPostAviVideoTweet(string path, string text, Action<bool> onComplete)
	{
		string mp4Path = Path.ChangeExtension(path, ".mp4");
		// H.264 in yuv420p needs even frame sizes, so odd sizes are cut down by one pixel.
		string arguments = string.Format("-nostdin -y -loglevel error -i \"{0}\" -vf \"scale=trunc(iw/2)*2:trunc(ih/2)*2\" -c:v libx264 -pix_fmt yuv420p \"{1}\"", path, mp4Path);

		if (!MovieMakerGameController.RunFfmpeg(arguments))
		{
			onComplete.SafeCall(false);
			return;
		}

		Action<TwitterUploadMediaResponse> onFinalize = (finalizeResponse) =>
		{
			if (!finalizeResponse.Success())
			{
				Debug.LogError("video upload failed: " + finalizeResponse.Errors());
				onComplete.SafeCall(false);
				return;
			}

			PostTweet(text, finalizeResponse.GetMediaIdString(), onComplete);
		};
		Api.UploadMediaChunked(mp4Path, onFinalize);
	}

	/// <summary>
	/// Loads a movie (a file:// or http URL) and hands over its texture once it can play. A failed
	/// load is logged and never calls back.
	/// </summary>
	public static void LoadMovie(string url, Action<MovieTexture> onLoaded)
	{
		Instance.StartCoroutine(Co_LoadMovie(url, onLoaded));
	}

	private static IEnumerator Co_LoadMovie(string url, Action<MovieTexture> onLoaded)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error != null)
		{
			Debug.LogError("could not load movie " + url + ": " + www.error);
			yield break;
		}

		MovieTexture movie = www.movie;
		while (!movie.isReadyToPlay)
		{
			yield return null;
		}
		onLoaded(movie);
	}

	private static void PostTweet(string text, string mediaId, Action<bool> onComplete)
	{
		Api.PostTweet(text, mediaId, (response) =>
		{
			if (response.Success())
			{
				Debug.Log("tweet posted: " + response.GetTweetUrl());
			}
			else
			{
				Debug.LogError("tweet failed: " + response.Errors());
			}
			onComplete.SafeCall(response.Success());
		});
	}
}
