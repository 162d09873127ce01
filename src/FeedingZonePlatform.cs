/*
 * The platform starts raised and moves once down to its scene position, raising events at the
 * start and end of the move.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class FeedingZonePlatform : MonoBehaviour
{
	public float raisedY;
	private float startY;

	private bool _lowered = false;

	public UnityEvent onMoveStart;
	public UnityEvent onMoveEnd;

	public iTween.EaseType easeType;

	public float timeToLower = 3.4f;

	// Use this for initialization
	void Start()
	{
		// The scene position is remembered as the lowered target before the object is lifted to
		// raisedY.
		startY = transform.position.y;
		var pos = transform.position;
		pos.y = raisedY;
		transform.position = pos;
	}

	// Update is called once per frame
	void Update()
	{
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha9))
		{
			LowerPlatform();
		}
	}

	public void LowerPlatform()
	{
		if (!_lowered)
		{
			StartCoroutine(PlayLowerPlatform());
			// The flag set here makes later calls no-ops, so the move runs once.
			_lowered = true;
		}
	}

	IEnumerator PlayLowerPlatform()
	{
		onMoveStart.Invoke();

		iTween.MoveTo(gameObject,
			iTween.Hash(
			"time",
			timeToLower,
			"easetype",
			easeType,
			"y",
			startY
			));

		yield return new WaitForSeconds(timeToLower);

		onMoveEnd.Invoke();
	}
}
