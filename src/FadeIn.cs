/*
 * Reveals glyphs one at a time, each time fadeInTime passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeIn : ArcaneTextTransition {
	public float fadeInTime = 0.05f;
	float m_fadeInTime;
	
	int m_i;
	bool m_init = false;
	/// <summary>
	/// Letters seen last frame. On the first mismatch the list is cut there and m_i rewinds, so the
	/// reveal restarts at the changed glyph.
	/// </summary>
	List<string> m_lastIds = new List<string>();

	public override void ArcaneUpdate () {
		for (int i = 0; i < m_lastIds.Count && i < m_arcaneTextField.textObjects.Count; i++) {
			if (m_arcaneTextField.textObjects[i].letter != m_lastIds[i]) {
				m_i = i;
				m_lastIds.RemoveRange(i, m_lastIds.Count-i);
				break;
			}
		}

		if (m_lastIds.Count > m_arcaneTextField.textObjects.Count) {
			m_i = m_arcaneTextField.textObjects.Count-1;
			m_lastIds.RemoveRange(m_i, m_lastIds.Count-m_i);
		}

		string lastIdsOutput = string.Empty;
		foreach (string id in m_lastIds) {
			lastIdsOutput += id;
		}

		if (m_i >= m_arcaneTextField.textObjects.Count) {
			m_i = m_arcaneTextField.textObjects.Count-1;
		}

		for (int i = 0; i < m_arcaneTextField.textObjects.Count; i++) {
			if (m_lastIds.Count <= i) {
				m_lastIds.Add(m_arcaneTextField.textObjects[i].letter);
			}
		}

		m_fadeInTime += Time.deltaTime;

		// Each tick enables glyphs 0 to m_i-1. At the end m_i is held at Count-1, so 10 glyphs at
		// 0.05 s are all shown after 10 ticks.
		if (m_fadeInTime >= fadeInTime) {
			m_i++;
			for (int i = 0; i < m_i; i++) {
				m_arcaneTextField.textObjects[i].gameObject.GetComponent<Renderer>().enabled = true;
			}

			if (m_i == m_arcaneTextField.textObjects.Count) {
				m_i--;
			}

			m_fadeInTime = 0;
		}
	}
}
