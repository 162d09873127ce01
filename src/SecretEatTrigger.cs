/*
 * Calls WormEater.EatSonic the first time the "Heron" object enters this trigger; gotHim blocks
 * every later entry.
 */
using UnityEngine;

public class SecretEatTrigger : MonoBehaviour {

	public bool gotHim = false;
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (!gotHim) {
			if (other.name.Equals("Heron")) {
				Debug.Log("Got him");
				gotHim = true;
				FindObjectOfType<WormEater>().EatSonic();
			}
		}
	}
}
