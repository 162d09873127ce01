/*
 * Spawns food at FoodSpawnPos when the pull-string handle fires its Activated callback, which
 * Awake wires up. The spawn whose count equals CameraPickupTurnNumber yields the camera pickup
 * instead of random food. Update plays the ready sound once each time the handle goes from not
 * ready to both timer-ready and armed.
 */
using UnityEngine;

public class FeedingTube : MonoBehaviour 
{
	public PullString FoodHandle;
	public Transform FoodSpawnPos;
	public GameObject[] FoodPrefabs;
	public GameObject CameraPickupPrefab;
	public int CameraPickupTurnNumber = 3;
	public AudioClip SpawnSound;
	public AudioClip ReadySound;
	public ParticleSystem SpawnFoodParticleSystem;
	
	private int _spawns;
	private bool _couldSpawn;
	
	private bool CanSpawn { get { return FoodHandle.IsTimerReady && FoodHandle.IsArmed; } }
	private bool IsPullingFoodHandle { get { return FoodHandle.IsBeingActivated; } }
	
	public void SpawnNextFood()
	{
		// The count goes up before the check, so with the default of 3 the third pull gives the
		// camera pickup. Because the count keeps rising, this happens at most once per instance.
		_spawns++;
		
		if (SpawnFoodParticleSystem != null)
		{
			SpawnFoodParticleSystem.Play();
		}
		
		GameObject foodToSpawn = null;
		
		if (_spawns == CameraPickupTurnNumber)
		{
			foodToSpawn = CameraPickupPrefab;
		}
		else
		{
			foodToSpawn = FoodPrefabs[Random.Range(0, FoodPrefabs.Length)];
		}
		
		Spawn(foodToSpawn);
		
		PlayClip(SpawnSound);
	}
	
	public T Spawn<T>(T prefab) where T : Object
	{
		// Random.rotation gives each spawned item a random orientation.
		return Instantiate(prefab, FoodSpawnPos.position, Random.rotation) as T;
	}
	
	private void Awake() 
	{
		// Plain assignment replaces any handler that was set on the handle earlier.
		FoodHandle.Activated = OnFoodHandleActivated;
	}
	
	private void Update() 
	{
		bool canSpawn = CanSpawn;
		
		// _couldSpawn holds last frame's state, so the ready sound plays only on the frame
		// spawning becomes possible.
		if (canSpawn && !_couldSpawn)
		{
			PlayClip(ReadySound);
		}
		_couldSpawn = canSpawn;
	}
	private void OnFoodHandleActivated(PullString pullString)
	{
		SpawnNextFood();
	}
	
	private AudioSource PlayClip(AudioClip clip)
	{
		if (clip == null) return null;
		
		return AudioClipUtil.PlayClipAtPoint(clip, transform.position);
	}
}
