// Stand-in for the Unity engine: WWW as real HTTP (or file://) on a background thread, with the GAME_SERVICES host mapping, and WWWForm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		volatile bool done;
		byte[] body = new byte[0];
		string err;
		Dictionary<string, string> received = new Dictionary<string, string>();
		HttpWebRequest request;
		MovieTexture movieTexture;

		public WWW(string url) : this(url, (byte[])null, null) { }

		// Post data makes a POST; without it the request is a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			new Thread(() => Run(postData, headers)) { IsBackground = true }.Start();
		}

		public string url { get; private set; }

		// A coroutine waiting on the request resumes on the next frame after it ends, so runs repeat.
		internal bool Finish() { SpinWait.SpinUntil(() => done, 60000); return true; }
		public string error { get { return done ? err : null; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return done ? received : new Dictionary<string, string>(); } }

		// Video is not decoded: the movie is a placeholder named after the file.
		public MovieTexture movie
		{
			get { return movieTexture ?? (movieTexture = new MovieTexture { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]) }); }
		}

		public void Dispose()
		{
			HttpWebRequest r = request;
			if (!done && r != null)
			{
				r.Abort();
			}
		}

		static bool Local(string host) { return host == "localhost" || host == "127.0.0.1"; }

		// http(s)://HOST[:port]/PATH?Q of a non-local host becomes GAME_SERVICES/HOST/PATH?Q when the setting is present.
		internal static string Map(string url)
		{
			string services = Environment.GetEnvironmentVariable("GAME_SERVICES");
			int s = url.IndexOf("://", StringComparison.Ordinal);
			if (string.IsNullOrEmpty(services) || !url.StartsWith("http", StringComparison.OrdinalIgnoreCase) || s < 0)
			{
				return url;
			}
			string rest = url.Substring(s + 3);
			int e = rest.IndexOfAny(new[] { '/', '?', '#' });
			string authority = e < 0 ? rest : rest.Substring(0, e), tail = e < 0 ? "" : rest.Substring(e);
			string host = authority.Substring(authority.LastIndexOf('@') + 1).Split(':')[0].ToLowerInvariant();
			if (Local(host))
			{
				return url;
			}
			return services.TrimEnd('/') + "/" + host + (tail.StartsWith("/") ? tail : "/" + tail);
		}

		void Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var target = new Uri(Map(url));
				if (target.IsFile)
				{
					if (!File.Exists(target.LocalPath))
					{
						err = "Couldn't open file " + target.LocalPath;
						return;
					}
					body = File.ReadAllBytes(target.LocalPath);
					return;
				}
				HttpWebRequest req = request = (HttpWebRequest)WebRequest.Create(target);
				if (Local(target.Host))
				{
					req.Proxy = null;
					req.KeepAlive = false;
				}
				req.Method = postData != null ? "POST" : "GET";
				req.ServicePoint.Expect100Continue = false;
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						switch (h.Key.ToLowerInvariant())
						{
							case "content-type": req.ContentType = h.Value; break;
							case "user-agent": req.UserAgent = h.Value; break;
							case "accept": req.Accept = h.Value; break;
							case "content-length": break;
							default: req.Headers[h.Key] = h.Value; break;
						}
					}
				}
				if (postData != null)
				{
					if (req.ContentType == null)
					{
						req.ContentType = "application/x-www-form-urlencoded";
					}
					req.ContentLength = postData.Length;
					using (Stream s = req.GetRequestStream())
					{
						s.Write(postData, 0, postData.Length);
					}
				}
				HttpWebResponse res;
				try
				{
					res = (HttpWebResponse)req.GetResponse();
				}
				catch (WebException we) when (we.Response is HttpWebResponse)
				{
					res = (HttpWebResponse)we.Response;
				}
				using (res)
				{
					var h = new Dictionary<string, string>();
					foreach (string k in res.Headers.AllKeys)
					{
						h[k.ToUpperInvariant()] = res.Headers[k];
					}
					int code = (int)res.StatusCode;
					h["STATUS"] = "HTTP/" + res.ProtocolVersion + " " + code + " " + res.StatusDescription;
					var ms = new MemoryStream();
					using (Stream s = res.GetResponseStream())
					{
						s.CopyTo(ms);
					}
					body = ms.ToArray();
					received = h;
					if (code < 200 || code >= 300)
					{
						err = code + " " + res.StatusDescription;
					}
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			finally
			{
				done = true;
			}
		}
	}

	// Fields are sent url-encoded; once binary data is added, the whole form is multipart/form-data.
	public class WWWForm
	{
		readonly List<string> names = new List<string>(), files = new List<string>(), types = new List<string>();
		readonly List<byte[]> values = new List<byte[]>();
		readonly string boundary = "UnityFormBoundary" + Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			bool png = contents.Length > 8 && contents[0] == 0x89 && contents[1] == 'P' && contents[2] == 'N' && contents[3] == 'G';
			multipart = true;
			Add(fieldName, contents, fileName ?? fieldName + (png ? ".png" : ".dat"), mimeType ?? (png ? "image/png" : "application/octet-stream"));
		}

		void Add(string name, byte[] value, string file, string type)
		{
			names.Add(name);
			values.Add(value);
			files.Add(file);
			types.Add(type);
		}

		public Hashtable headers
		{
			get
			{
				var h = new Hashtable();
				h["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				for (int i = 0; i < names.Count; i++)
				{
					if (!multipart)
					{
						Write(ms, (i > 0 ? "&" : "") + Escape(Encoding.UTF8.GetBytes(names[i])) + "=" + Escape(values[i]));
						continue;
					}
					Write(ms, "--" + boundary + "\r\n");
					Write(ms, files[i] == null
						? "Content-Type: text/plain; charset=\"utf-8\"\r\nContent-Disposition: form-data; name=\"" + names[i] + "\"\r\n\r\n"
						: "Content-Disposition: form-data; name=\"" + names[i] + "\"; filename=\"" + files[i] + "\"\r\nContent-Type: " + types[i] + "\r\n\r\n");
					ms.Write(values[i], 0, values[i].Length);
					Write(ms, "\r\n");
				}
				if (multipart)
				{
					Write(ms, "--" + boundary + "--\r\n");
				}
				return ms.ToArray();
			}
		}

		static void Write(MemoryStream ms, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			ms.Write(b, 0, b.Length);
		}

		static string Escape(byte[] bytes)
		{
			var sb = new StringBuilder();
			foreach (byte b in bytes)
			{
				char c = (char)b;
				if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || c == '-' || c == '_' || c == '.' || c == '~')
				{
					sb.Append(c);
				}
				else
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}
}
