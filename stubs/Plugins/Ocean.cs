// Stand-in for OceanSurfaceEffects.Ocean (third-party ocean renderer): builds the "Ocean Grid" child whose material carries _SeaColor.
using UnityEngine;

namespace OceanSurfaceEffects
{
	public class Ocean : MonoBehaviour
	{
		public Material material;

		GameObject grid;

		// The game's entry point (instead of the package's own start-up): makes the surface once.
		public void TorvabexStart()
		{
			if (grid != null)
			{
				return;
			}
			if (material == null)
			{
				material = new Material(Shader.Find("OceanSurfaceEffects/Ocean"));
				material.SetColor("_SeaColor", new Color(0.08f, 0.27f, 0.36f, 1f));
			}
			grid = new GameObject("Ocean Grid");
			grid.transform.SetParent(transform, false);
			grid.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Ocean Grid" };
			grid.AddComponent<MeshRenderer>().sharedMaterial = material;
		}
	}
}
