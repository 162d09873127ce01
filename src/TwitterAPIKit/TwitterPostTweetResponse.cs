/*
 * Treats a tweet post as successful only when the JSON reply, beyond the REST checks, holds both
 * id_str and user, and builds the tweet's web URL from the user's screen_name and that id.
 */
using System.Collections.Generic;

namespace TwitterAPIKit {
	public class TwitterPostTweetResponse : TwitterRestResponse {
		public override bool Success() {
			if (!base.Success()) {
				return false;
			}
			return ContainsAtKey("id_str") != null && ContainsAtKey("user") != null;
		}
		
		public string GetTweetIdStr() {
			if (ContainsAtKey("id_str") != null) { 
				return (string)ContainsAtKey("id_str");
			}
			return null;
		}
		
		public string GetScreenName() {
			if (ContainsAtKey("user") != null) { 
				Dictionary<string, object> user = (Dictionary<string, object>)ContainsAtKey("user");
				return (string)user["screen_name"];
			}
			return null;
		}
		
		public string GetTweetUrl() {
			return "http://twitter.com/"+GetScreenName()+"/status/"+GetTweetIdStr();

		} //end GetTweetUrl
	} //end class
}
