/*
 * Deactivates this object at start when the saved ascension count is below numAscensionsRequired.
 */
using UnityEngine;

public class ShowByAscensions : MonoBehaviour {

	public int numAscensionsRequired;

	// Use this for initialization
	void Start () {
		if (numAscensionsRequired > SecretDataTracker.GetNumAscended()) {
			gameObject.SetActive(false);
		}
	}
}
