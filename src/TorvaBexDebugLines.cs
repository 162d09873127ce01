using UnityEngine;

/// <summary>
/// Debug shapes drawn with Debug.DrawLine, which keeps each line for duration seconds.
/// </summary>
public static class TorvaBexDebugLines
{
	private const int CircleSegments = 24;

	/// <summary>
	/// The twelve edges of the box.
	/// </summary>
	public static void AddBounds(Bounds bounds, Color color, float duration)
	{
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		Vector3[] corners = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			corners[i] = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
		}

		// Corners one bit apart share an edge.
		for (int i = 0; i < 8; i++)
		{
			for (int bit = 1; bit < 8; bit <<= 1)
			{
				if ((i & bit) == 0)
				{
					Debug.DrawLine(corners[i], corners[i | bit], color, duration);
				}
			}
		}
	}

	/// <summary>
	/// Three circles of the sphere, one around each axis.
	/// </summary>
	public static void AddSphere(Vector3 center, float radius, Color color, float duration)
	{
		for (int i = 0; i < CircleSegments; i++)
		{
			float a = 2f * Mathf.PI * i / CircleSegments;
			float b = 2f * Mathf.PI * (i + 1) / CircleSegments;
			Vector2 p = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * radius;
			Vector2 q = new Vector2(Mathf.Cos(b), Mathf.Sin(b)) * radius;
			Debug.DrawLine(center + new Vector3(p.x, p.y, 0f), center + new Vector3(q.x, q.y, 0f), color, duration);
			Debug.DrawLine(center + new Vector3(p.x, 0f, p.y), center + new Vector3(q.x, 0f, q.y), color, duration);
			Debug.DrawLine(center + new Vector3(0f, p.x, p.y), center + new Vector3(0f, q.x, q.y), color, duration);
		}
	}
}
