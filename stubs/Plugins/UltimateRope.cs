// Stand-in for UltimateRope (third-party rope physics): the rope component the player keeps a reference to.
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
}
