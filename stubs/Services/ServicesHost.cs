// Replacement for the outside web servers the game talks to (Twitter, the ascension API, the remote config): one local HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Services
{
	/// <summary>
	/// Listens on http://127.0.0.1:PORT/. The game's WWW sends https://HOST/PATH?Q to
	/// http://127.0.0.1:PORT/HOST/PATH?Q, so the first path segment names the outside server.
	/// Everything posted is kept in memory for the life of the host.
	/// </summary>
	public class ServicesHost
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly TwitterServer _twitter;
		private readonly AscensionServer _ascension;
		private readonly ConfigServer _config;
		private Thread _thread;

		public ServicesHost(int port, string configPath, string twitterKeysPath = null, string ascensionKeyPath = null)
		{
			BaseUrl = "http://127.0.0.1:" + port;
			_listener.Prefixes.Add(BaseUrl + "/");
			_config = new ConfigServer(configPath);
			_twitter = new TwitterServer(twitterKeysPath);
			_ascension = new AscensionServer(ascensionKeyPath);
		}

		public string BaseUrl { get; private set; }

		/// <summary>
		/// When set, one line per request is written here.
		/// </summary>
		public TextWriter Log { get; set; }

		public void Start()
		{
			_listener.Start();
			_thread = new Thread(Serve) { IsBackground = true };
			_thread.Start();
		}

		public void Stop()
		{
			_listener.Close();
			_thread.Join();
		}

		/// <summary>
		/// One request at a time, so the kept state needs no locks.
		/// </summary>
		private void Serve()
		{
			HttpListenerContext context;
			while ((context = Next()) != null)
			{
				Reply reply;
				string target = context.Request.RawUrl;
				try
				{
					var request = new Request(context.Request);
					target = request.Host + request.Path;
					reply = request.Host.EndsWith("twitter.com") ? _twitter.Handle(request)
						: request.Host == "ascension-api.example" ? _ascension.Handle(request)
						: request.Host == "firestore.googleapis.com" ? _config.Handle(request)
						: Reply.Json(404, Json.Object("error", "no service for host " + request.Host));
				}
				catch (Exception e)
				{
					reply = Reply.Json(500, Json.Object("error", e.Message));
				}
				if (Log != null) Log.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, target, reply.Status);
				try
				{
					reply.Send(context.Response);
				}
				catch (Exception)
				{
				}
			}
		}

		private HttpListenerContext Next()
		{
			try
			{
				return _listener.GetContext();
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Services.exe [PORT]; settings SERVICES_PORT, SERVICES_CONFIG, TWITTER_KEYS, ASCENSION_KEY.
		/// Runs until standard input closes or Ctrl-C.
		/// </summary>
		public static int Main(string[] args)
		{
			int port;
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERVICES_PORT");
			if (!int.TryParse(string.IsNullOrEmpty(portText) ? "8780" : portText, out port))
			{
				Console.Error.WriteLine("usage: Services.exe [PORT]");
				return 2;
			}

			var host = new ServicesHost(port,
				Setting("SERVICES_CONFIG", "stubs/Services/config.json"),
				Setting("TWITTER_KEYS", "player/bin/Debug/net48/twitterkeys.txt"),
				Setting("ASCENSION_KEY", "player/bin/Debug/net48/ascension.txt"));
			host.Log = Console.Out;
			host.Start();
			Console.WriteLine(host.BaseUrl);

			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
			stop.WaitOne();
			host.Stop();
			return 0;
		}

		private static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			string path = Path.GetFullPath(string.IsNullOrEmpty(value) ? fallback : value);
			Console.WriteLine("{0}: {1}{2}", name, path, File.Exists(path) ? string.Empty : " (missing)");
			return path;
		}
	}

	/// <summary>
	/// One incoming request: the outside host and path it was meant for, its query, and its body
	/// as url-encoded fields or multipart parts.
	/// </summary>
	public class Request
	{
		public readonly string Method, Host, Path, ContentType;
		public readonly WebHeaderCollection Headers = new WebHeaderCollection();
		public readonly byte[] Body;
		public readonly List<KeyValuePair<string, string>> Query = new List<KeyValuePair<string, string>>();
		public readonly List<KeyValuePair<string, string>> Form = new List<KeyValuePair<string, string>>();
		public readonly Dictionary<string, byte[]> Parts = new Dictionary<string, byte[]>();

		public Request(HttpListenerRequest request)
		{
			Method = request.HttpMethod;
			Headers.Add(request.Headers);
			ContentType = request.ContentType ?? string.Empty;
			string raw = request.RawUrl;
			int question = raw.IndexOf('?');
			string path = question < 0 ? raw : raw.Substring(0, question);
			int slash = path.IndexOf('/', 1);
			Host = Uri.UnescapeDataString(slash < 0 ? path.Substring(1) : path.Substring(1, slash - 1)).ToLowerInvariant();
			Path = slash < 0 ? "/" : Uri.UnescapeDataString(path.Substring(slash));
			if (question >= 0)
			{
				ParsePairs(raw.Substring(question + 1), false, Query);
			}

			using (var memory = new MemoryStream())
			{
				request.InputStream.CopyTo(memory);
				Body = memory.ToArray();
			}
			if (ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
			{
				ParsePairs(Encoding.UTF8.GetString(Body), true, Form);
			}
			else if (ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				ParseMultipart();
			}
		}

		/// <summary>
		/// A parameter from the query, the url-encoded form or a multipart part, in that order.
		/// </summary>
		public string Param(string name)
		{
			byte[] part;
			var pair = Query.Concat(Form).FirstOrDefault(item => item.Key == name);
			return pair.Key != null ? pair.Value : Parts.TryGetValue(name, out part) ? Encoding.UTF8.GetString(part) : null;
		}

		/// <summary>
		/// A query decodes %XX only; a form body also reads '+' as a space.
		/// </summary>
		private static void ParsePairs(string text, bool plusIsSpace, List<KeyValuePair<string, string>> into)
		{
			foreach (string piece in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] item = (plusIsSpace ? piece.Replace('+', ' ') : piece).Split(new[] { '=' }, 2);
				into.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(item[0]), item.Length > 1 ? Uri.UnescapeDataString(item[1]) : string.Empty));
			}
		}

		/// <summary>
		/// Splits the body on its boundary; each part's name comes from its Content-Disposition.
		/// Latin-1 maps bytes to chars one to one, so binary parts come back unchanged.
		/// </summary>
		private void ParseMultipart()
		{
			int at = ContentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at < 0) return;
			string boundary = "--" + ContentType.Substring(at + 9).Split(';')[0].Trim().Trim('"');
			Encoding latin1 = Encoding.GetEncoding(28591);
			foreach (string piece in latin1.GetString(Body).Split(new[] { boundary }, StringSplitOptions.None).Skip(1).TakeWhile(part => !part.StartsWith("--")))
			{
				int headerEnd = piece.IndexOf("\r\n\r\n", StringComparison.Ordinal), contentEnd = piece.EndsWith("\r\n") ? piece.Length - 2 : piece.Length;
				var name = Regex.Match(headerEnd < 0 ? string.Empty : piece.Substring(0, headerEnd), "name=\"([^\"]*)\"", RegexOptions.IgnoreCase);
				if (name.Success) Parts[name.Groups[1].Value] = latin1.GetBytes(piece.Substring(headerEnd + 4, Math.Max(0, contentEnd - headerEnd - 4)));
			}
		}
	}

	public class Reply
	{
		public int Status;
		public string ContentType;
		public byte[] Body = new byte[0];

		public static Reply Json(int status, string json)
		{
			return Text(status, "application/json; charset=utf-8", json);
		}

		public static Reply Text(int status, string contentType, string text)
		{
			return new Reply { Status = status, ContentType = contentType, Body = text == null ? new byte[0] : Encoding.UTF8.GetBytes(text) };
		}

		public void Send(HttpListenerResponse response)
		{
			response.StatusCode = Status;
			if (Status == 401)
			{
				// Twitter's own reason phrase, which the game's WWWResponse.StatusCode knows.
				response.StatusDescription = "Authorization Required";
			}
			// A 204 still says its length, or Mono's listener breaks the next request on the connection.
			response.ContentLength64 = Status == 204 ? 0 : Body.Length;
			if (Status != 204)
			{
				response.ContentType = ContentType;
				response.OutputStream.Write(Body, 0, Body.Length);
			}
			response.Close();
		}
	}

	/// <summary>
	/// The remote config: the Firestore document read with GET .../documents/config/version. It is
	/// made from a flat JSON object in a file, read again on every request: each member becomes a
	/// typed field (stringValue, booleanValue, integerValue, doubleValue or nullValue).
	/// </summary>
	public class ConfigServer
	{
		private readonly string _path;

		public ConfigServer(string path)
		{
			_path = path;
		}

		public Reply Handle(Request request)
		{
			string name = request.Path.StartsWith("/v1/") ? request.Path.Substring(4) : request.Path;
			var members = File.Exists(_path) ? Json.ParseFlatObject(File.ReadAllText(_path)) : null;
			if (request.Method != "GET" || !name.StartsWith("projects/") || !name.EndsWith("/documents/config/version") || members == null)
			{
				string message = members == null ? _path + " is missing or not a flat JSON object" : "Document \"" + name + "\" not found.";
				return Reply.Json(404, Json.Object("error", new Json.Raw(Json.Object("code", 404, "message", message, "status", "NOT_FOUND"))));
			}

			var fields = new List<object>();
			foreach (var member in members)
			{
				object value = member.Value;
				fields.Add(member.Key);
				fields.Add(new Json.Raw(value == null ? Json.Object("nullValue", null) : value is string ? Json.Object("stringValue", value)
					: value is bool ? Json.Object("booleanValue", value) : value is long ? Json.Object("integerValue", value.ToString())
					: Json.Object("doubleValue", value)));
			}
			string time = File.GetLastWriteTimeUtc(_path).ToString("yyyy-MM-dd'T'HH:mm:ss.ffffff'Z'");
			return Reply.Json(200, Json.Object("name", name, "fields", new Json.Raw(Json.Object(fields.ToArray())), "createTime", time, "updateTime", time));
		}
	}
}
