/*
 * Marker PropertyAttribute with no fields or behaviour of its own.
 */
using UnityEngine;

public class SceneAttribute : PropertyAttribute {}
