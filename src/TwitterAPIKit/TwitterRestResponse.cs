/*
 * Parses the response body and the error text as JSON on first access and caches both
 * dictionaries; success needs the base check plus an exact status code that subclasses can change
 * through SuccessStatus.
 */
using System;
using System.Collections;
using System.Net;
using WWWKit;
using UnityEngine;
using MiniJSON;

namespace TwitterAPIKit {
	public class TwitterRestResponse : WWWResponse {

		private IDictionary _ResponseContent;
		public IDictionary ResponseContent {
			get {
				if (_ResponseContent == null) {
					_ResponseContent = (IDictionary)Json.Deserialize(Content());
				}
				return _ResponseContent;
			}
		}

		private IDictionary _ErrorsContent;
		public IDictionary ErrorsContent {
			get {
				if (_ErrorsContent == null) {
					_ErrorsContent = (IDictionary)Json.Deserialize(Errors());
				}
				return _ErrorsContent;
			}
		}

		/// <summary>
		/// Defaults to 200 OK; TwitterUploadMediaResponse swaps in another code for each chunked
		/// command.
		/// </summary>
		protected HttpStatusCode SuccessStatus = HttpStatusCode.OK;

		public override bool Success() {
			if (!base.Success()) {
				return false;
			}
			return StatusCode() == SuccessStatus;
		}

		/// <summary>
		/// When the base reports no error text, the body is returned instead, so ErrorsContent then
		/// parses the body.
		/// </summary>
		public override string Errors() {
			if (base.Errors() == null) {
				return this.Content(); //workaround for twitter fetching accounts to be blank
			}
			return base.Errors();
		}
		
		public object ContainsAtKey(string key) {
			if(ResponseContent.Contains(key)) {
				return ResponseContent[key];
			}
			return null;
		}
		public object ErrorsContentAtKey(string key) {
			if(ErrorsContent.Contains(key)) {
				return ErrorsContent[key];
			}
			return null;
		}

	}
}
