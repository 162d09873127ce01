/*
 * Drives a creature that starts with a full stomach and gives birth in batches. A hard enough hit
 * on a stomach collider, or OnPlayerStomp, starts the next BirthBatch, whose coroutine spawns its
 * prefabs one by one while lowering CurrentFoodAmount. Each change eases the stomach's SizeRatio,
 * and _birthing blocks further hits until the batch ends. The neck turns toward the main camera
 * each frame.
 */
using UnityEngine;
using System.Collections;

public class SonicBirthingController : MonoBehaviour
{
	[System.Serializable]
	public class BirthBatch
	{
		public GameObject[] Prefabs;
		public float Weight = 1;
	}
	
	public BirthBatch[] BirthBatches;
	
	int _birthBatchIndex = 0;
	bool _birthing;
	public TagCollider[] StomachColliders;
	public SonicStomachController StomachController;
	public Transform SpawnPos;
	
	float _currentFoodAmount;
	public float CurrentFoodAmount
	{
		get { return _currentFoodAmount; }
		set { 
			_currentFoodAmount = value;
			UpdateFoodAmount();
		}
	}
	
	float _maxFoodAmount;
	void InitMaxFoodAmount()
	{
		_maxFoodAmount = 0;
		// The maximum is the sum of all batch weights, so weights 1, 1 and 2 give 4.
		foreach(var prefabBatch in BirthBatches)
		{
			_maxFoodAmount += prefabBatch.Weight;
		}
	}
	
	public float MinForce = 150;
	public float SpawnForce = 50;

	public TorvaBexEasing.EaseType FatScaleEaseType = TorvaBexEasing.EaseType.EaseInOutBack;

	void Awake()
	{
		_neutralNeckRotation = Neck.localRotation;
		
		InitMaxFoodAmount();
		CurrentFoodAmount = _maxFoodAmount;
		
		foreach (TagCollider tagCollider in StomachColliders)
		{
			tagCollider.CollisionAction += OnCollisionAction;
		}
	}

	void OnCollisionAction(TagCollider tagCollider, Collision collision)
	{
		if (_birthing)
			return;

		if (collision.gameObject.CompareTag("Player"))
		{
			// the player is handled through the player stomping on the sonic heavy
		}
		else
		{
			// The impact measure is relative speed times the other body's mass: 5 m/s with a 40 kg
			// body gives 200, which reaches the default MinForce of 150.
			float force = collision.relativeVelocity.magnitude * collision.rigidbody.mass;
			if (force >= MinForce)
			{
				ApplyGoodCollision();
			}
		}
	}
	
	BirthBatch GetNextBirthBatch()
	{
		// Batches are used in order and nothing here resets the index, so once all are spent,
		// further hits do nothing.
		if (_birthBatchIndex >= BirthBatches.Length)
			return null;
		
		BirthBatch ret = BirthBatches[_birthBatchIndex];
		_birthBatchIndex++;
		
		return ret;
	}
	
	void ApplyGoodCollision()
	{
		Debug.Log("apply good collision");

		BirthBatch batch = GetNextBirthBatch();
		if (batch == null)
			return;
		
		_birthing = true;
		
		StartCoroutine(Co_SpawnBatch(batch));
	}
	
	IEnumerator Co_SpawnBatch (BirthBatch batch)
	{
		// Every batch removes the same share of the maximum whatever its own Weight, split across
		// its prefabs: with a maximum of 4 and three batches, a two-prefab batch removes 0.667 per
		// prefab, and after all batches the amount reaches 0.
		float overallAmount = _maxFoodAmount / BirthBatches.Length;
		float subAmount = overallAmount / batch.Prefabs.Length;

		float startDelay = 0;
		float sizeChangeDelay = 0.25f;
		float innerBatchDelay = 0.35f;
		float endDelay = 0.5f;

		PlayClip(BirthBatchStartSound, 1, 1);
		
		yield return new WaitForSeconds(startDelay);
		
		// Each prefab takes 0.6 s (0.25 s before spawning and 0.35 s after), plus 0.5 s at the
		// end, so three prefabs hold _birthing for 2.3 s.
		foreach(GameObject prefab in batch.Prefabs)
		{
			CurrentFoodAmount -= subAmount;
					
			yield return new WaitForSeconds(sizeChangeDelay);

			BirthObject(prefab);
            PlayClip(SingleBirthSound, 1, 1);
			
			yield return new WaitForSeconds(innerBatchDelay);
		}
		
		yield return new WaitForSeconds(endDelay);
		_birthing = false;

		PlayClip(BirthEndSound, 1, 1);
	}
	
	void BirthObject (GameObject prefab)
	{
		GameObject newObj = Instantiate(prefab, SpawnPos.position, SpawnPos.rotation) as GameObject;

		Rigidbody body = newObj.rigidbody;
		
		SonicController character = prefab.GetComponent<SonicController>();
		
		if (character == null)
		{
			TorvaBexEasing.EaseLocalScaleFrom(newObj.transform, newObj.transform.localScale * 0.1f, 0.25f, TorvaBexEasing.EaseType.EaseOutBounce);
		}
		
		if (body == null && character != null)
		{
			body = character.MainRigidBody;
		}
		
		if (body != null)
		{
			// Acceleration mode ignores mass, so every spawned body gets the same push.
			body.AddForce(SpawnPos.forward * SpawnForce, ForceMode.Acceleration);
		}
	}
	
	void UpdateFoodAmount()
	{
		SetFatnessRatio (_currentFoodAmount / _maxFoodAmount);
	}
	
	void SetFatnessRatio(float amount)
	{
		// An ease runs from the current ratio only when the ratio changes; the size sound plays at
		// half volume, its pitch follows the eased ratio, and it stops when the ease ends.
		if (StomachController.SizeRatio != amount)
		{
			AudioSource audSource = PlayClip(SizeChangeSound, 0.5f, 1);

			TorvaBexEasing.RunEase (this, StomachController.SizeRatio, amount, StomachEaseTime, FatScaleEaseType, scale => {
				StomachController.SizeRatio = scale;
				
				if(audSource != null){
					audSource.pitch = scale;
				}
				
			},()=>{
				if(audSource != null){
					audSource.Stop ();
				}
			});
		}
	}
	
	public void OnPlayerStomp(ControllerColliderHit hit)
	{
		if (_birthing)
			return;

		ApplyGoodCollision();
	}

	AudioSource PlayClip(AudioClip clip, float volume = 1, float pitch = 1)
	{
		if(clip == null)
			return null;

		AudioSource source = AudioClipUtil.PlayClipAtPoint(clip, transform.position, pitch);
		source.volume = volume;
		return source;
	}

	public Transform Neck;

	public float MaxLookAngle = 45;
	public float RandomLookAmount = 0.1f;
	public float LookSpeed = 25;
	void Update()
	{
		LookTowards(Camera.main.transform.position);
	}

	Quaternion _neutralNeckRotation;
	void LookTowards(Vector3 position)
	{
		Quaternion currentRot = Neck.localRotation;

		// Neck.rotation is set first so that Neck.localRotation can be read back in parent space.
		// That local aim is then limited to MaxLookAngle degrees from the neutral pose, jittered
		// by RandomLookAmount toward a random rotation, and approached at LookSpeed degrees per
		// second.
		Vector3 newDir = (Neck.position - position).normalized;
		Quaternion newRot = Quaternion.LookRotation(newDir, Vector3.left);
		Neck.rotation = newRot;

		// RotateTowards here...
		Quaternion clampedRot = Quaternion.RotateTowards(_neutralNeckRotation, Neck.localRotation, MaxLookAngle);
		clampedRot = Quaternion.Slerp(clampedRot, Random.rotation, RandomLookAmount);

		Neck.localRotation = Quaternion.RotateTowards(currentRot, clampedRot, Time.deltaTime * LookSpeed);
	}

	public float StomachEaseTime = 0.5f;
	public AudioClip BirthBatchStartSound;
	public AudioClip SingleBirthSound;
	public AudioClip BirthEndSound;
	public AudioClip SizeChangeSound;
	public bool _testReset;
	public bool _testHit;
}
