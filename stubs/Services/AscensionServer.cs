// Replacement for the ascension server (ascension-api.example): counts signed ascensions per code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Services
{
	/// <summary>
	/// POST /api/users/NAME/ascend with a JSON body of string values. The Chao-Hash header must be
	/// the base64 HMAC-SHA256, under the key in ascension.txt (its first line that is not empty and
	/// not a "//" comment), of the body's values joined in key order; the signed "path" must be the
	/// one requested. The answer is {"name": NAME, "ascensions": COUNT}.
	/// </summary>
	public class AscensionServer
	{
		private const string Prefix = "/api/users/", Suffix = "/ascend";
		private readonly string _keyPath;
		private readonly Dictionary<string, int> _ascensions = new Dictionary<string, int>();

		public AscensionServer(string keyPath)
		{
			_keyPath = keyPath;
		}

		public Reply Handle(Request request)
		{
			string path = request.Path;
			if (!path.StartsWith(Prefix) || !path.EndsWith(Suffix) || path.Length < Prefix.Length + Suffix.Length)
			{
				return Error(404, "not found");
			}
			if (request.Method != "POST")
			{
				return Error(405, "POST only");
			}
			string name = path.Substring(Prefix.Length, path.Length - Prefix.Length - Suffix.Length);
			string key = ReadKey();
			if (key == null)
			{
				return Error(500, "no ascension key on the server");
			}

			var members = Json.ParseFlatObject(Encoding.UTF8.GetString(request.Body));
			if (members == null || members.Any(pair => !(pair.Value is string)))
			{
				return Error(400, "the body must be a JSON object of strings");
			}
			var body = members.ToDictionary(pair => pair.Key, pair => (string)pair.Value);
			string message = string.Concat(body.OrderBy(pair => pair.Key).Select(pair => pair.Value));
			string expected;
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
			{
				expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(message)));
			}
			string signedPath;
			if (request.Headers["Chao-Hash"] != expected || (body.TryGetValue("path", out signedPath) && signedPath != path))
			{
				return Error(401, "bad Chao-Hash");
			}
			if (name.Length == 0 || name.Length > 5 || !name.All(c => char.IsLetterOrDigit(c) && !char.IsLower(c)))
			{
				return Error(400, "a name is 1 to 5 upper-case letters and digits");
			}

			int count;
			_ascensions.TryGetValue(name, out count);
			_ascensions[name] = ++count;
			return Reply.Json(200, Json.Object("name", name, "ascensions", count));
		}

		private string ReadKey()
		{
			if (_keyPath == null || !File.Exists(_keyPath)) return null;
			return File.ReadAllLines(_keyPath).Select(line => line.Trim()).FirstOrDefault(line => line.Length > 0 && !line.StartsWith("//"));
		}

		private static Reply Error(int status, string message)
		{
			return Reply.Json(status, Json.Object("error", message));
		}
	}
}
