/*
 * Gives a click a honk sound and a squash-and-recover scale ease, reached either through a
 * collider mouse click or a uGUI pointer press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Honker : MonoBehaviour, IPointerDownHandler {

	const float LowScale = 0.8f;
	const TorvaBexEasing.EaseType ScaleEasing = TorvaBexEasing.EaseType.EaseOutBack;

	private static AudioClip _honkClip;
	public AudioClip OverrideSound;
	public AudioClip ClipToPlay {
		get {
			// OverrideSound wins when set; otherwise the shared clip is used.
			return OverrideSound == null ? HonkClip : OverrideSound;
		}
	}

	private static AudioClip HonkClip {
		get {
			// Loads the honk clip from Resources on first use and caches it in a static shared by
			// all instances.
			_honkClip = _honkClip ?? Resources.Load("honk") as AudioClip;
			return _honkClip;
		}
	}

	private Vector3 _startScale;
	private Coroutine _scaleCoroutine;

	public void Awake() {
		// The rest scale is captured once, so repeated presses always ease back to it rather than
		// to a mid-ease size.
		_startScale = transform.localScale;
	}

	public void OnMouseDown() {
		// Stops the running ease so two coroutines don't fight over the scale.
		if(_scaleCoroutine != null) TorvaBexEasing.StopEase(transform, _scaleCoroutine);
		// Snaps to 80% of the rest scale and eases back over 0.35 s with an overshooting curve.
		_scaleCoroutine = TorvaBexEasing.EaseLocalScale(
			transform,
			_startScale * LowScale,
			_startScale,
			0.35f,
			ScaleEasing
		);

		AudioClipUtil.PlayClipAtPoint(
			ClipToPlay,
			transform.position
		);
	}

	/// <summary>
	/// Routes uGUI pointer presses to the same handler as mouse clicks.
	/// </summary>
	public void OnPointerDown(PointerEventData ped) {
		OnMouseDown();
	}

	// Utility: Auto generate a collider when added
	private void Reset() {
		// If this is on a uGUI element that has a RectTransform, don't
		// touch the collider at all.
		if(gameObject.GetComponent<RectTransform>() != null) return;

		// Otherwise, add a collider if there is none.
		if(collider == null) {
			var bc=gameObject.AddComponent<BoxCollider>();

			bc.isTrigger = true;

			bool boundsEmpty = true;
			// Fallback box of one unit at the object's position, used only if no renderer is
			// found.
			Bounds total = new Bounds(
				transform.position,
				Vector3.one
			);

			Renderer[] rs = GetComponentsInChildren<Renderer>();
			if(rs.Length > 0) {
				total = new Bounds(
					rs[0].bounds.center,
					rs[0].bounds.size
				);
				boundsEmpty = false;
				for(int i=1; i<rs.Length; i++) {
					total.Encapsulate(rs[i].bounds);
				}
			}

			SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
			if(smrs.Length > 0) {
				if(boundsEmpty) {
					total = new Bounds(
						smrs[0].bounds.center,
						smrs[0].bounds.size
					);
					boundsEmpty = false;
				}
				for(int i=0; i<smrs.Length; i++) {
					total.Encapsulate(smrs[i].bounds);
				}
			}

			// The box is fitted only when a renderer was found; otherwise it keeps its default
			// shape.
			if(!boundsEmpty) {
				bc.center = transform.InverseTransformPoint(total.center);
				// Converts the world-space bounds into the object's local space, undoing its
				// position and scale.
				bc.size = transform.InverseTransformVector(total.size);
			}
		}
	}

}
