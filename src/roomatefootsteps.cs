using UnityEngine;

/// <summary>
/// Someone walking past outside the room: enabling it plays stepCount steps, one every
/// stepInterval seconds, louder towards the middle of the walk, then it switches itself off.
/// </summary>
public class roomatefootsteps : MonoBehaviour
{
	public AudioClip[] steps;
	public int stepCount = 12;
	public float stepInterval = 0.55f;
	public float volume = 0.6f;

	private int m_stepsPlayed;
	private float m_timer;

	private void OnEnable()
	{
		m_stepsPlayed = 0;
		m_timer = 0f;
	}

	private void Update()
	{
		m_timer -= Time.deltaTime;
		if (m_timer > 0f)
		{
			return;
		}
		m_timer = stepInterval;

		if (m_stepsPlayed >= stepCount || steps.Length == 0)
		{
			enabled = false;
			return;
		}

		// 0 at the first and last step, 1 halfway.
		float nearness = Mathf.Sin(Mathf.PI * (m_stepsPlayed + 0.5f) / stepCount);
		AudioClipUtil.PlayClipAtPoint(steps[m_stepsPlayed % steps.Length], transform.position, Random.Range(0.95f, 1.05f), false, volume * nearness);
		m_stepsPlayed++;
	}
}
