using UnityEngine;

/// <summary>
/// Pushes each glyph by a random offset and turn every frame. The easing in
/// ArcaneTextObject.ArcaneUpdate pulls them back, so the result is a shake rather than a drift.
/// </summary>
public class Jitter : ArcaneTextEffect {

	public float jitterIntensity = 0.2f;

	public override void ArcaneUpdate () {
		foreach (ArcaneTextObject textObject in m_arcaneTextField.textObjects) {
			// Each axis offset stays within plus or minus jitterIntensity per frame.
			textObject.gameObject.transform.position += new Vector3(Random.Range(-jitterIntensity, jitterIntensity), Random.Range(-jitterIntensity, jitterIntensity), Random.Range(-jitterIntensity, jitterIntensity));
			
			Vector3 addition = new Vector3(Random.Range(-jitterIntensity, jitterIntensity), Random.Range(-jitterIntensity, jitterIntensity), Random.Range(-jitterIntensity, jitterIntensity));

			textObject.gameObject.transform.RotateAround(textObject.GetCenter(),
				textObject.gameObject.transform.forward + addition,
				Random.Range(-jitterIntensity, jitterIntensity));
		}
	}
}
