/*
 * Pushes and spins this object's rigidbody in a random direction, at Awake, at Start or on every
 * physics step, as the flags choose. The flags are independent, so setting both OnAwake and
 * OnStart applies two impulses.
 */
using UnityEngine;

public class AddRandomForce : MonoBehaviour
{
    public bool OnAwake;
    public bool OnFixedUpdate;
    public bool OnStart = true;
    public ForceMode ForceMode = ForceMode.VelocityChange;
    public float ForceAmount = 5f;

    public void Awake()
    {
        if (OnAwake) {
            ApplyForce();
        }
    }

    public void Start()
    {
        if (OnStart) {
            ApplyForce();
        }
    }

    public void FixedUpdate()
    {
        if (OnFixedUpdate) {
            ApplyForce();
        }
    }

    void ApplyForce()
    {
        // Random.onUnitSphere is a unit vector, so force and torque each have magnitude
        // ForceAmount, for example 5.
        rigidbody.AddForce(Random.onUnitSphere * ForceAmount, ForceMode);
        rigidbody.AddTorque(Random.onUnitSphere * ForceAmount, ForceMode);
    }
}
