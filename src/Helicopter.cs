/*
 * Fades a looping crash sound in and turns smoke on while a collider outside the Ragdoll layer
 * touches this trigger, and fades the sound out and stops smoke when one leaves.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour
{
	public AudioSource crashSound;
	public ParticleSystem smokeParticles;

	bool _canSmoke = false;
	float _targetVolume = 0;
	
	private void Start() 
	{
		crashSound.volume = 0;
		crashSound.Play();
		crashSound.loop = true;
	}

	private void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject.layer != (int)Layers.Ragdoll)
		{
			_targetVolume = 1;
			_canSmoke = true;
		}
	}

	private void OnTriggerStay(Collider other) 
	{
		if (other.gameObject.layer != (int)Layers.Ragdoll)
		{
			_targetVolume = 1;
			_canSmoke = true;
		}
	}

	private void OnTriggerExit(Collider other) 
	{
		if (other.gameObject.layer != (int)Layers.Ragdoll)
		{
			_targetVolume = 0;
			_canSmoke = false;
		}
	}
	
	private void Update() 
	{
		// Each frame covers 4·deltaTime of the remaining gap, about 7% at 60 fps, so the volume
		// eases instead of snapping.
		crashSound.volume = Mathf.Lerp(crashSound.volume, _targetVolume, 4 * Time.deltaTime);
		
		smokeParticles.enableEmission = _canSmoke;
	}
}
