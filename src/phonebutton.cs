using UnityEngine;

/// <summary>
/// A yes/no/next button on the phone. It unlocks once its look object has been gazed at for
/// unlockTime without a break (Roommate_LookObject forgives misses under 0.3 s).
/// </summary>
public class phonebutton : MonoBehaviour
{
	public Roommate_LookObject m_lookObject;
	public float unlockTime = 1f;

	public bool unlocked;
	public bool disabled;

	private void Awake()
	{
		if (m_lookObject == null)
		{
			m_lookObject = GetComponent<Roommate_LookObject>();
		}
	}

	private void Update()
	{
		// A hidden button is locked, so a button shown again for a later message must be gazed at
		// anew; the phone resets yes and no itself but never next.
		if (disabled)
		{
			unlocked = false;
		}
		else if (!unlocked && m_lookObject != null && m_lookObject.GetLookTime() >= unlockTime)
		{
			unlocked = true;
		}
	}

	/// <summary>
	/// Locks the button again for the next message, and restarts the gaze count.
	/// </summary>
	public void Reset()
	{
		unlocked = false;
		if (m_lookObject != null)
		{
			m_lookObject.SetLookTime(0f);
		}
	}
}
