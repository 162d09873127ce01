/*
 * A Desirable subclass that only adds a serialized TurnSpeed value.
 */
using UnityEngine;

public class SpikeRhino : Desirable
{
	public float TurnSpeed = 45;
}
