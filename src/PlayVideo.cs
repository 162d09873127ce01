/*
 * Plays a looping movie on this object's shared material and restarts the tv audio source whenever
 * it stops. PlaySecret swaps in the second movie for 13 seconds. UnPlay then brings back the first
 * movie and sets the secret clip on the audio source, which Update keeps replaying.
 */
using UnityEngine;
using System.Collections;

public class PlayVideo : MonoBehaviour {

	public MovieTexture baseT;
	public MovieTexture secret;

	public AudioClip secretAudio;
	public AudioSource tv;

	public MeshRenderer render;

	// Use this for initialization
	void Start () {
		gameObject.renderer.sharedMaterial.SetTexture("_node_8550", baseT);
		baseT.Play();
		baseT.wrapMode = TextureWrapMode.Repeat;
		baseT.loop = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!tv.isPlaying) tv.Play();
	}

	public void PlaySecret() {
		baseT.Stop();
		gameObject.renderer.sharedMaterial.SetTexture("_node_8550", secret);
		secret.Play();
		secret.wrapMode = TextureWrapMode.Repeat;
		secret.loop = true;

		StartCoroutine(timeout());

	}

	public void UnPlay() {
		secret.Stop();
		gameObject.renderer.sharedMaterial.SetTexture("_node_8550", baseT);
		baseT.Play();
		baseT.wrapMode = TextureWrapMode.Repeat;
		baseT.loop = true;

		tv.clip = secretAudio;
		tv.Play();
	}

	IEnumerator timeout() {
		yield return new WaitForSeconds(13);
		UnPlay();
	}
}
