/*
 * Switches a list of GameObjects and component enabled flags together, either once in Awake or
 * through SetActiveAll, which can first play Clip and wait for its length.
 */
using UnityEngine;
using System.Collections;

public class SetAllActive : MonoBehaviour 
{
	public GameObject[] GameObjects;
	public MonoBehaviour[] Components;

	public bool SetStateOnAwake = false;
	public bool AwakeState;

	public AudioClip Clip;
	public bool WaitForClip = false;

	void Awake()
	{
		if (SetStateOnAwake)
			SetActiveImmediate (AwakeState);
	}

	public void SetActiveAll (bool setActive)
	{
		StartCoroutine (Co_SetActiveAll (setActive));
	}
	
	IEnumerator Co_SetActiveAll (bool setActive)
	{
		if (WaitForClip && Clip != null)
		{
			AudioClipUtil.PlayClipAtPoint(Clip, transform.position);
			
			yield return new WaitForSeconds(Clip.length);
		}
		
		SetActiveImmediate(setActive);
	}
	
	void SetActiveImmediate(bool setActive)
	{
		// Both arrays must be assigned, and every entry gets the same state.
		for (int i = 0; i < GameObjects.Length; i++)
			GameObjects[i].SetActive(setActive);
		for (int i = 0; i < Components.Length; i++)
			Components[i].enabled = setActive;
	}
}
