/*
 * For ten seconds, pushes every ring within range of this object's starting position away from it,
 * with the vertical part always upward. After that the component disables itself.
 */
using UnityEngine;
using System.Collections.Generic;
public class Roommate_Tosser : MonoBehaviour {
	
	public List<Transform> rings = new List<Transform>();
	
	Vector3 m_pos;
	
	public float range = 1;
	public float scale = 1;
	
	float timer = 10;
	
	void Start () {
		m_pos = transform.position;
		
	}
	
	void Update () {
		
		for(var i = 0; i < rings.Count; i++){
			
			var dis = Vector3.Distance(m_pos,rings[i].position);
			if(dis < range){
				var final = rings[i].position  - m_pos;
				// The absolute y value means rings below the start point are pushed up, not down.
				final.y = Mathf.Abs(final.y);
				final = Vector3.Normalize(final);
				rings[i].rigidbody.AddForce(final * 10.0f * scale,ForceMode.Force);
			}
		
		}
		
		timer -= Time.deltaTime;
		if(timer < 0){
			this.enabled =false;
		}
	}
	
}
