/*
 * Sways the object along a fixed normalized axis around its starting local position with a sine
 * wave; each instance gets a random phase, so copies stay out of step.
 */
using UnityEngine;

public class SunShafts : MonoBehaviour
{
		public float speedMod = 0.8f;
		public float fMagnitude = 0.75f;
    private Vector3 v3Axis = new Vector3(1f, 0f, 0.25f);
    float randomOffset;
    Vector3 origPos;


    // Use this for initialization
    void Start ()
    {
        v3Axis.Normalize();
    		randomOffset = Random.Range(0.0f, 10f);

    		origPos = transform.localPosition;
    }

    void Update (){
    		// The offset swings between plus and minus fMagnitude; with speedMod 0.8, one full
    		// cycle takes about 7.9 seconds.
    		transform.localPosition = v3Axis * Mathf.Sin(Time.time * speedMod+randomOffset) * fMagnitude + origPos;
    }
}
