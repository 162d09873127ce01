/*
 * Pairs a transform with a matchTarget that Roommates_MatchBonesLord snaps it onto.
 */
using UnityEngine;

public class Roommates_MatchBone : MonoBehaviour {
	public Transform matchTarget;
}
