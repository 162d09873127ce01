/*
 * At start, instantiates numShafts copies of shaft at random points within maxDist of the world
 * origin on the XZ plane, keeping the prefab's rotation, and parents them here.
 */
using UnityEngine;

public class SpawnShaft : MonoBehaviour {

	public GameObject shaft;
	public float maxDist;
	public int numShafts = 8;

	void Start ()
  {
		Spawn();

	}

	private void Update()
  {

	}

	void Spawn ()
  {
		for (int i=0; i < numShafts; i++) {
			var circleRand = Random.insideUnitCircle * maxDist;
			var rand = new Vector3();
			rand.x = circleRand.x;
			rand.z = circleRand.y;

			GameObject shaftInst = Instantiate(shaft, rand, shaft.transform.rotation) as GameObject;
			shaftInst.transform.parent = transform;
		}
	}
}
