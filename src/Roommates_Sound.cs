using UnityEngine;

/// <summary>
/// Step sounds for the walk through the void: a random clip of the set, at this object's position.
/// </summary>
public class Roommates_Sound : MonoBehaviour
{
	public AudioClip[] footSteps;
	public AudioClip[] grass;

	public void PlayFootSteps(float pitch, float volume)
	{
		PlayRandom(footSteps, pitch, volume);
	}

	public void PlayGrass(float pitch, float volume)
	{
		PlayRandom(grass, pitch, volume);
	}

	private void PlayRandom(AudioClip[] clips, float pitch, float volume)
	{
		if (clips.Length == 0)
		{
			return;
		}
		AudioClipUtil.PlayClipAtPoint(clips[Random.Range(0, clips.Length)], transform.position, pitch, false, volume);
	}
}
