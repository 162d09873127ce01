/*
 * On its first collision with a collider named "polySurface5", plays the secret video and switches
 * the tv source to the secret clip; done blocks repeats.
 */
using UnityEngine;

public class Roommate_Remote : MonoBehaviour {

    public PlayVideo video;
    public AudioClip secretAudio;
    public AudioSource tv;

    private bool done;


    private void Start () {
	}

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.name == "polySurface5" && done == false)
        {
            print("cool");
            done = true;
            video.PlaySecret();
            tv.clip = secretAudio;
            tv.Play();
        }
        
    }

}
