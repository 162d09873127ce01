using UnityEngine;

public class Roommates_Quit : MonoBehaviour {
	float m_heldTime = 0;
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			m_heldTime += Time.deltaTime;
			// Escape must be held over 0.1 seconds; the held time restarts on release, so short
			// presses do not add up.
			if (m_heldTime > 0.1f) {
				Application.LoadLevel("Loader");
			}
		}
		else {
			m_heldTime = 0;
		}
	}
}
