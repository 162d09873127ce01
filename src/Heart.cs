/*
 * Gives the object a small random upward push, then grows and shrinks it over Life seconds before
 * destroying it.
 */
using UnityEngine;
using System.Collections;

public class Heart : MonoBehaviour
{
	public float Life = 1;

    public void Awake()
	{
		Vector3 force 
			= Vector3.up * 12
			+ Random.Range(-2.5f, 2.5f) * Vector3.right
			+ Random.Range(-2.5f, 2.5f) * Vector3.forward;
		
		rigidbody.AddForce(force * 0.035f);

		StartCoroutine(Co_Shrink(Life));
	}

	private IEnumerator Co_Shrink(float delay)
	{
		Vector3 originalScale = transform.localScale;
		float t = delay;
		while (t > 0)
		{
			// With a delay of 1, t=1 gives size 0, t=0.5 gives full size, and t near 0 gives 0
			// again.
			transform.localScale = originalScale * (1 - Mathf.Abs(.5f - t / delay) * 2);
			t -= Time.deltaTime;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
