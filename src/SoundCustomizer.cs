using UnityEngine;
using System.Collections;

/// <summary>
/// The customizer's sound effects, and the music they duck and detune. Each effect plays with a
/// slightly random pitch so repeats do not sound the same.
/// </summary>
public class SoundCustomizer : MonoBehaviour
{
	public AudioSource music;
	public AudioSource cuckoo;
	public AudioSource twitch;
	public AudioSource shaker;
	public AudioSource creak;

	public float duckVolume = 0.15f;
	public float duckHoldTime = 12f;
	/// <summary>
	/// Chance that RandomlyEffectMusic detunes the music.
	/// </summary>
	public float effectChance = 0.5f;
	public float minMusicPitch = 0.6f;
	public float maxMusicPitch = 1.4f;

	private float _musicVolume = 1f;
	private Coroutine _duckCoroutine;
	private Coroutine _pitchCoroutine;

	private void Awake()
	{
		_musicVolume = music.volume;
	}

	public void PlayCuckoo()
	{
		Play(cuckoo);
	}

	public void PlayTwitch()
	{
		Play(twitch);
	}

	public void PlayShaker()
	{
		Play(shaker);
	}

	public void PlayCreak()
	{
		Play(creak);
	}

	private void Play(AudioSource source)
	{
		source.pitch = Random.Range(0.9f, 1.1f);
		source.Play();
	}

	/// <summary>
	/// Drops the music to duckVolume for duckHoldTime (long enough for the upload spin), then
	/// brings it back.
	/// </summary>
	public void DuckMusic()
	{
		if (_duckCoroutine != null)
			StopCoroutine(_duckCoroutine);
		_duckCoroutine = StartCoroutine(Co_DuckMusic());
	}

	private IEnumerator Co_DuckMusic()
	{
		yield return TorvaBexEasing.RunEase(this, music.volume, _musicVolume * duckVolume, 0.5f, TorvaBexEasing.EaseType.EaseOutCubic, v => music.volume = v);
		yield return new WaitForSeconds(duckHoldTime);
		yield return TorvaBexEasing.RunEase(this, music.volume, _musicVolume, 2f, TorvaBexEasing.EaseType.EaseInCubic, v => music.volume = v);
	}

	/// <summary>
	/// Sometimes detunes the music to a random pitch, which then slides back to normal.
	/// </summary>
	public void RandomlyEffectMusic()
	{
		if (Random.value >= effectChance)
			return;

		if (_pitchCoroutine != null)
			TorvaBexEasing.StopEase(this, _pitchCoroutine);
		music.pitch = Random.Range(minMusicPitch, maxMusicPitch);
		_pitchCoroutine = TorvaBexEasing.RunEase(this, music.pitch, 1f, 1.5f, TorvaBexEasing.EaseType.EaseOutCubic, p => music.pitch = p);
	}
}
