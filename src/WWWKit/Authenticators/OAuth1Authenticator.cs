using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace WWWKit.Authenticators
{
	/// <summary>
	/// Signs requests with OAuth 1.0a HMAC-SHA1 (RFC 5849). One factory per leg of the PIN flow:
	/// request token, access token, then every call made for the signed-in account.
	/// </summary>
	public class OAuth1Authenticator
	{
		private string _consumerKey;
		private string _consumerSecret;
		private string _token;
		private string _tokenSecret;
		private string _callback;
		private string _verifier;

		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static OAuth1Authenticator ForRequestToken(string consumerKey, string consumerSecret)
		{
			// "oob" asks for the PIN flow: the authorize page shows a PIN instead of redirecting.
			return new OAuth1Authenticator { _consumerKey = consumerKey, _consumerSecret = consumerSecret, _callback = "oob" };
		}

		/// <summary>
		/// The verifier is the PIN; the request is signed with the request token's secret.
		/// </summary>
		public static OAuth1Authenticator ForAccessToken(string consumerKey, string consumerSecret, string token, string tokenSecret, string verifier)
		{
			return new OAuth1Authenticator { _consumerKey = consumerKey, _consumerSecret = consumerSecret, _token = token, _tokenSecret = tokenSecret, _verifier = verifier };
		}

		public static OAuth1Authenticator ForProtectedResource(string consumerKey, string consumerSecret, string token, string tokenSecret)
		{
			return new OAuth1Authenticator { _consumerKey = consumerKey, _consumerSecret = consumerSecret, _token = token, _tokenSecret = tokenSecret };
		}

		/// <summary>
		/// Builds the Authorization header value. The query string of url is left out of the base
		/// URL: the caller passes the same pairs in parameters, which are signed together with the
		/// oauth_* values, sorted by encoded name then encoded value.
		/// </summary>
		public string BuildAuthenticationHeader(string url, string method, Dictionary<string, string> parameters)
		{
			var oauthParameters = new Dictionary<string, string>();
			oauthParameters["oauth_consumer_key"] = _consumerKey;
			oauthParameters["oauth_nonce"] = Guid.NewGuid().ToString("N");
			oauthParameters["oauth_signature_method"] = "HMAC-SHA1";
			oauthParameters["oauth_timestamp"] = ((long)(DateTime.UtcNow - UnixEpoch).TotalSeconds).ToString();
			oauthParameters["oauth_version"] = "1.0";
			if (_callback != null) oauthParameters["oauth_callback"] = _callback;
			if (_token != null) oauthParameters["oauth_token"] = _token;
			if (_verifier != null) oauthParameters["oauth_verifier"] = _verifier;

			var pairs = new List<string>();
			foreach (var parameter in oauthParameters)
			{
				pairs.Add(PercentEncode(parameter.Key) + "=" + PercentEncode(parameter.Value));
			}
			foreach (var parameter in parameters)
			{
				pairs.Add(PercentEncode(parameter.Key) + "=" + PercentEncode(parameter.Value));
			}
			// Encoded names never hold '=', so sorting "name=value" strings orders by name, then value.
			pairs.Sort(string.CompareOrdinal);

			string baseString = method.ToUpperInvariant() + "&" + PercentEncode(NormalizeUrl(url)) + "&" + PercentEncode(string.Join("&", pairs.ToArray()));
			string key = PercentEncode(_consumerSecret) + "&" + PercentEncode(_tokenSecret);

			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
			{
				oauthParameters["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
			}

			var headerParts = new List<string>();
			foreach (var parameter in oauthParameters)
			{
				headerParts.Add(PercentEncode(parameter.Key) + "=\"" + PercentEncode(parameter.Value) + "\"");
			}
			headerParts.Sort(string.CompareOrdinal);
			return "OAuth " + string.Join(", ", headerParts.ToArray());
		}

		/// <summary>
		/// Scheme and host in lower case, the port only when it is not the scheme's default, no query
		/// or fragment: "HTTPS://Api.Twitter.com:443/a?b=1" gives "https://api.twitter.com/a".
		/// </summary>
		private static string NormalizeUrl(string url)
		{
			var uri = new Uri(url);
			string port = uri.IsDefaultPort ? string.Empty : ":" + uri.Port;
			return uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + port + uri.AbsolutePath;
		}

		/// <summary>
		/// RFC 3986 encoding of the UTF-8 bytes: only A-Z, a-z, 0-9, '-', '.', '_' and '~' stay as
		/// they are, everything else becomes %XX in upper-case hex, so a space is "%20" and "★" is
		/// "%E2%98%85". Null encodes as the empty string.
		/// </summary>
		private static string PercentEncode(string value)
		{
			if (value == null) return string.Empty;

			var builder = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value))
			{
				char c = (char)b;
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
				{
					builder.Append(c);
				}
				else
				{
					builder.Append('%').Append(b.ToString("X2"));
				}
			}
			return builder.ToString();
		}
	}
}
