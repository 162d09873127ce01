/*
 * Wraps a finished Unity WWW query together with the request that produced it, and exposes error
 * state, body text, JSON, form-encoded pairs, status and headers. WWWClient creates it with the
 * parameterless constructor and then calls Init, which subclasses can override along with Success
 * and Errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using MiniJSON;
using UnityEngine;

namespace WWWKit
{
	public class WWWResponse
	{
		protected WWW _query;
		
		protected WWWRequest _request;
		
		public WWWResponse() {}

		public WWWResponse(WWW query, WWWRequest request)
		{
			_query = query;
			_request = request;
		}

		public virtual void Init(WWW query, WWWRequest request)
		{
			_query = query;
			_request = request;
		}

		public virtual bool Success()
		{
			return _query.error == null;
		}

		public virtual string Errors()
		{
			return _query.error;
		}

		public string Content()
		{
			return _query.text;
		}

		/// <summary>
		/// The top-level JSON value must be an object, because an array makes the cast throw.
		/// </summary>
		public IDictionary ContentJson()
		{
			return (IDictionary) Json.Deserialize(_query.text);
		}

		/// <summary>
		/// Splits on '&amp;' and then on '=', keeping only pieces with exactly one '=' and leaving
		/// values unescaped. For example, "a=1&amp;b=2=3&amp;c" gives {a:"1"}, and a repeated key
		/// keeps its last value.
		/// </summary>
		public Dictionary<string, string> QueryStringToDictionary()
		{
			var resp = _query.text;

			var responseDictionary = new Dictionary<string, string>();
			var split = resp.Split('&');
			foreach (var responseData in split)
			{
				var kvSplit = responseData.Split('=');
				if (kvSplit.Length == 2)
				{
					var key = kvSplit[0];
					var value = kvSplit[1];
					responseDictionary[key] = value;
				}
			}

			return responseDictionary;
		}
		
		/// <summary>
		/// Only these exact STATUS lines, in the form the engine reports them ("HTTP/1.1 200 OK"),
		/// are recognised. Any other text returns Ambiguous.
		/// </summary>
		public HttpStatusCode StatusCode()
		{
			switch (Header("STATUS"))
			{
				case "HTTP/1.1 100 Continue":
					return HttpStatusCode.Continue;
				case "HTTP/1.1 200 OK":
					return HttpStatusCode.OK;
				case "HTTP/1.1 201 Created":
					return HttpStatusCode.Created;
				case "HTTP/1.1 202 Accepted":
					return HttpStatusCode.Accepted;
				case "HTTP/1.1 204 No Content":
					return HttpStatusCode.NoContent;
				case "HTTP/1.1 401 Authorization Required":
					return HttpStatusCode.Unauthorized;
				case "HTTP/1.1 403 Forbidden":
					return HttpStatusCode.Forbidden;
				case "HTTP/1.1 404 Not Found":
					return HttpStatusCode.NotFound;
			}
			return HttpStatusCode.Ambiguous;
		}

		public string Header(string key)
		{
			// Upper-casing the key means lookups match only headers stored under upper-case keys.
			key = key.ToUpper();
			return _query.responseHeaders.ContainsKey(key) ? _query.responseHeaders[key] : null;
		}

		public Dictionary<string, string> Headers()
		{
			return _query.responseHeaders;
		}
	}
}
