/*
 * Pairs a background texture with its title for PhotoboothManager; Serializable so arrays of it
 * show in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class PhotoBoothTex
{
	public Texture texture;
	public string title;
}
