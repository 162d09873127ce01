/*
 * Instantiates EventSystemPrefab only when the static _eventSystemInstance is null, so once one
 * exists, spawners that wake later skip spawning.
 */
using UnityEngine;

public class EventSystemSpawner : MonoBehaviour {
	public UnityEngine.EventSystems.EventSystem EventSystemPrefab;
	private static UnityEngine.EventSystems.EventSystem _eventSystemInstance;
	private void Awake() {
		// Unity's overloaded null check also treats a destroyed instance as null, so a later
		// spawner replaces it.
		if (_eventSystemInstance == null)
			SpawnEventSystem();
	}

	private void SpawnEventSystem() {
		_eventSystemInstance = Instantiate(EventSystemPrefab) as UnityEngine.EventSystems.EventSystem;
	}
}
