// Stand-in for Util (third-party locomotion helpers): vector helpers the movement scripts share.
using UnityEngine;

public static class Util
{
	// The part of vector lying in the plane whose normal is given.
	public static Vector3 ProjectOntoPlane(Vector3 vector, Vector3 normal)
	{
		Vector3 n = normal.normalized;
		return vector - n * Vector3.Dot(vector, n);
	}
}
