/*
 * Tints two lights with the average colour of the left and right edges of a camera's render
 * texture, and scrolls the pause-menu material's texture offset with time. Every sixth frame the
 * render texture is read back into an 854×480 CPU texture. Forty random bilinear samples are then
 * averaged for each edge strip.
 */
using UnityEngine;

public class TvGlow : MonoBehaviour 
{
	public Light lightOne;
	public Light lightTwo;

	Texture2D texture;

	public Camera activeCamera;

	public Material pauseMenuMaterial;

	Material defaultMat;

	void Start () 
	{
		texture = new Texture2D (854, 480, TextureFormat.ARGB32, false);
	}

	Color[] color;

	int frameCount = 0;

	void Update () 
	{
		pauseMenuMaterial.SetTextureOffset("_MainTex",new Vector2(Time.timeSinceLevelLoad, Time.timeSinceLevelLoad));

		// After a sample the counter is reset to 0 and then incremented to 1. It reaches 6 again
		// five frames later, so sampling happens every sixth frame.
		if (frameCount > 5)
		{
			RenderTexture.active = activeCamera.targetTexture;
			texture.ReadPixels (new Rect (0, 0, activeCamera.targetTexture.width, activeCamera.targetTexture.height), 0, 0);
			texture.Apply ();
	
			Vector3 average = Vector3.zero;
			Vector3 outVec = Vector3.zero;
			for (int i = 0 ; i < 40 ; i ++)
			{
				// Samples u from 0.01 to 0.1, the left strip of the image. The second loop uses
				// 0.9 to 0.99 for the right strip.
				CtoV (texture.GetPixelBilinear(Random.Range(0.01f,0.1f),Random.Range(0f,1f)),ref outVec);
				average +=outVec;
			}
			average/=40f;
			lightOne.color = new Color (average.x,average.y,average.z,1f);

			average = Vector3.zero;
			outVec = Vector3.zero;
			for (int i = 0 ; i < 40 ; i ++)
			{
				CtoV (texture.GetPixelBilinear(Random.Range(0.9f,0.99f),Random.Range(0f,1f)),ref outVec);
				average +=outVec;
			}
			average/=40f;
			lightTwo.color = new Color (average.x,average.y,average.z,1f);

			frameCount = 0;
		}

		frameCount++;
	}
	void CtoV (Color color, ref Vector3 outVec)
	{
		outVec.Set(color.r, color.g,color.b);
	}
}
