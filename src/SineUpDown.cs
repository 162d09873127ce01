/*
 * Bobs the object up by dist on local y and back down, each leg taking time seconds, forever.
 */
using UnityEngine;

public class SineUpDown : MonoBehaviour
{
	public float dist;
	public float time;

	void Start()
	{
		iTween.MoveAdd(gameObject, iTween.Hash("y", dist, "time", time, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
	}
}
