/*
 * Creates one copy of prefab in Start at this object's world position and rotation.
 */
using UnityEngine;

public class SpawnPrefabOnStart : MonoBehaviour
{
    public GameObject prefab;

    void Start()
    {
        GameObject newObj = (GameObject)Instantiate(prefab);

        newObj.transform.position = transform.position;
        newObj.transform.rotation = transform.rotation;
	}
}
