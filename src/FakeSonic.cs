using UnityEngine;

public class FakeSonic : MonoBehaviour {

	public Transform realSonic;

	private GameObject fakeSonic;
	private MeshCollider fakeSonicCollider;
	private MeshFilter fakeSonicFilter;
	public SkinnedMeshRenderer realSonicRenderer;

	private Mesh fakeSonicMesh = new Mesh();

	// The number of frames since the mesh was last updated.
	private int framesSinceUpdate;

	// Use this for initialization
	void Start () {
		// A separate kinematic object carries the collider so the baked mesh can be collided with
		// without physics moving it.
		fakeSonic = new GameObject();	
		fakeSonic.transform.position = realSonic.position;
		fakeSonic.transform.rotation = realSonic.rotation;
		fakeSonicFilter = fakeSonic.AddComponent<MeshFilter>();
		fakeSonicCollider = fakeSonic.AddComponent<MeshCollider>();
		fakeSonic.AddComponent<Rigidbody>();
		fakeSonic.rigidbody.isKinematic = true;
		// Starts at 10 so the first UpdateMesh call bakes straight away.
		framesSinceUpdate = 10;

		fakeSonicMesh = new Mesh();
		fakeSonicFilter.sharedMesh = fakeSonicMesh;
		// Filter and collider share one mesh; the collider is given it again after each bake.
		fakeSonicCollider.sharedMesh = fakeSonicMesh;
		UpdateMesh();

	}
	
	// Update is called once per frame
	void Update () {
		framesSinceUpdate++;
		UpdateMesh();
	}

	public void UpdateMesh() {


		// We don't want to update the mesh too often, check if we have enough frames passed.
		if (framesSinceUpdate < 2) {
			return;
		}

		framesSinceUpdate = 0;
		realSonicRenderer.BakeMesh(fakeSonicMesh);
		fakeSonicCollider.sharedMesh = null;
		fakeSonicCollider.sharedMesh = fakeSonicMesh;

	}
}
