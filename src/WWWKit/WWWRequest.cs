/*
 * Holds one request's path, HTTP verb, text parameters and named binary parts for WWWClient to
 * send. AlwaysMultipart makes WWWClient force a multipart body and leave the parameters out of the
 * OAuth signature.
 */
using System.Collections.Generic;

namespace WWWKit
{
	public class WWWRequest
	{
		public bool AlwaysMultipart = false;
		
		public WWWRequest(string path, HttpMethod verb)
		{
			Path = path;
			Verb = verb;
			Parameters = new Dictionary<string, string>();
			BinaryData = new Dictionary<string, byte[]>();
		}

		public string Path { get; set; }

		public HttpMethod Verb { get; set; }

		public Dictionary<string, string> Parameters { get; set; }

		public Dictionary<string, byte[]> BinaryData { get; set; }

		/// <summary>
		/// Dictionary.Add throws on a duplicate key.
		/// </summary>
		public void AddParameter(string key, string value)
		{
			Parameters.Add(key, value);
		}

		public string GetParameter(string key)
		{
			return Parameters.ContainsKey(key) ? Parameters[key] : null;
		}

		public void AddBinaryData(string key, byte[] data)
		{
			BinaryData.Add(key, data);
		}
	}
}
