/*
 * Tests whether a point lies inside a triangle by checking that the three sub-triangles the point
 * forms with each pair of corners all face the same way as the triangle's normal.
 */
using UnityEngine;

public static class Tools
{
	public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2)
	{
		Vector3 triangleNormal = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
		return IsPointInsideTriangle(ref point, ref triangle0, ref triangle1, ref triangle2, ref triangleNormal);
	}
	
	public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2, ref Vector3 triangleNormal)
	{
		// Collinear or repeated corners give a zero cross product, and such a triangle never
		// contains a point.
		if(Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0) == Vector3.zero)
			return false;
		
		Vector3 a = triangle0 - point, b = triangle1 - point, c = triangle2 - point;
		
		Vector3
			// Normal of PBC (u)
			normPBC = Vector3.Cross(b, c),
			// Normal of PCA (v)
			normPCA = Vector3.Cross(c, a),
			// Normal of PAB (w)
			normPAB = Vector3.Cross(a, b);
		
		// A point on an edge gives a zero dot product and still counts as inside.
		if(Vector3.Dot(normPBC, triangleNormal) < 0 || Vector3.Dot(normPCA, triangleNormal) < 0 || Vector3.Dot(normPAB, triangleNormal) < 0)
			return false;
		
		return true;
	}
}
