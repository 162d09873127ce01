/*
 * Plays a sound when this body collides hard enough and is itself moving fast enough. It picks a
 * random clip when RandomClips has entries and otherwise uses Clip, and the Audio property finds
 * or adds the AudioSource on first use.
 */
using UnityEngine;

public class CollisionSound : MonoBehaviour 
{
	public bool OnlyOnce = false;
	private bool _played = false;
	private AudioSource _audio;
	
	public AudioSource Audio
	{
		get
		{
			if (_audio == null)
			{
				_audio = GetComponent<AudioSource>();
			}
			if (_audio == null)
			{
				_audio = gameObject.AddComponent<AudioSource>();
				
				// These distances are set only on a source created here; an existing AudioSource
				// keeps its own.
				Audio.minDistance = 2;
				Audio.maxDistance = 12;
			}
			return _audio;
		}
	}
	
	public AudioClip Clip;
	public float MinSelfSpeed;
	public float MinCollisionSpeed;
	public AudioClip[] RandomClips;
	public bool RandomizePitch = false;
	
	private void OnCollisionEnter(Collision collision)
	{
		if (OnlyOnce && _played) 
		{
			return;
		}
		
		// This is set before the speed checks, so with OnlyOnce a first collision that plays
		// nothing still blocks every later sound.
		_played = true;
		
		// A sound that is already playing is never cut off or restarted by a new collision.
		if (!Audio.isPlaying)
		{
			if (collision.relativeVelocity.magnitude >= MinCollisionSpeed)
			{
				float speed = rigidbody.velocity.magnitude;
				if (speed >= MinSelfSpeed)
				{
					Audio.clip = GetClipToPlay();
					if (RandomizePitch)
					{
						// Pitch is changed only when RandomizePitch is set; otherwise the source
						// keeps whatever pitch it had.
						Audio.pitch = Random.Range(0.85f, 1.15f);
					}
					Audio.Play();
				}
			}
		}
	}
	
	private AudioClip GetClipToPlay()
	{
		if (RandomClips.Length > 0)
		{
			return RandomClips[Random.Range(0, RandomClips.Length)];
		}
		
		return Clip;
	}
}
