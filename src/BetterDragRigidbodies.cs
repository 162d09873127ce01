using UnityEngine;

/// <summary>
/// Drags rigidbodies with the left mouse button. Pressing over a body picks it up at the point
/// under the cursor; while held, that point is pulled toward the cursor at the distance it was
/// picked up at; releasing lets go. Kinematic bodies count as held but do not move. Disabled, it
/// drags nothing.
/// </summary>
public class BetterDragRigidbodies : MonoBehaviour
{
	public static BetterDragRigidbodies Instance { get; private set; }

	public float maxDistance = 100f;
	/// <summary>
	/// Share of the gap to the cursor closed per second; 20 closes a third of it each 1/60 s step.
	/// </summary>
	public float pullSpeed = 20f;
	/// <summary>
	/// Marker kept at the held point while dragging, hidden otherwise.
	/// </summary>
	public GameObject DragGUIObject;

	private Rigidbody _dragged;
	private GameObject _grabbedObject;
	private Vector3 _localGrabPoint;
	private float _grabDistance;

	public GameObject CurrentDraggedObject
	{
		get { return _dragged != null ? _dragged.gameObject : null; }
	}

	public static bool IsDragging()
	{
		return Instance != null && Instance._dragged != null;
	}

	/// <summary>
	/// True for the held body's object and for the object whose collider was clicked.
	/// </summary>
	public static bool IsGettingDragged(GameObject obj)
	{
		return IsDragging() && (Instance._dragged.gameObject == obj || Instance._grabbedObject == obj);
	}

	/// <summary>
	/// Lets go of obj; false when obj was not held.
	/// </summary>
	public static bool StopDragging(GameObject obj)
	{
		if (!IsGettingDragged(obj))
			return false;

		Instance.LetGo();
		return true;
	}

	private void Awake()
	{
		Instance = this;
		if (DragGUIObject != null)
			DragGUIObject.SetActive(false);
	}

	private void OnDisable()
	{
		LetGo();
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
			TryPickUp();
		else if (!Input.GetMouseButton(0))
			LetGo();

		if (_dragged != null && DragGUIObject != null)
			DragGUIObject.transform.position = HeldPoint;
	}

	private void FixedUpdate()
	{
		if (_dragged == null || _dragged.isKinematic || Camera.main == null)
			return;

		Vector3 target = CursorRay().GetPoint(_grabDistance);
		_dragged.velocity = (target - HeldPoint) * pullSpeed;
	}

	private Vector3 HeldPoint
	{
		get { return _dragged.transform.TransformPoint(_localGrabPoint); }
	}

	private Ray CursorRay()
	{
		return Camera.main.ScreenPointToRay(Input.mousePosition);
	}

	private void TryPickUp()
	{
		if (Camera.main == null)
			return;

		RaycastHit hit;
		if (!Physics.Raycast(CursorRay(), out hit, maxDistance) || hit.rigidbody == null)
			return;

		_dragged = hit.rigidbody;
		_grabbedObject = hit.collider.gameObject;
		_localGrabPoint = _dragged.transform.InverseTransformPoint(hit.point);
		_grabDistance = hit.distance;
		if (DragGUIObject != null)
			DragGUIObject.SetActive(true);
	}

	private void LetGo()
	{
		_dragged = null;
		_grabbedObject = null;
		if (DragGUIObject != null)
			DragGUIObject.SetActive(false);
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
