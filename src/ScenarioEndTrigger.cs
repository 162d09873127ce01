/*
 * Ends the scenario when a Player-tagged collider touches it, by trigger or by collision: it
 * notifies the scene's MovieMakerGameController and plays the completion clip at the world origin.
 */
using UnityEngine;

public class ScenarioEndTrigger : MonoBehaviour
{
	public AudioClip levelCompleteClip;
		
	public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            TriggerEnd();
        }
    }
    
    public void OnCollisionEnter(Collision collision)
    {
    	OnTriggerEnter(collision.collider);
    }

	public void TriggerEnd()
	{
		FindObjectOfType<MovieMakerGameController>().OnEndTriggerTouched(this);
        AudioSource.PlayClipAtPoint(levelCompleteClip, Vector3.zero, 0.36f);
	}
}
