using UnityEngine;

public class SetSonicColor : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Recolours the first material from the stored value each time this object starts.
		Material mat = renderer.materials[0];
		mat.color = SecretDataTracker.GetSonicColor();
	}
}
