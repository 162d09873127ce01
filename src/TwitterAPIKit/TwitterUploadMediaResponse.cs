/*
 * Tags each upload response with its request's command parameter, then applies the matching
 * expected status and body check. A request with no command, as in a one-shot upload, stays
 * UNCHUNKED and needs 200 plus a media_id_string. INIT expects 202 and FINALIZE 201, both also
 * needing media_id_string, while APPEND expects 204 and checks no body.
 */
using System;
using UnityEngine;
using WWWKit;
using WWWKit.Authenticators;

namespace TwitterAPIKit {
	public class TwitterUploadMediaResponse : TwitterRestResponse {

		protected TwitterUploadCommand UploadCommand = TwitterUploadCommand.UNCHUNKED;
		#region implemented abstract members of WWWResponse
		public override void Init (UnityEngine.WWW query, WWWRequest request)
		{
			base.Init (query, request);

			string commandParameter = _request.GetParameter ("command");
			if (commandParameter != null) {
				// Enum.Parse throws unless the command text exactly names a TwitterUploadCommand
				// member, which the ToString values sent for INIT, APPEND and FINALIZE do.
				UploadCommand = (TwitterUploadCommand) Enum.Parse (typeof(TwitterUploadCommand), commandParameter);
				switch (UploadCommand) {
				case TwitterUploadCommand.INIT:
					SuccessStatus = System.Net.HttpStatusCode.Accepted;
					break;
				case TwitterUploadCommand.APPEND:
					SuccessStatus = System.Net.HttpStatusCode.NoContent;
					break;
				case TwitterUploadCommand.FINALIZE:
					SuccessStatus = System.Net.HttpStatusCode.Created;
					break;
				default:
					break;
				}
			
			}

		}

		public override bool Success ()
		{
			if (!base.Success()) {
				return false;
			}
			switch (UploadCommand) {
			case TwitterUploadCommand.INIT:
				return ContainsAtKey("media_id_string") != null;
			case TwitterUploadCommand.APPEND:
				return true;
			case TwitterUploadCommand.FINALIZE:
				return ContainsAtKey("media_id_string") != null;
			case TwitterUploadCommand.UNCHUNKED:
				return ContainsAtKey("media_id_string") != null;
			default:
				return false;
			}
		}
		#endregion
		public string GetMediaIdString() {
			if (ContainsAtKey("media_id_string") != null) {
				return (string)ContainsAtKey("media_id_string");
			}
			return null;
		} //end GetMediaIdString
	} //end class

}
