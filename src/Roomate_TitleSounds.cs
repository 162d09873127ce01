/*
 * Plays an intro clip after one second, then alternates two strum clips, the first about 2 s after
 * the intro ends and then every 9 s. Setting fadeOut ramps all three volumes linearly to zero over
 * one second and then removes the component.
 */
using UnityEngine;
using System.Collections;

public class Roomate_TitleSounds : MonoBehaviour {
	
	public AudioSource introSound;
	
	public AudioSource strumOne;
	public AudioSource strumTwo;
	
	float fadeOutTime = 1.0f;
	float delay = 2.0f;
	
	bool strumOneNext;
	
	public bool fadeOut = false;
	
	void Start () {
		StartCoroutine(openingSound());
		
	}
	
	void Update () {
		if(!introSound.isPlaying){
			// The delay also counts down during the first second, before the intro starts, which
			// is why openingSound resets it.
			delay -= Time.deltaTime;
			if(delay < 0 && !fadeOut){
				delay = 9f;
				if(strumOneNext){
					strumOne.Play();
				}else{
					strumTwo.Play();
				}
				// strumOneNext starts false, so strumTwo plays first.
				strumOneNext = !strumOneNext;
			}
		}
		
		if(fadeOut){
			fadeOutTime -= Time.deltaTime;
			
			strumTwo.volume = fadeOutTime;
			strumOne.volume = fadeOutTime;
			introSound.volume = fadeOutTime;
			
			if(fadeOutTime < 0){
				Destroy(this);
			}
		}
	}
	
	IEnumerator openingSound(){
		yield return new WaitForSeconds(1f);
		
		introSound.Play();
		delay = 2.0f;
	}
}
