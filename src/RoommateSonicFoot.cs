/*
 * Drives the stretch sound from this object's motion. Volume follows its average movement per
 * frame over the last 7 frames. Pitch follows its average distance over the last 4 frames from the
 * point recorded by Play.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoommateSonicFoot : MonoBehaviour
{
    public AudioSource stretchSound;

    private List<float> velocity;
    private List<float> distance;

    public float volMult = 0.3f;

    public Transform TargetObject;

    private Vector3 tagPos;

    private float delay = 10f;

    // Use this for initialization
    void Start () {
        velocity = new List<float>();
        distance = new List<float>();
        oldPos = gameObject.transform.position;
    }

    public void Play()
    {
        stretchSound.Play();
        tagPos = TargetObject.position;
    }

    private Vector3 oldPos;

	// Update is called once per frame
	void Update () {

        float currentVelocity = Vector3.Distance(gameObject.transform.position, oldPos);

        velocity.Add(currentVelocity);

        if(velocity.Count > 7)
        {
            velocity.RemoveAt(0);
        }

        float v = 0;

        for(var i = 0; i < velocity.Count;i++)
        {
            v += velocity[i];
        }

        v /= velocity.Count;

        distance.Add(Vector3.Distance(gameObject.transform.position, tagPos));

        if(distance.Count > 4)
        {
            distance.RemoveAt(0);
        }

        float d = 0;

        for (var i = 0; i < distance.Count; i++)
        {
            d += distance[i];
        }

        d /= distance.Count;


        // An average movement of 0.1 units per frame with volMult 0.3 gives a volume of 0.09. Lerp
        // clamps d, so pitch runs from 0.5 at distance 0 to 2 at distance 1 or more; before Play,
        // tagPos is the world origin.
        stretchSound.volume = v * 3f * volMult;
        stretchSound.pitch = Mathf.Lerp(0.5f, 2f, d);
        oldPos = gameObject.transform.position;

    }
}
