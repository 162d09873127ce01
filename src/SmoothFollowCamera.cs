using UnityEngine;

/// <summary>
/// Follows target at offset (world space), closing deltaTime / smoothingTime of the gap each
/// frame, and looks at it. Shake adds a random jolt that fades out over its time.
/// </summary>
public class SmoothFollowCamera : MonoBehaviour
{
	public GameObject target;
	public Vector3 offset = new Vector3(0f, 3f, -8f);
	public float smoothingTime = 0.5f;

	private Vector3 _followPosition;
	private float _shakeTime;
	private float _shakeTimer;
	private float _shakeAmount;

	private void Start()
	{
		_followPosition = transform.position;
	}

	/// <summary>
	/// Shakes for time seconds, up to amount units at the start.
	/// </summary>
	public void Shake(float time, float amount)
	{
		_shakeTime = time;
		_shakeTimer = time;
		_shakeAmount = amount;
	}

	private void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 wanted = target.transform.position + offset;
		_followPosition = Vector3.Lerp(_followPosition, wanted, Time.deltaTime / Mathf.Max(smoothingTime, 0.0001f));

		Vector3 shake = Vector3.zero;
		if (_shakeTimer > 0f)
		{
			_shakeTimer -= Time.deltaTime;
			shake = Random.insideUnitSphere * _shakeAmount * Mathf.Clamp01(_shakeTimer / _shakeTime);
		}

		transform.position = _followPosition + shake;
		transform.LookAt(target.transform.position);
	}
}
