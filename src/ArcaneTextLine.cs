/*
 * A line is a list of words. Its measured length sums the word lengths plus the owning field's
 * current word spacing between words.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcaneTextLine {
	public List<ArcaneTextWord> arcaneTextWords = new List<ArcaneTextWord>();
	public ArcaneTextLine neighboor;
	public float wordSpacing;
	public ArcaneTextField parent;
	float m_length;


	public ArcaneTextLine () {}
	
 	/// <summary>
 	/// Appends to the last word, so at least one word must exist.
 	/// </summary>
 	public void AddTextObject (ArcaneTextObject arcaneTextObject) {
		arcaneTextWords[arcaneTextWords.Count-1].AddTextObject(arcaneTextObject);
		UpdateLength();
	} 

	/// <summary>
	/// Words of length 2 and 3 with wordSpacing 0.5 give 5.5, and an empty line gives -wordSpacing.
	/// The parent's live value is used, not this line's copied field.
	/// </summary>
	public float UpdateLength () {
		float length = 0;
		foreach (ArcaneTextWord arcaneTextWord in arcaneTextWords) {
			length += arcaneTextWord.UpdateLength();
		}

		length += parent.wordSpacing*(arcaneTextWords.Count-1);
		m_length = length;
		return length;
	}

	public float GetLength() {
		return m_length;
	}
}
