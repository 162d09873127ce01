/*
 * Camera component holding a material; it turns itself off on Start when the system lacks image
 * effect support.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(Camera))]
public class OVRImageEffectBase : MonoBehaviour
{
	public Material material;

	protected void Start() {
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
	}
}
