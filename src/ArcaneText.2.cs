using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static font cache shared by every text field for the life of the domain.
/// </summary>
public static class ArcaneText {
	static Dictionary<string, ArcaneFont> fonts = new Dictionary<string, ArcaneFont>();



	public static void AddFont (ArcaneFont arcaneFont) {
		fonts.Add(arcaneFont.fontName, arcaneFont);
	}

	public static void CreateFont (string fontName) {
		Object[] meshes = Resources.LoadAll(fontName, typeof(Mesh));

		ArcaneTextUtils.CreateFont(meshes, fontName);
	}

	/// <summary>
	/// Loads and caches a font on first use. If no meshes are found under that name, an empty font
	/// is cached and every glyph lookup throws.
	/// </summary>
	public static ArcaneFont GetFont (string fontName) {
		if (fonts.ContainsKey(fontName))
		return fonts[fontName];

		CreateFont(fontName);
		return fonts[fontName];
	}
}
