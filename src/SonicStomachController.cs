/*
 * Maps a 0–1 size ratio onto blend shape 0 and a collider. SizeRatio stores the raw value,
 * reshapes it with the SizeCurve easing, sets the shape weight to the result times 100, and places
 * ColliderObject between the start and end transforms.
 */
using UnityEngine;

public class SonicStomachController : MonoBehaviour
{
    const float MaxBlendValue = 100;
    const int BlendShapeWeightIndex = 0;

	public SkinnedMeshRenderer SkinnedMeshRend;
	public TorvaBexEasing.EaseType SizeCurve = TorvaBexEasing.EaseType.Linear;

	public Transform ColliderObject;
	public Transform StartColliderState;
	public Transform EndColliderState;

	public float StartSize;

	bool _sizeInit = false; // needed so that start size is only set the first time
	float _sizeRatio;
	public float SizeRatio 
	{
		get
		{
			if (!_sizeInit)
			{
				SizeRatio = StartSize;
				_sizeInit = true;
			}

			return _sizeRatio;
		}

		set
		{
			_sizeRatio = value;
			
			value = TorvaBexEasing.Evaluate(SizeCurve, value);
			
			// With a Linear curve, a ratio of 0.5 gives a weight of 50 and a collider halfway
			// between the two states.
			SkinnedMeshRend.SetBlendShapeWeight(BlendShapeWeightIndex, value * MaxBlendValue);
			
			SetColliderState(value);
		}
	}

	void Awake()
	{
		Init();

		SetColliderState(TorvaBexEasing.Evaluate(SizeCurve, SizeRatio));
	}

	void Reset()
	{
		Init();
	}

	void Init()
	{
		if (SkinnedMeshRend == null)
			SkinnedMeshRend = GetComponent<SkinnedMeshRenderer>();

		SizeRatio = StartSize;
	}

	void SetColliderState(float amount)
	{
		if (ColliderObject == null || StartColliderState == null || EndColliderState == null)
		{
			Debug.LogWarning("collider states not set up! ", this);
			return;
		}

		// Vector3.Lerp clamps to the 0–1 range, so the collider stays between the two states even
		// when a curve overshoots.
		ColliderObject.transform.position = Vector3.Lerp(StartColliderState.position, EndColliderState.position, amount);
		ColliderObject.transform.localScale = Vector3.Lerp(StartColliderState.localScale, EndColliderState.localScale, amount);
	}
}
