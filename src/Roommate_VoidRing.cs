/*
 * Moves a ring backward along walkWay while spinning it once a second. When the ring has passed
 * the player, it plays the void's ring sound and destroys itself.
 */
using UnityEngine;

public class Roommate_VoidRing : MonoBehaviour {

	float m_timer = 0;
	Vector3 m_tweenFromPoint;
	public Transform player;
	public Transform walkWay;
	public Roommate_Void theVoid;
	float lastDistance = 9999;

	// Use this for initialization
	void Start () {
		m_tweenFromPoint = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		m_timer+=Time.deltaTime;

		transform.position += walkWay.forward * -Time.deltaTime * (15 + theVoid.m_realSpeed);
		transform.Rotate(0, 360.0f * Time.deltaTime, 0);
		float dist = Vector3.Distance(player.position, transform.position);
		// Growing distance means the closest point was passed; lastDistance starts at 9999, so the
		// first frame cannot trigger.
		if (dist > lastDistance) {
            theVoid.RingSound();
			GameObject.Destroy(gameObject);
		}
		lastDistance = dist;
	}
}
