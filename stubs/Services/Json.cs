// Replacement for the outside web servers (Twitter, ascension API, remote config): the small JSON writer and reader they share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Services
{
	public static class Json
	{
		/// <summary>
		/// Text that is already JSON and is written as it is.
		/// </summary>
		public class Raw
		{
			public readonly string Text;

			public Raw(string text)
			{
				Text = text;
			}
		}

		private static readonly Regex FlatObject = new Regex("^\\s*\\{(?:\\s*(\"(?:[^\"\\\\]|\\\\.)*\")\\s*:\\s*(\"(?:[^\"\\\\]|\\\\.)*\"|true|false|null|-?[0-9.eE+-]+)\\s*,?)*\\s*\\}\\s*$");

		/// <summary>
		/// An object from name, value, name, value...; values are null, string, bool, numbers or Raw.
		/// </summary>
		public static string Object(params object[] pairs)
		{
			var builder = new StringBuilder("{");
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				builder.Append(i > 0 ? "," : string.Empty).Append(Quote((string)pairs[i])).Append(':');
				object value = pairs[i + 1];
				builder.Append(value == null ? "null" : value is Raw ? ((Raw)value).Text : value is string ? Quote((string)value)
					: value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			return builder.Append('}').ToString();
		}

		public static string Array(IEnumerable<string> rawItems)
		{
			return "[" + string.Join(",", rawItems) + "]";
		}

		public static string Quote(string text)
		{
			var builder = new StringBuilder("\"");
			foreach (char c in text)
			{
				if (c == '"' || c == '\\') builder.Append('\\').Append(c);
				else if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
				else builder.Append(c);
			}
			return builder.Append('"').ToString();
		}

		/// <summary>
		/// A flat object (no nested objects or arrays) to strings, bools, longs, doubles and nulls,
		/// in the order written; null when the text is not one.
		/// </summary>
		public static List<KeyValuePair<string, object>> ParseFlatObject(string text)
		{
			Match match = FlatObject.Match(text);
			if (!match.Success) return null;
			var members = new List<KeyValuePair<string, object>>();
			for (int i = 0; i < match.Groups[1].Captures.Count; i++)
			{
				string value = match.Groups[2].Captures[i].Value;
				long whole;
				double number;
				object parsed = value[0] == '"' ? Unquote(value) : value == "null" ? null : value == "true" || value == "false" ? (object)(value == "true")
					: long.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole) ? whole
					: double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : null;
				members.Add(new KeyValuePair<string, object>(Unquote(match.Groups[1].Captures[i].Value), parsed));
			}
			return members;
		}

		private static string Unquote(string quoted)
		{
			return Regex.Replace(quoted.Substring(1, quoted.Length - 2), "\\\\(u[0-9a-fA-F]{4}|.)", escape =>
			{
				string code = escape.Groups[1].Value;
				switch (code[0])
				{
					case 'u': return ((char)Convert.ToInt32(code.Substring(1), 16)).ToString();
					case 'n': return "\n";
					case 'r': return "\r";
					case 't': return "\t";
					case 'b': return "\b";
					case 'f': return "\f";
					default: return code;
				}
			});
		}
	}
}
