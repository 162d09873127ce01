// Replacement for the Twitter servers (api.twitter.com, upload.twitter.com): PIN sign-in, media upload, posting and search, OAuth 1.0a checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Services
{
	/// <summary>
	/// The app's consumer key and secret come from the twitterkeys.txt the game reads
	/// ("consumerkey:KEY" and "consumersecret:SECRET" lines), read again on every request.
	/// Tokens, media and tweets are kept in memory.
	/// </summary>
	public class TwitterServer
	{
		private class Token
		{
			public string Secret, Pin, ScreenName;
			public bool IsAccess;
		}

		private class Media
		{
			public long Id, TotalBytes;
			public string Type, Owner;
			public byte[] Bytes;
			public readonly SortedDictionary<int, byte[]> Segments = new SortedDictionary<int, byte[]>();
		}

		private class Tweet
		{
			public long Id;
			public string Text, ScreenName;
			public DateTime Created;
			public List<Media> Media;
		}

		private readonly string _keysPath;
		private readonly Dictionary<string, Token> _tokens = new Dictionary<string, Token>();
		private readonly Dictionary<long, Media> _media = new Dictionary<long, Media>();
		private readonly List<Tweet> _tweets = new List<Tweet>();
		private readonly List<string> _users = new List<string>();
		private readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();
		/// <summary>
		/// Ids here are small numbers counted up from this value and shared by media and tweets,
		/// unlike Twitter's large time-based ids.
		/// </summary>
		private long _lastId = 1000000;

		public TwitterServer(string keysPath)
		{
			_keysPath = keysPath;
		}

		public Reply Handle(Request request)
		{
			string route = request.Method + " " + request.Host + request.Path;
			if (route == "GET api.twitter.com/oauth/authorize")
			{
				return Authorize(request);
			}

			var keys = ReadKeys();
			var oauth = ParseAuthorization(request.Headers["Authorization"]);
			string tokenName = oauth == null ? null : Value(oauth, "oauth_token");
			Token token = null;
			if (oauth == null || !keys.ContainsKey("consumersecret") || Value(keys, "consumerkey") != Value(oauth, "oauth_consumer_key"))
			{
				return Error(401, 32, "Could not authenticate you.");
			}
			if (tokenName != null && !_tokens.TryGetValue(tokenName, out token))
			{
				return Error(401, 89, "Invalid or expired token.");
			}
			if (Value(oauth, "oauth_signature") != Signature(request, oauth, keys["consumersecret"], token == null ? string.Empty : token.Secret))
			{
				return Error(401, 32, "Could not authenticate you.");
			}

			if (route == "POST api.twitter.com/oauth/request_token")
			{
				string requestToken = NewSecret(), requestSecret = NewSecret();
				_tokens[requestToken] = new Token { Secret = requestSecret };
				return Reply.Text(200, "text/html; charset=utf-8", "oauth_token=" + requestToken + "&oauth_token_secret=" + requestSecret + "&oauth_callback_confirmed=true");
			}
			if (route == "POST api.twitter.com/oauth/access_token")
			{
				return AccessToken(token, tokenName, Value(oauth, "oauth_verifier"));
			}
			if (token == null || !token.IsAccess)
			{
				return Error(401, 89, "Invalid or expired token.");
			}
			switch (route)
			{
				case "GET api.twitter.com/1.1/account/verify_credentials.json":
					return Reply.Json(200, User(token.ScreenName));
				case "POST upload.twitter.com/1.1/media/upload.json":
					return Upload(request, token);
				case "POST api.twitter.com/1.1/statuses/update.json":
					return PostTweet(request, token);
				case "GET api.twitter.com/1.1/search/tweets.json":
					return Search(request);
			}
			return Error(404, 34, "Sorry, that page does not exist.");
		}

		/// <summary>
		/// The page the player's browser opens: it shows the PIN for the request token. An optional
		/// screen_name picks the account the token is granted for (default "player").
		/// </summary>
		private Reply Authorize(Request request)
		{
			Token token;
			if (!_tokens.TryGetValue(request.Param("oauth_token") ?? string.Empty, out token) || token.IsAccess)
			{
				return Reply.Text(404, "text/html; charset=utf-8", "<html><body><p>This page is no longer valid: the request token is unknown or used.</p></body></html>");
			}
			token.Pin = token.Pin ?? (BitConverter.ToUInt32(RandomBytes(4), 0) % 10000000).ToString("D7");
			// The screen_name query parameter picks the account with no sign-in, unlike
			// twitter.com, which makes the user log in before showing a PIN.
			token.ScreenName = request.Param("screen_name") ?? token.ScreenName ?? "player";
			return Reply.Text(200, "text/html; charset=utf-8", "<html><body><h1>Authorize app</h1><p>Signed in as @" + token.ScreenName
				+ ".</p><p>Return to the app and enter this PIN to complete the authorization:</p><p><code id=\"oauth_pin\">" + token.Pin + "</code></p></body></html>");
		}

		/// <summary>
		/// A wrong PIN keeps the request token, so the player may try again; the right one uses it up.
		/// </summary>
		private Reply AccessToken(Token requestToken, string requestTokenName, string verifier)
		{
			if (requestToken == null || requestToken.IsAccess || requestToken.Pin == null || requestToken.Pin != verifier)
			{
				return Reply.Text(401, "text/plain", "Error processing your OAuth request: Invalid oauth_verifier parameter");
			}
			_tokens.Remove(requestTokenName);
			string name = requestToken.ScreenName, accessToken = UserId(name) + "-" + NewSecret(), accessSecret = NewSecret();
			_tokens[accessToken] = new Token { Secret = accessSecret, ScreenName = name, IsAccess = true };
			return Reply.Text(200, "text/html; charset=utf-8", "oauth_token=" + accessToken + "&oauth_token_secret=" + accessSecret + "&user_id=" + UserId(name) + "&screen_name=" + name);
		}

		/// <summary>
		/// Without a command the "media" part is one whole file (200). Chunked: INIT (202) opens an
		/// upload of total_bytes, APPEND (204) keeps part segment_index, FINALIZE (201) joins the
		/// parts in index order and checks that they add up to total_bytes.
		/// </summary>
		private Reply Upload(Request request, Token token)
		{
			string command = request.Param("command");
			byte[] part = null;
			Media media;
			long number = 0;
			int index;
			if (command == null || command == "INIT")
			{
				bool whole = command == null;
				if (whole ? !request.Parts.TryGetValue("media", out part) : !long.TryParse(request.Param("total_bytes"), out number) || number <= 0 || request.Param("media_type") == null)
				{
					return Error(400, 38, whole ? "media parameter is missing." : "total_bytes or media_type parameter is missing.");
				}
				media = new Media { Id = ++_lastId, Owner = token.ScreenName, Type = whole ? ImageType(part) : request.Param("media_type"), Bytes = whole ? part : null, TotalBytes = whole ? part.Length : number };
				_media[media.Id] = media;
				return whole ? Reply.Json(200, MediaJson(media)) : Reply.Json(202, Json.Object("media_id", media.Id, "media_id_string", media.Id.ToString(), "expires_after_secs", 86400));
			}
			if (!long.TryParse(request.Param("media_id"), out number) || !_media.TryGetValue(number, out media) || media.Owner != token.ScreenName || media.Bytes != null)
			{
				return Error(400, 324, "Invalid media_id.");
			}
			if (command == "APPEND")
			{
				if (!int.TryParse(request.Param("segment_index"), out index) || index < 0 || index > 999 || !request.Parts.TryGetValue("media", out part))
				{
					return Error(400, 38, "segment_index or media parameter is missing.");
				}
				media.Segments[index] = part;
				return new Reply { Status = 204 };
			}
			if (command != "FINALIZE")
			{
				return Error(400, 38, "Invalid command " + command + ".");
			}
			byte[] joined = media.Segments.Values.SelectMany(segment => segment).ToArray();
			if (media.Segments.Count == 0 || media.Segments.Keys.Last() != media.Segments.Count - 1 || joined.Length != media.TotalBytes)
			{
				return Error(400, 324, "Segments do not add up to provided total file size.");
			}
			media.Bytes = joined;
			media.Segments.Clear();
			return Reply.Json(201, MediaJson(media));
		}

		private Reply PostTweet(Request request, Token token)
		{
			string status = request.Param("status");
			// Length counts UTF-16 code units, unlike Twitter, which weighs characters (a URL
			// counts as 23, many CJK characters as two).
			if (string.IsNullOrEmpty(status) || status.Length > 280)
			{
				return string.IsNullOrEmpty(status) ? Error(400, 170, "Missing required parameter: status.") : Error(403, 186, "Tweet needs to be a bit shorter.");
			}
			var attached = new List<Media>();
			foreach (string idText in (request.Param("media_ids") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				long id;
				Media media;
				if (!long.TryParse(idText.Trim(), out id) || !_media.TryGetValue(id, out media) || media.Bytes == null || media.Owner != token.ScreenName)
				{
					return Error(400, 324, "Invalid media_id " + idText + ".");
				}
				attached.Add(media);
			}
			var tweet = new Tweet { Id = ++_lastId, Text = status, ScreenName = token.ScreenName, Created = DateTime.UtcNow, Media = attached };
			_tweets.Add(tweet);
			return Reply.Json(200, TweetJson(tweet));
		}

		/// <summary>
		/// Every word of q must appear in the text, case ignored. Newest first, at most count
		/// (default 15, at most 100).
		/// </summary>
		private Reply Search(Request request)
		{
			string query = request.Param("q");
			int count;
			if (string.IsNullOrEmpty(query))
			{
				return Error(400, 25, "Query parameters are missing.");
			}
			string[] words = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Words are matched as plain case-ignored substrings, so search operators such as OR,
			// quotes or from: are not understood as the real search API does.
			var found = _tweets.AsEnumerable().Reverse().Where(tweet => words.All(word => tweet.Text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0))
				.Take(int.TryParse(request.Param("count"), out count) && count > 0 ? Math.Min(count, 100) : 15).ToList();
			return Reply.Json(200, Json.Object("statuses", new Json.Raw(Json.Array(found.Select(TweetJson))),
				"search_metadata", new Json.Raw(Json.Object("count", found.Count, "query", query))));
		}

		private static string ImageType(byte[] bytes)
		{
			return bytes.Length < 4 ? "application/octet-stream" : bytes[0] == 0x89 && bytes[1] == 'P' ? "image/png" : bytes[0] == 0xFF && bytes[1] == 0xD8 ? "image/jpeg"
				: bytes[0] == 'G' && bytes[1] == 'I' ? "image/gif" : "application/octet-stream";
		}

		private static string MediaJson(Media media)
		{
			string kind = media.Type.StartsWith("video/") ? "video" : "image";
			return Json.Object("media_id", media.Id, "media_id_string", media.Id.ToString(), "size", media.Bytes.Length, "expires_after_secs", 86400,
				kind, new Json.Raw(Json.Object(kind + "_type", media.Type)));
		}

		private string TweetJson(Tweet tweet)
		{
			var media = tweet.Media.Select(item => Json.Object("id", item.Id, "id_str", item.Id.ToString(), "type", item.Type.StartsWith("video/") ? "video" : "photo",
				"media_url_https", "https://pbs.twimg.com/media/" + item.Id));
			return Json.Object("created_at", tweet.Created.ToString("ddd MMM dd HH:mm:ss '+0000' yyyy", CultureInfo.InvariantCulture),
				"id", tweet.Id, "id_str", tweet.Id.ToString(), "text", tweet.Text, "user", new Json.Raw(User(tweet.ScreenName)),
				"entities", new Json.Raw(Json.Object("media", new Json.Raw(Json.Array(media)))));
		}

		private string User(string screenName)
		{
			long id = UserId(screenName);
			return Json.Object("id", id, "id_str", id.ToString(), "name", screenName, "screen_name", screenName, "statuses_count", _tweets.Count(tweet => tweet.ScreenName == screenName));
		}

		private long UserId(string screenName)
		{
			if (!_users.Contains(screenName)) _users.Add(screenName);
			// Ids follow the order in which names first appear here, starting at 100, so an
			// account's id can differ between runs, unlike Twitter, where it is fixed.
			return 100 + _users.IndexOf(screenName);
		}

		private byte[] RandomBytes(int count)
		{
			var bytes = new byte[count];
			_random.GetBytes(bytes);
			return bytes;
		}

		private string NewSecret()
		{
			return string.Concat(RandomBytes(20).Select(b => b.ToString("x2")));
		}

		private static Reply Error(int status, int code, string message)
		{
			return Reply.Json(status, Json.Object("errors", new Json.Raw(Json.Array(new[] { Json.Object("code", code, "message", message) }))));
		}

		private static string Value(Dictionary<string, string> map, string key)
		{
			string value;
			return map.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>
		/// The same "name:value" lines the game reads: spaces dropped, "//" comments skipped.
		/// </summary>
		private Dictionary<string, string> ReadKeys()
		{
			var keys = new Dictionary<string, string>();
			foreach (string line in _keysPath != null && File.Exists(_keysPath) ? File.ReadAllLines(_keysPath) : new string[0])
			{
				string[] entries = line.Replace(" ", string.Empty).Split(':');
				if (!entries[0].StartsWith("//") && entries.Length == 2) keys[entries[0]] = entries[1];
			}
			return keys;
		}

		/// <summary>
		/// OAuth k="v", k2="v2" with percent-encoded names and values; null when not OAuth.
		/// </summary>
		private static Dictionary<string, string> ParseAuthorization(string header)
		{
			if (header == null || !header.StartsWith("OAuth ", StringComparison.OrdinalIgnoreCase)) return null;
			var values = new Dictionary<string, string>();
			foreach (string item in header.Substring(6).Split(',').Where(item => item.Contains("=")))
			{
				int equals = item.IndexOf('=');
				values[Uri.UnescapeDataString(item.Substring(0, equals).Trim())] = Uri.UnescapeDataString(item.Substring(equals + 1).Trim().Trim('"'));
			}
			return values;
		}

		/// <summary>
		/// RFC 5849 HMAC-SHA1 over the method, the original https://HOST/PATH and the sorted oauth_*,
		/// query and url-encoded form parameters (multipart fields are not signed).
		/// </summary>
		private static string Signature(Request request, Dictionary<string, string> oauth, string consumerSecret, string tokenSecret)
		{
			var pairs = oauth.Where(pair => pair.Key != "oauth_signature" && pair.Key != "realm").Concat(request.Query).Concat(request.Form)
				.Select(pair => Encode(pair.Key) + "=" + Encode(pair.Value)).ToList();
			pairs.Sort(string.CompareOrdinal);
			string baseString = request.Method.ToUpperInvariant() + "&" + Encode("https://" + request.Host + request.Path) + "&" + Encode(string.Join("&", pairs));
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret))))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
			}
		}

		private static string Encode(string value)
		{
			var builder = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
			{
				bool plain = (b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') || (b >= '0' && b <= '9') || b == '-' || b == '.' || b == '_' || b == '~';
				builder.Append(plain ? ((char)b).ToString() : "%" + b.ToString("X2"));
			}
			return builder.ToString();
		}
	}
}
