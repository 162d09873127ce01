using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 checks for stored hashes: the hash of the UTF-8 input as lower-case hex.
/// </summary>
public static class CryptoUtil
{
	public static string GetMd5Hash(string input)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
			StringBuilder hex = new StringBuilder();
			foreach (byte b in data)
			{
				hex.Append(b.ToString("x2"));
			}
			return hex.ToString();
		}
	}

	/// <summary>
	/// Compares without regard to case, so upper-case stored hashes match too.
	/// </summary>
	public static bool VerifyMd5Hash(string input, string hash)
	{
		return string.Equals(GetMd5Hash(input), hash, StringComparison.OrdinalIgnoreCase);
	}
}
