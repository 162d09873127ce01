/*
 * Cycles background textures on a shared material, showing each title with a half-white flash and
 * wrapping to the first after the last. Start sets the index to -1 so its call shows entry 0, then
 * turns the light off; every later NextTexture turns it on.
 */
using UnityEngine;

public class PhotoboothManager : MonoBehaviour
{
	public PhotoBoothTex[] bgTextures;
	private int index;
	public Material bgMaterial;
	public TextMesh textMesh;
	public GameObject light;
	
	void Start ()
	{
		index = -1;
		NextTexture();
		light.SetActive(false);
	}
	public void NextTexture()
	{
		index++;
		if (index >= bgTextures.Length)
		{
			index = 0;
		}
		
		bgMaterial.mainTexture = bgTextures[index].texture;
		// This gives a half-transparent white flash over 1.54 s.
		Color fadeColor = Color.white; fadeColor.a = .5f;
		CameraFade.StartAlphaFade(fadeColor, true, 1.54f);
		textMesh.text = bgTextures[index].title;
		light.SetActive(true);
	}
}
