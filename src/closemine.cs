/*
 * Keeps two transforms hidden until close is set, then shows them. Because delay starts at zero,
 * they immediately start sliding toward each other at 0.05 and 0.04 units per second, with no
 * stop.
 */
using UnityEngine;

public class closemine : MonoBehaviour 
{
	public Transform up;
	public Transform low;
	public bool close;

	bool actuallycoles;

	float delay;

	void Start () 
	{
		up.renderer.enabled = false;
		low.renderer.enabled = false;
	}
	

	void Update () 
	{
		if (close)
		{
			up.renderer.enabled = true;
			low.renderer.enabled = true;
			delay -= Time.deltaTime;
			if (delay < 0f)
			{
				up.localPosition += Vector3.down * 0.05f * Time.deltaTime;
				low.localPosition += Vector3.up * 0.04f * Time.deltaTime;
			}
		}
	}
}
