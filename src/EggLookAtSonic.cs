/*
 * Each frame, turns this object toward a scene object found by name, turning only around the
 * vertical axis and easing into the new rotation.
 */
using UnityEngine;

public class EggLookAtSonic : MonoBehaviour
{
    public string sonicName = "Heron";
    private Transform sonic;

    // Use this for initialization
    void Start()
    {
        sonic = GameObject.Find(sonicName).transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Lifting the target point to this object's height keeps the look direction horizontal.
        // The blend factor of deltaTime times 3 closes part of the remaining angle each frame.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(((sonic.position + Vector3.up * (transform.position.y - sonic.position.y)) - transform.position).normalized, Vector3.up), Time.deltaTime * 3);

    }
}
