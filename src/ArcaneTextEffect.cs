/*
 * Base for per-frame text effects: in play mode the field injects itself and then calls
 * ArcaneUpdate on each effect every frame.
 */
using UnityEngine;

public class ArcaneTextEffect : MonoBehaviour {
	protected ArcaneTextField m_arcaneTextField;

	public void SetArcaneTextField (ArcaneTextField arcaneTextField) {
		m_arcaneTextField = arcaneTextField;
	}

	public virtual void ArcaneUpdate () {}

	public void RenderEditor () {

	}
}

public class ArcaneTextTransition : ArcaneTextEffect {

}
