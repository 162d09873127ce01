/*
 * Each physics step, finds the player whose head is nearest this object and pulls every player
 * whose head lies within MaxDistance toward it. Subclasses can read NearestCharacter after calling
 * this FixedUpdate.
 */
using UnityEngine;

public class Desirable : MonoBehaviour 
{
	private MovieMakerGameController GameController;
	
	protected SonicController NearestCharacter;
	
	public float MaxDistance = 5f;
	public float AttractionPower = 100f;
	
	private void Start()
	{
		GameController = GameObject.FindObjectOfType<MovieMakerGameController>();
	}
	
	protected virtual void FixedUpdate() 
	{
		// The limit is squared so it can be compared with sqrMagnitude without square roots;
		// MaxDistance 5 gives 25.
		float maxDist = MaxDistance*MaxDistance;
		float nearest = Mathf.Infinity;
		// This stays null when every entry in CurrentPlayers is null or the list is empty.
		NearestCharacter = null;
		
		foreach (var player in GameController.CurrentPlayers)
		{
			if (player == null) continue;
			
			float dist = (player.Head.transform.position - transform.position).sqrMagnitude;
			if (dist < nearest)
			{
				nearest = dist;
				NearestCharacter = player;
			}
			
			if (dist <= maxDist)
			{
				player.AttractTo(gameObject, AttractionPower);
				Debug.DrawLine(player.Head.transform.position, transform.position, Color.red);
			}
		}
	}
}
