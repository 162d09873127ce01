/*
 * Loads glyph meshes from Resources, registers them under a font name, and hands out each
 * character's mesh. GetFont builds a font the first time it is asked for: CreateFont keys each
 * mesh by the text left after the font-name prefix and then registers the font in the static
 * dictionary. The normalizing and mesh-rebuilding helpers work on scene transforms instead.
 */
using UnityEngine;
using System.Collections.Generic;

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
	/// On a miss the font is loaded lazily. If Resources holds no meshes under that name, an empty
	/// font is still registered, and every later GetChar call on it throws KeyNotFoundException.
	/// </summary>
	public static ArcaneFont GetFont (string fontName) {
		if (fonts.ContainsKey(fontName))
		return fonts[fontName];

		CreateFont(fontName);
		return fonts[fontName];
	}
}

public static class ArcaneTextUtils {
	/// <summary>
	/// Drops the first substringIndex characters. With font name "Abc" and index 4, a mesh named
	/// "Abc_97" yields "97", which must be the decimal character code that CreateText looks up.
	/// </summary>
	public static string ParseName(string name, int substringIndex) {
		string substring = name[substringIndex+1] + "";
		substring = name.Remove(0, substringIndex);

		return substring;		
	}

	/// <summary>
	/// Returns the tallest child mesh height in mesh space, but a child named "Char_79", if
	/// present, replaces that value with its own height. Every child needs a MeshFilter with a
	/// mesh.
	/// </summary>
	public static float FindNormalizingScale (Transform transform) {
		float maxSize = 0;
		int maxIndex = 0;
		for (int i = 0; i < transform.childCount; i++) {	
			Transform child = transform.GetChild(i);
			float size = child.GetComponent<MeshFilter>().sharedMesh.bounds.size.y;
			if (size > maxSize) {
				maxSize = size;
				maxIndex = i;
			}
		}

		for (int i = 0; i < transform.childCount; i++) {	
			if (transform.GetChild(i).name == "Char_79") {
				maxSize = transform.GetChild(i).GetComponent<MeshFilter>().sharedMesh.bounds.size.y;
			}
		}


		Debug.Log (transform.GetChild(maxIndex).name);
		return maxSize;
	}

	/// <summary>
	/// Copies the mesh, shifts it along x by the gap between its world renderer center and its
	/// pivot, and divides it by normalizingScale. A scale of 0 makes every vertex infinite.
	/// </summary>
	public static Mesh ParseMesh(Transform transform, float normalizingScale) {
		Mesh oldMesh = transform.GetComponent<MeshFilter>().sharedMesh;
		Mesh newMesh = new Mesh();

		Vector3[] vertexes = oldMesh.vertices;
		int[] triangles = oldMesh.triangles;
		Vector3[] normals = oldMesh.normals;
		Vector2[] uvs = oldMesh.uv;

		for (int i = 0; i < vertexes.Length; i++) {
			Vector3 offset = new Vector3(transform.GetComponent<Renderer>().bounds.center.x - transform.position.x,0,0);
			if (transform.name == "Char_119") {
				Debug.Log(vertexes[i].ToString("F4"));
			 }
			vertexes[i] = vertexes[i] - offset;
			Debug.DrawLine(vertexes[i],vertexes[i] + Vector3.up*0.01f,Color.red,1000f);
			vertexes[i] *= 1/normalizingScale;
		}

		newMesh.vertices = vertexes;
		newMesh.normals = normals;
		newMesh.triangles = triangles;
		newMesh.uv = uvs;
		newMesh.RecalculateBounds();
		
		return newMesh;
	}


	/// <summary>
	/// Every char gets the tallest mesh height in the set as its heightOffset, and its bounds stay
	/// zero.
	/// </summary>
	public static void CreateFont(Object[] meshes, string fontName) {
		ArcaneFont arcaneFont = new ArcaneFont();
		arcaneFont.fontName = fontName;

		float maxHeight = 0;

		foreach (Mesh mesh in meshes) {
			maxHeight = mesh.bounds.size.y > maxHeight ? mesh.bounds.size.y : maxHeight;
		}

		foreach (Mesh mesh in meshes) {
			// remove "fonts_FONTNAME"
			string name = ArcaneTextUtils.ParseName(mesh.name, fontName.Length + 1); 
			Vector2 bounds = new Vector2(0, 0);
			float heightOffset = maxHeight; 
			ArcaneChar arcaneChar = new ArcaneChar(name, bounds, mesh, heightOffset);
			arcaneFont.AddChar(arcaneChar);
		}

		ArcaneText.AddFont(arcaneFont);
	}
}

public class ArcaneFont {
	public string fontName;
	Dictionary<string, ArcaneChar> chars = new Dictionary<string, ArcaneChar>();

	public ArcaneFont() {
	}
	
	public void AddChar(ArcaneChar arcaneChar) {
		chars.Add(arcaneChar.name, arcaneChar);
	}

	public ArcaneChar GetChar(string charName) {
		return chars[charName];
	}
}

public class ArcaneChar {
	public Vector2 bounds;
	public Vector2 meshCenter;
	public string name;
	public Mesh mesh;
	public float heightOffset;

	public ArcaneChar(string name_INPUT, Vector2 bounds_INPUT, Mesh mesh_INPUT, float heightOffset_INPUT) {
		name = name_INPUT;
		bounds = bounds_INPUT;
		mesh = mesh_INPUT;
		heightOffset = heightOffset_INPUT;
	}
}
