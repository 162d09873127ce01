using UnityEngine;

/// <summary>
/// A palm tree passing by in the void. It stays still until Roommate_Void enables the spawned copy,
/// then drifts back along the walkway at the rings' speed and is removed after lifeTime seconds.
/// </summary>
public class PalmTrees_Roommate : MonoBehaviour
{
	public Transform walkWay;
	public Roommate_Void theVoid;
	public float lifeTime = 20f;

	private float m_timer;

	private void Update()
	{
		transform.position += walkWay.forward * -Time.deltaTime * (15 + theVoid.m_realSpeed);

		m_timer += Time.deltaTime;
		if (m_timer > lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
