/*
 * Shows every glyph at once and snaps each to its target every frame, so no easing is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopIn : ArcaneTextTransition {
	public float fadeInTime = 0.05f;
	float m_fadeInTime;
	
	int m_i;
	bool m_init = false;
	List<string> m_lastIds = new List<string>();

	public override void ArcaneUpdate () {
		for (int i = 0; i < m_arcaneTextField.textObjects.Count; i++) {
			m_arcaneTextField.textObjects[i].gameObject.GetComponent<Renderer>().enabled = true;
			m_arcaneTextField.textObjects[i].gameObject.transform.localPosition = m_arcaneTextField.textObjects[i].desiredPosition;
		}
	}
}
