/*
 * Places numWorms worm copies at distinct random positions, redrawing any index already taken,
 * then deactivates the prefab. The integer Random.Range excludes its upper bound, so indices run
 * from 0 to numWorms - 1. That means positions needs at least numWorms entries, and only the first
 * numWorms are used.
 */
using UnityEngine;

public class SecretWormSpawner : MonoBehaviour {

	public Transform[] positions;

	private bool[] picked;

	public GameObject wormPrefab;

	public int numWorms = 12;

	void Start () {
		picked = new bool[numWorms];
		for (int i = 0; i < numWorms; i++) {
			picked[i] = false;
		}

		for (int i = 0; i < numWorms; i++) {
			int randomPos = Random.Range(0, numWorms);
			while (picked[randomPos]) {
				randomPos = Random.Range(0, numWorms);
			}

			GameObject worm = Instantiate(wormPrefab, positions[randomPos].position, Quaternion.identity) as GameObject;
			worm.GetComponent<SecretWorm>().SetStartPos();

			picked[randomPos] = true;

			Debug.Log("made worm");
		}

		wormPrefab.SetActive(false);
	}

	void Update () {
	
	}
}
