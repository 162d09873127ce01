using UnityEngine;

/// <summary>
/// Arrow that points at Eggman while the player carries a worm. Hiding only turns the renderers
/// off, so the arrow can still be found to show it again.
/// </summary>
public class EggmanArrow : MonoBehaviour
{
	public Transform target;

	private void Start()
	{
		SetVisible(false);
	}

	public void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = visible;
		}
	}

	private void Update()
	{
		if (target != null)
			transform.LookAt(target.position);
	}
}
