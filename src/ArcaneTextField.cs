/*
 * Builds one hidden GameObject per glyph from font meshes, groups the glyphs into lines and words,
 * and places them. Each public setting has an m_ copy holding the last applied value. Update
 * compares each pair and reruns only the steps that are stale, in this order: text rebuild,
 * sizing, spacing, material. With ExecuteInEditMode this also runs in the editor. In play mode the
 * attached effects then run, and each glyph eases toward its target.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ArcaneTextField : MonoBehaviour {
	
	[HideInInspector]
	public List<ArcaneTextObject> textObjects = new List<ArcaneTextObject>();

	List<ArcaneTextEffect> textEffects = new List<ArcaneTextEffect>();

	[HideInInspector]
	public List<ArcaneTextLine> textLines = new List<ArcaneTextLine>();

	public float spacing = 0.1f;
	public float wordSpacing = 0.5f;
	public float fontSize = 1;
	public float lineSpacing = 1;
	public string text = string.Empty;
	public AlignmentEnum alignment = AlignmentEnum.Left;
	public VerticalAlignmentEnum vertAlignment = VerticalAlignmentEnum.Bottom;
	public float maxLineLength = 100;
	public string fontName = "HeitiSC";
	public Color textColor = Color.white;
	public Material material;

	/// <summary>
	/// Starts at 0 while lineSpacing starts at 1, so the first Update with glyphs reruns layout.
	/// </summary>
	float m_lineSpacing;

	float m_spacing = 0.1f;
	float m_wordSpacing = 1;
	string m_text = string.Empty;
	float m_fontSize = 1;
	float m_maxLineLength = 100;
	AlignmentEnum m_alignment = AlignmentEnum.Left;
	VerticalAlignmentEnum m_vertAlignment = VerticalAlignmentEnum.Bottom;
	string m_fontName = "HeitiSC";
	Color m_textColor = Color.white;
	Material m_material;

	public bool renderDebug = false;

	public ArcaneTextEffect tempTextEffect;

	/// <summary>
	/// Set by ArcaneStart so that Unity's own later Start call returns at once.
	/// </summary>
	bool m_alreadyStarted = false;

	public void LoadParams (ArcaneTextFieldParams _params) {
		spacing = _params.spacing;
		wordSpacing = _params.wordSpacing;
		fontSize = _params.fontSize;
		lineSpacing = _params.lineSpacing;
		text = _params.text;
		material = _params.material;
		alignment = _params.alignment;
		vertAlignment = _params.vertAlignment;
		maxLineLength = _params.maxLineLength;
		fontName = _params.fontName;
	}

	/// <summary>
	/// GetComponents matches subclasses too, so an existing FadeIn or PopIn stops the default PopIn
	/// from being added.
	/// </summary>
	void Start () {
		if (m_alreadyStarted)
			return;

		ArcaneTextTransition[] textEffects = transform.GetComponents<ArcaneTextTransition>();
		if (textEffects.Length <= 0) {
			this.gameObject.AddComponent<PopIn>();
		}
	}

	public void ArcaneStart () {
		this.Start();
		m_alreadyStarted = true;
	}

	public void Update () {
		// A change of text, font or wrap width rebuilds every glyph. m_maxLineLength is recorded
		// here because UpdateText does not record it.
		if (m_text != text || m_fontName != fontName || m_maxLineLength != maxLineLength) {
			m_maxLineLength = maxLineLength;
			UpdateText();
			if (text.Length <= 0)
				return;
			UpdateFontSize();
			UpdateSpacing();
			UpdateMaterial();
		}

		if (textObjects.Count <= 0) {
			return;
		}

		// A new size changes glyph widths, so layout has to run again after rescaling.
		if (m_fontSize != fontSize) {
			UpdateFontSize();
			UpdateSpacing();
		}

		if ((m_spacing != spacing || m_alignment != alignment || m_wordSpacing != wordSpacing || m_lineSpacing != lineSpacing || m_vertAlignment != vertAlignment)) {
			UpdateSpacing();
		}

		if (m_material != material || m_textColor != textColor) {
			UpdateMaterial();
		}

		if (Application.isPlaying)
			UpdateTextEffects();

		foreach (ArcaneTextObject textObject in textObjects) {
			textObject.ArcaneUpdate();
		}
	}
	
	void UpdateFontSize () {
		foreach (ArcaneTextObject obj in textObjects) {
			SetSize(obj);
		}

		m_fontSize = fontSize;
	}

	/// <summary>
	/// Caches extents at world scale. For example, mesh extents.x 0.4 at fontSize 2 gives
	/// halfWidths 0.8 and width 1.6.
	/// </summary>
	void SetSize (ArcaneTextObject arcaneTextObject) {
		arcaneTextObject.gameObject.transform.localScale = Vector3.one*fontSize;

		arcaneTextObject.gameObject.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
		arcaneTextObject.halfWidths = arcaneTextObject.mesh.bounds.extents.x*arcaneTextObject.gameObject.transform.localScale.x;
		arcaneTextObject.width = arcaneTextObject.halfWidths *2;
		arcaneTextObject.halfHeight = arcaneTextObject.mesh.bounds.extents.y*arcaneTextObject.gameObject.transform.localScale.y;
		arcaneTextObject.height = arcaneTextObject.halfHeight*2;
	}

	void UpdateTextEffects () {
		ArcaneTextEffect[] textEffects = this.GetComponents<ArcaneTextEffect>();

		foreach (ArcaneTextEffect textEffect in textEffects) {
			textEffect.SetArcaneTextField(this);
			textEffect.ArcaneUpdate();
		}
	}
	
	void UpdateSpacing () {
		int j = 0;
		foreach (ArcaneTextLine arcaneTextLine in textLines) {
			Vector2 alignOffset = GetAlignOffset(arcaneTextLine);
			Vector2 startingPoint = new Vector2(0 + alignOffset.x, (j+1)*fontSize + j*lineSpacing + GetHeight()*GetHeightOffset());
			j++;

			foreach (ArcaneTextWord arcaneTextWord in arcaneTextLine.arcaneTextWords) {
				float x = 0;
				foreach (ArcaneTextObject arcaneTextObject in arcaneTextWord.arcaneTextObjects) {
					float halfWidth = arcaneTextObject.halfWidths;
					arcaneTextObject.desiredPosition =  (Vector3.left *(x + startingPoint.x + halfWidth)) + Vector3.down*(startingPoint.y);

					// In the editor, and on a glyph's first layout, the glyph snaps into place. In
					// play mode later changes set only the target, which ArcaneTextObject eases
					// toward.
					if (!Application.isPlaying || arcaneTextObject.init)
						arcaneTextObject.gameObject.transform.position =  (Vector3.left *(x + startingPoint.x + halfWidth)) + Vector3.down*(startingPoint.y);
					if (arcaneTextObject.init)
						arcaneTextObject.init = false;

					// In play mode renderers stay hidden (see CreateText) until a transition
					// enables them.
					if (!Application.isPlaying) {
						arcaneTextObject.gameObject.GetComponent<Renderer>().enabled = true;
					}
					x += arcaneTextObject.width + spacing;

				}
				startingPoint.x += arcaneTextWord.UpdateLength() + wordSpacing;
			}
		}

		m_spacing = spacing;
		m_alignment = alignment;
		m_vertAlignment = vertAlignment;
		m_wordSpacing = wordSpacing;
		m_lineSpacing = lineSpacing;
	}

	/// <summary>
	/// Shifts the start of the line by its freshly measured length: a line of length 4 gets -2 for
	/// Center and -4 for Right.
	/// </summary>
	Vector2 GetAlignOffset (ArcaneTextLine arcaneTextLine) {
		switch(alignment) {
			case AlignmentEnum.Center:
				return new Vector2(-arcaneTextLine.UpdateLength()/2, 0);
			case AlignmentEnum.Left:
				return new Vector2(0, 0);
			case AlignmentEnum.Right:
				return new Vector2(-arcaneTextLine.UpdateLength(), 0);
		}
		return new Vector2(0, 0);
	}

	/// <summary>
	/// Multiplier on the total block height that moves the block vertically.
	/// </summary>
	float GetHeightOffset () {
		switch(vertAlignment) {
			case VerticalAlignmentEnum.Center:
				return -0.5f;
			case VerticalAlignmentEnum.Bottom:
				return -1;
			case VerticalAlignmentEnum.Top:
				return 0;
		}
		return 0;
	}


	/// <summary>
	/// Sums the widths of all glyphs on all lines plus one spacing per gap, ignoring word spacing.
	/// Three glyphs of width 1 with spacing 0.1 give 3.2.
	/// </summary>
	public float GetLineLength () {
		float length = 0;

		foreach (ArcaneTextObject arcaneTextObject in textObjects) {
			length += arcaneTextObject.width;
		}
		length += spacing*(textObjects.Count-1);

		return length;
	}

	/// <summary>
	/// Three lines at fontSize 1 and lineSpacing 0.5 give 3 + 1 = 4.
	/// </summary>
	public float GetHeight() {
		return fontSize*textLines.Count + lineSpacing*(textLines.Count-1); 
	}

	/// <summary>
	/// Removes every child of this transform, glyph or not. DestroyImmediate is needed because the
	/// loop relies on childCount dropping at once.
	/// </summary>
	void UpdateText () {
		//Destroy all indie text
		while (transform.childCount > 0) {
			DestroyImmediate(transform.GetChild(0).gameObject);
		}

		//Clear everything

		textObjects.Clear();

		for (int i = 0; i < textLines.Count; i++) {
			textLines[i].arcaneTextWords.Clear();
		}

		textLines.Clear();

		//Make the textObjects
		CreateText(text, fontName);

		foreach (ArcaneTextObject textObject in textObjects) {
			textObject.gameObject.transform.parent = transform;
			textObject.gameObject.transform.localPosition = Vector3.zero;
			textObject.gameObject.transform.localRotation = Quaternion.identity;
		}

		m_text = text;
		m_fontName = fontName;
	}

	/// <summary>
	/// Every glyph renderer shares the one material.
	/// </summary>
	void UpdateMaterial () {
		foreach (ArcaneTextObject textObject in textObjects) {
			textObject.gameObject.GetComponent<Renderer>().sharedMaterial = material;
		}

		m_material = material;
		m_textColor = textColor;
	}

	/// <summary>
	/// Underscores become line breaks and spaces start a new word. The other matched control
	/// characters start a new line, except \r, which is dropped. Lines and words are opened at the
	/// next character, so "ab cd" yields one line holding the words "ab" and "cd".
	/// </summary>
	void CreateText(string text, string fontName_Input) {
		if (text == string.Empty)
			return;

		List<ArcaneTextObject> newTextObjects = new List<ArcaneTextObject>();
		
		ArcaneTextObject previousTextObject = null;
		ArcaneTextLine previousTextLine = null;
		ArcaneTextWord previousTextWord = null;

		bool newWord = true;
		bool newLine = true;
		
		text = text.Replace("_", "\n");

		for (int i = 0; i < text.Length; i++) {
			if (newLine) {
				ArcaneTextLine textLine = new ArcaneTextLine();
				textLine.wordSpacing = this.wordSpacing;
				textLine.parent = this;
				textLines.Add(textLine);

				if (previousTextLine != null) {
					textLine.neighboor = previousTextLine;
				}
			
			previousTextLine = textLine;
			previousTextWord = null;

			newWord = true;
			newLine = false;
			}

			if (newWord) {
				ArcaneTextWord textWord = new ArcaneTextWord();
				textWord.spacing = this.spacing;
				textWord.parent = this;
				textLines[textLines.Count-1].arcaneTextWords.Add(textWord);

				if (previousTextWord != null) {
					textWord.neighboor = previousTextWord;
				}

				previousTextWord = textWord;
				previousTextObject = null;

				newWord = false;
			}

			string subString = text[i] + "";

			if (subString == " ") {
				newWord = true;
				previousTextObject = null;
			}
			else if (subString == "\n" || subString == "\r" || subString[0] == 3 || subString[0] == 10) {
				if (subString[0] != 13) {
					newLine = true;
					previousTextObject = null;
				} 
			}
			else {
				ArcaneTextObject textObject = new ArcaneTextObject();
				GameObject go = new GameObject();
				MeshFilter mf = go.AddComponent<MeshFilter>();
				MeshRenderer mr = go.AddComponent<MeshRenderer>();
				// Glyphs start hidden, and a transition or editor layout reveals them.
				mr.enabled = false;
				go.name = subString;
				textObject.gameObject = go;
				textObject.neighboor = previousTextObject;
				textObject.letter = subString;

				// A character is looked up by its decimal code, so 'A' is looked up as "65". A
				// character the font lacks throws and aborts the rebuild.
				mf.mesh = ArcaneText.GetFont(fontName_Input).GetChar(((int) subString.ToCharArray()[0]) + "").mesh;

				if(Application.isEditor) {
					textObject.mesh = mf.sharedMesh;
				}
				else {
					textObject.mesh = mf.mesh;
				}	

				previousTextObject = textObject;
				newTextObjects.Add(textObject);
				// Sizing first makes the width known before the wrap check measures the line.
				SetSize(textObject);
				AddTextObject(textObject);
			}

			// Wraps mid-word: with spacing 0.1 and wordSpacing 0.5 the margin is 0.85, so at
			// maxLineLength 10 the next character starts a new line once the line exceeds 9.15.
			if (textLines[textLines.Count-1].UpdateLength() + spacing*2 + wordSpacing*1.3f > maxLineLength) {
				newLine = true;
				newWord = true;
			}
		}
		
		// Added in reading order, and the transitions index glyphs by this order.
		textObjects.AddRange(newTextObjects);
	}

	/// <summary>
	/// Appends to the last word of the last line.
	/// </summary>
	void AddTextObject (ArcaneTextObject arcaneTextObject) {
		textLines[textLines.Count-1].AddTextObject(arcaneTextObject); 
	}

	public Bounds GetBounds() {

		// The box starts with zero size at the field position, so the result always contains that
		// point.
		Bounds totalBounds = new Bounds(transform.position, Vector3.zero);
		for (int i = textObjects.Count-1; i >= 0; i--) {
			totalBounds.Encapsulate(textObjects[i].gameObject.GetComponent<Renderer>().bounds);
		}

		return totalBounds;
	}
}
