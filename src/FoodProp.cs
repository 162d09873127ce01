/*
 * Makes a physics prop edible. EnterEatMode stops dragging and physics, disables its colliders,
 * and eases it toward a target while shrinking it, then calls onComplete when the 0.5-second scale
 * ease ends. OnEaten then either destroys it, or hides it and restores the pose recorded in Awake
 * after ResetDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class FoodProp : MonoBehaviour
{
	public float Amount = 1;
	public bool AllowReset = true;
	public float ResetDelay = 1;

	public TorvaBexEasing.EaseType EatenEaseType = TorvaBexEasing.EaseType.EaseOutExpo;

	private Vector3 StartPos;
	private Quaternion StartRot;
	private Vector3 StartScale;

	private void Awake()
	{
		StartPos = transform.position;
		StartRot = transform.rotation;
		StartScale = transform.localScale;
	}

	public void EnterEatMode(Transform target, System.Action onComplete)
	{
		BetterDragRigidbodies.StopDragging (gameObject);

		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;

		foreach(Collider col in GetComponentsInChildren <Collider>())
		{
			col.enabled = false;
		}

		TorvaBexEasing.EasePositionTo (transform, target.position, 0.5f, EatenEaseType);

		// The target is 20% of the current scale, so a scale of 1 becomes 0.2.
		Vector3 scale = transform.localScale;
		TorvaBexEasing.EaseLocalScaleTo (transform, scale * 0.2f, 0.5f, EatenEaseType, () => 
        {
			onComplete();
		});
	}

	public void OnEaten()
	{
		if (AllowReset)
		{
			gameObject.SetActive(false);

			// The coroutine runs on a throwaway host because this object was just deactivated and
			// cannot run coroutines itself; Co_ResetToStart destroys the host when done.
			MonoBehaviour temp = new GameObject().AddComponent<CoroutineHost>();
			temp.StartCoroutine(Co_ResetToStart(ResetDelay, temp.gameObject));
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private IEnumerator Co_ResetToStart(float delay, GameObject tempObject)
	{
		yield return new WaitForSeconds(delay);

		gameObject.SetActive(true);

		transform.position = StartPos;
		transform.rotation = StartRot;
		transform.localScale = StartScale;

		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;

		foreach(Collider col in GetComponentsInChildren <Collider>())
		{
			col.enabled = true;
		}

		Destroy(tempObject);
	}
}
