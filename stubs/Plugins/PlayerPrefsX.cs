// Stand-in for PlayerPrefsX (third-party PlayerPrefs extension): bools and float arrays kept in PlayerPrefs.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue;
	}

	// Stored as one string of round-trip numbers separated by ';'.
	public static void SetFloatArray(string key, float[] values)
	{
		var parts = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join(";", parts));
	}

	public static float[] GetFloatArray(string key)
	{
		string text = PlayerPrefs.GetString(key, "");
		if (text.Length == 0)
		{
			return new float[0];
		}
		return Array.ConvertAll(text.Split(';'), s => float.Parse(s, CultureInfo.InvariantCulture));
	}
}
