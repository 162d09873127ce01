/*
 * Plain data: a segment given by two points, and a shape made of a list of segments with a life
 * value and a color.
 */
using UnityEngine;
using System.Collections.Generic;

public class TorvaBexLine {
	public Vector3 pointOne;
	public Vector3 pointTwo;

	public TorvaBexLine (Vector3 pointOne_INPUT, Vector3 pointTwo_INPUT) {
		pointOne = pointOne_INPUT;
		pointTwo = pointTwo_INPUT;
	}
}

public class TorvaBexShape {
	public float life;
	public Color color;
	public List<TorvaBexLine> lines = new List<TorvaBexLine>();

	public TorvaBexShape () {}
}
