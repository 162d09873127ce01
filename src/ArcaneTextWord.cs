/*
 * A word's length is the sum of its glyph widths plus the field's spacing between glyphs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcaneTextWord {
	public List<ArcaneTextObject> arcaneTextObjects = new List<ArcaneTextObject>();
	public ArcaneTextWord neighboor;
	public float spacing;
	public ArcaneTextField parent;

	float m_length;
	
	public ArcaneTextWord () {}
	
	public void AddTextObject (ArcaneTextObject arcaneTextObject) {
		arcaneTextObjects.Add(arcaneTextObject);
		UpdateLength();
	}

	/// <summary>
	/// Three glyphs of width 0.5 with spacing 0.1 give 1.7, and an empty word gives -spacing.
	/// </summary>
	public float UpdateLength () {
		float length = 0;
		foreach (ArcaneTextObject arcaneTextObject in arcaneTextObjects) {
			length += arcaneTextObject.width;
		}

		length += parent.spacing*(arcaneTextObjects.Count-1);
		m_length = length;
		return length;
	}

	public float GetLength() {
		return m_length;
	}
}
