/*
 * Sends signed "ascend" requests for a sanitized name to a fixed API and hands the finished WWW to
 * a callback. Ascend builds an options map holding the name and the URL path, then DoRequest signs
 * it and sends it. The signature is an HMAC-SHA256, keyed with the static key, over the option
 * values sorted by key. The request body is a JSON object built from the same options. SetKey must
 * run before any authenticated request, and the lazily created Instance survives scene loads.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;


public class AscensionService : MonoBehaviour
{
    private const string HASH_HEADER = "Chao-Hash";
    private const string baseUrl = "http://ascension-api.example";

    private static string key;

    /// <summary>
    /// Stores the HMAC key in a static field, so every instance signs with the last key set.
    /// </summary>
    public static void SetKey(string k)
    {
        key = k;
    }


    public List<string> ignore = new List<string>();

    private static AscensionService _instance;

    public static AscensionService Instance
    {
        get
        {
            if (_instance == null)
            {
                // Creates a host object the first time it is accessed, so callers never place this
                // component in a scene themselves.
                _instance = new GameObject("AscensionService").AddComponent<AscensionService>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void Ascend(string inputName, Action<WWW> onComplete = null)
    {
        var options = new Dictionary<string, string>();
        inputName = SanitizeName(inputName);
        options["name"] = inputName;
        options["path"] = "/api/users/" + inputName + "/ascend";

        DoRequest(options, true, onComplete);
    }

    /// <summary>
    /// Upper-cases the input and keeps letters and digits until maxChars is reached. For example,
    /// "ab-c12x9" becomes "AB-C12", from which the first five kept characters give "ABC12". Null or
    /// empty input gives an empty string.
    /// </summary>
    public static string SanitizeName(string inputName, int maxChars = 5)
    {
        // check if name is null or empty
        if (string.IsNullOrEmpty(inputName))
            return string.Empty;
        
        // Make name upper case because we only want chao codes that are upper case
        inputName = inputName.ToUpper();

        //only get the characters we want
        string sanitized = string.Empty;

        for (int i = 0; i < inputName.Length && sanitized.Length < maxChars; i++)
        {
            char c = inputName[i];
            if (char.IsLetterOrDigit(c))
            {
                sanitized += c;
            }
        }

        return sanitized;
    }


    protected void DefaultOnComplete(WWW response)
    {
        if (response.error == null)
        {
            Debug.Log("WWW Ok!: " + response.text);
        }
        else
        {
            Debug.Log("WWW Error: " + response.error);
        }
    }

    protected string GenerateMessage(Dictionary<string, string> options)
    {
        string message = string.Empty;

        // Sorting by key makes the signed message independent of dictionary order. With keys
        // "name"="ABC" and "path"="/api/users/ABC/ascend", the message is
        // "ABC/api/users/ABC/ascend".
        var sortedOptions = from pair in options orderby pair.Key ascending select pair;

        foreach (KeyValuePair<string, string> pair in sortedOptions)
        {
            if (!ignore.Contains(pair.Key))
            {
                message += pair.Value;
            }
        }

        return message;
    }

    protected void DoRequest(Dictionary<string, string> options, bool useAuth, Action<WWW> onComplete = null)
    {
        string url = baseUrl + options["path"];
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] hash = null;

        if (useAuth)
        {
            // The HMAC input is built by GenerateMessage, not taken from the JSON body, so it
            // skips keys listed in ignore and does not follow the body's key order.
            byte[] keyBytes = encoding.GetBytes(key);
            byte[] messageBytes = encoding.GetBytes(GenerateMessage(options));
            using (HMACSHA256 hmac = new HMACSHA256(keyBytes)) {
                hash = hmac.ComputeHash(messageBytes);
            }
        }

        //build json request body
        string body = "{";
        foreach (KeyValuePair<string, string> pair in options)
        {
            if (!ignore.Contains(pair.Key))
            {
                body += "\"" + pair.Key + "\": \"" + pair.Value + "\",";
            }
        }
        // Drops the trailing comma that the loop leaves after the last pair.
        body = body.Substring(0, body.Length - 1);
        body += "}";

        var headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        if (hash != null)
        {
            headers[HASH_HEADER] = Convert.ToBase64String(hash);
        }

        print(url);
        // Passing post data makes WWW send a POST. DefaultOnComplete only logs the result when no
        // callback is given.
        StartCoroutine(WaitForRequest(new WWW(url, encoding.GetBytes(body), headers), onComplete == null ? DefaultOnComplete : onComplete));
    }

	protected IEnumerator WaitForRequest(WWW www, Action<WWW> callback) {
		// wait until WWW query is done
		yield return www;
		// The WWW is disposed right after the callback returns, so callbacks must read what they
		// need from it before returning.
		callback(www);
		www.Dispose();
    }
}
