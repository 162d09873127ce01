/*
 * Reads an OAuth token endpoint reply as query-string pairs, cached on first access, and counts it
 * successful only when the base check passes and both oauth_token and oauth_token_secret are
 * present.
 */
using System.Collections.Generic;
using WWWKit;

namespace TwitterAPIKit {
	public class TwitterOAuthTokenResponse : WWWResponse {

		private Dictionary<string, string> _ResponseContent;
		public Dictionary<string, string> ResponseContent {
			get {
				if (_ResponseContent == null) {
					_ResponseContent = QueryStringToDictionary ();
				}
				return _ResponseContent;
			}
		}
		public override bool Success() {
			if (!base.Success()) {
				return false;
			}
			return GetOAuthToken() != null && ResponseContent.ContainsKey ("oauth_token_secret");
		}
		
		public string ContentAtKey(string key) {
			if(ResponseContent.ContainsKey(key)) {
				return ResponseContent[key];
			}
			return null;
		}

		public string GetOAuthToken() {
			return ContentAtKey ("oauth_token");
		}

		/// <summary>
		/// Returns null when no token came back, so a failed request yields no authorize URL.
		/// </summary>
		public string GetAuthenticationUrl() {
			var oAuthToken = GetOAuthToken ();
			if (oAuthToken == null) {
				return null;
			}
			return "https://api.twitter.com/oauth/authorize?oauth_token=" + oAuthToken;
		}
	}
}
