/*
 * Builds Unity WWW requests from WWWRequest objects and runs them as coroutines, wrapping each
 * finished query in a caller-chosen WWWResponse subtype. Setup turns a request into a URL, a body
 * and headers, adding an OAuth1 Authorization header. The Execute methods call Setup, yield the
 * stored _query until it finishes, then Init a response for the callbacks. Because _query is a
 * single field, each client runs one request at a time, and the list variants send their requests
 * strictly in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MiniJSON;
using UnityEngine;
using WWWKit.Authenticators;

namespace WWWKit
{
	public class WWWClient
	{
		public WWWClient(string url)
		{
			BaseUrl = url;
		}
		
		public string BaseUrl { get; set; }
		
		private WWW _query;
		
		private WWWForm _form;
		
		public OAuth1Authenticator Authenticator { get; set; }

		/// <summary>
		/// Joins the pairs as escaped key=value separated by '&amp;', then trims the trailing
		/// '&amp;'; {a:"1", b:"x y"} gives "a=1&amp;b=x%20y". It needs at least one pair, so Setup
		/// calls it only when Parameters is non-empty.
		/// </summary>
		private string ParamDictionaryToString(Dictionary<string, string> paramsDictionary)
		{
			var builder = new StringBuilder();

            foreach (var param in paramsDictionary)
            {
                builder.Append(string.Format("{0}={1}&", Uri.EscapeDataString(param.Key), Uri.EscapeDataString(param.Value)));
            }

            return builder.ToString().Substring(0, builder.Length - 1);
		}
		
		private void Setup(WWWRequest request)
		{
            var url = BaseUrl + request.Path;
			var headers = new Dictionary<string, string>();

			byte[] data = null;

            if (request.Verb == HttpMethod.POST)
            {
                _form = new WWWForm();
				
				// Weird hack. If we dont add binary data, WWW will not send it as a multipart request.
				if (request.Parameters.Count == 0) _form.AddBinaryData("binary", new byte[1]);
				// With AlwaysMultipart set and no real binary parts, a one-byte placeholder part
				// keeps the body multipart.
				if (request.AlwaysMultipart && request.BinaryData.Count == 0)
				{
					_form.AddBinaryData("binary", new byte[1]);
				}
				
                foreach (var param in request.BinaryData)
                {
                    _form.AddBinaryData(param.Key, param.Value);
                }

                foreach (var param in request.Parameters)
                {
                    _form.AddField(param.Key, param.Value);
                }
				
				// Copies the form's own headers, including its multipart Content-Type, into the
				// request headers; Authorization is set afterwards.
				foreach (DictionaryEntry entry in _form.headers)
				{
					headers[Convert.ToString(entry.Key)] = Convert.ToString(entry.Value);
				}
				
				data = _form.data;
            }
            else if (request.Verb == HttpMethod.GET)
            {
				// Add the params to URL
                if (request.Parameters.Count > 0) url = url + "?" + ParamDictionaryToString(request.Parameters);
            }
            else
            {
                throw new Exception("Unsupported HTTP Method " + request.Verb);
            }
			
			// Authenticator must be set before any request is sent. The signed URL includes the
			// GET query string, and AlwaysMultipart requests are signed with an empty parameter
			// set.
			headers["Authorization"] = Authenticator.BuildAuthenticationHeader(url, request.Verb.ToString(), !request.AlwaysMultipart ? request.Parameters : new Dictionary<string, string>());

			_query = new WWW(url, data, headers);
		}

		public IEnumerator Execute<T>(WWWRequest request, Action<T> onComplete) where T : WWWResponse, new()
		{
			Setup(request);

			yield return _query;

			var response = new T();
			response.Init(_query, request);
			onComplete(response);
		}
		
		public IEnumerator Execute_Multi<T>(List<WWWRequest> requests, Action<T> onCompleteRequest, Action<T> onCompleteMulti) where T : WWWResponse, new()
		{
			foreach (var request in requests)
			{
				Setup(request);

				yield return _query;

				var response = new T();
				response.Init(_query, request);
				onCompleteRequest(response);
			}
			
			var responseFinal = new T();
			responseFinal.Init(_query, requests[requests.Count - 1]);
			
			onCompleteMulti(responseFinal);
		}
		
		public IEnumerator Co_Execute_Multi<T>(List<WWWRequest> requests, Action<T> onCompleteRequest, Action<List<T>> onCompleteMulti) where T : WWWResponse, new()
		{
			var responses = new List<T>();
			foreach (var request in requests)
			{
				Setup(request);

				yield return _query;

				var response = new T();
				response.Init(_query, request);
				onCompleteRequest(response);
				responses.Add(response);
			}

			onCompleteMulti(responses);
		}
	}
}
