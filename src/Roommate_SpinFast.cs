/*
 * Spins this object every frame and plays sounds on request; PlayRingSound starts two sources
 * together.
 */
using UnityEngine;

public class Roommate_SpinFast : MonoBehaviour
{
    public AudioSource spinSound;
    public AudioSource ringSound;
    public AudioSource ohno;
    public AudioSource gasm;

	void Start ()
    {
		
	}

    void Update()
    {
        // The fixed -49 degrees per frame makes the spin speed follow frame rate: 2940 degrees per
        // second at 60 fps.
        transform.Rotate(transform.up, -49f, Space.World);
    }

    public void PlaySpinSound()
    {
        spinSound.Play();
    }

    public void PlayRingSound()
    {
        ringSound.Play();
        gasm.Play();
    }
}
