using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Reads the game's remote config, a Firestore document, and keeps the update notice, the wrap
/// party link and the default tweet texts it holds. Until an answer comes every value stays empty
/// and no update is reported.
/// </summary>
public class UpdateController : MonoBehaviour
{
	/// <summary>
	/// This build's version; an update is reported when the config's latestVersion is newer.
	/// </summary>
	public const string GameVersion = "1.0";

	private const string ConfigUrl = "https://firestore.googleapis.com/v1/projects/game-remote-config/databases/(default)/documents/config/version";

	private static UpdateController _instance;

	/// <summary>
	/// Created on first use and kept alive across scene loads.
	/// </summary>
	public static UpdateController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("UpdateController").AddComponent<UpdateController>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public bool UpdateAvailable { get; private set; }
	public string UpdateVersionDescription { get; private set; }
	public string UpdateVersionUrl { get; private set; }
	public string DefaultWrapPartyUrl { get; private set; }
	public string TwitterDefaultVideoTweet { get; private set; }
	public string TwitterDefaultImageTweet { get; private set; }

	private void Awake()
	{
		UpdateVersionDescription = string.Empty;
		UpdateVersionUrl = string.Empty;
		DefaultWrapPartyUrl = string.Empty;
		TwitterDefaultVideoTweet = string.Empty;
		TwitterDefaultImageTweet = string.Empty;
	}

	/// <summary>
	/// Fetches the config and calls back once the request ends, answered or not. A failed request
	/// leaves every value as it was.
	/// </summary>
	public void RetrieveVersionUpdates(Action onComplete)
	{
		StartCoroutine(Co_RetrieveVersionUpdates(onComplete));
	}

	private IEnumerator Co_RetrieveVersionUpdates(Action onComplete)
	{
		WWW www = new WWW(ConfigUrl);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
			ReadConfig(www.text);
		else
			Debug.Log("remote config not reached: " + www.error);

		onComplete.SafeCall();
	}

	/// <summary>
	/// Reads a Firestore document: {"fields": {"latestVersion": {"stringValue": "1.1"}, ...}}.
	/// Fields that are missing read as empty text.
	/// </summary>
	private void ReadConfig(string json)
	{
		var document = Json.Deserialize(json) as Dictionary<string, object>;
		if (document == null || !document.ContainsKey("fields"))
			return;

		var fields = document["fields"] as Dictionary<string, object>;
		if (fields == null)
			return;

		string latestVersion = GetString(fields, "latestVersion");
		UpdateAvailable = IsNewerVersion(latestVersion, GameVersion);
		UpdateVersionDescription = GetString(fields, "updateDescription");
		UpdateVersionUrl = GetString(fields, "updateUrl");
		DefaultWrapPartyUrl = GetString(fields, "wrapPartyUrl");
		TwitterDefaultVideoTweet = GetString(fields, "twitterVideoTweet");
		TwitterDefaultImageTweet = GetString(fields, "twitterImageTweet");
	}

	private static string GetString(Dictionary<string, object> fields, string name)
	{
		object field;
		if (!fields.TryGetValue(name, out field))
			return string.Empty;

		var value = field as Dictionary<string, object>;
		object text;
		if (value == null || !value.TryGetValue("stringValue", out text) || text == null)
			return string.Empty;

		return text.ToString();
	}

	/// <summary>
	/// Compares dotted numbers, e.g. "1.10" is newer than "1.9". Text that is not a version never
	/// counts as newer.
	/// </summary>
	private static bool IsNewerVersion(string remote, string local)
	{
		Version remoteVersion, localVersion;
		if (Version.TryParse(remote, out remoteVersion) && Version.TryParse(local, out localVersion))
			return remoteVersion > localVersion;
		return false;
	}
}
