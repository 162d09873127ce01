using UnityEngine;

/// <summary>
/// The player's arm once gamescript hands it over (IKMode): the IK hand reaches for the spot the
/// story picks and, in tickle mode, tickles Sonic while the player looks at that spot. Before rope
/// mode (and again with nosctrech) the hand stays within the arm's length.
/// </summary>
public class roommatejointmanager : MonoBehaviour
{
	public Roomate_Camera cam;
	public SonicScript sonic;
	public IKLimb ik;

	/// <summary>
	/// Degrees between the view and the spot within which the spot counts as looked at.
	/// </summary>
	public float lookAngle = 12f;
	public float handSpeed = 3f;

	public bool tickleMode;
	public bool tickleFingers;
	public bool footFetish;
	public bool nosctrech;
	public bool touchSonicFace;
	public bool m_ropeMode;

	private bool m_ikMode;
	private Vector3 m_restPosition;
	private float m_armLength;

	/// <summary>
	/// Takes over the arm: the hand follows ik.target from here on, starting from where it rests.
	/// </summary>
	public void IKMode()
	{
		m_ikMode = true;
		m_restPosition = ik.target.position;
		m_armLength = Vector3.Distance(ik.upperArm.position, ik.forearm.position) + Vector3.Distance(ik.forearm.position, ik.hand.position);
		ik.enabled = true;
		ik.IsEnabled = true;
	}

	/// <summary>
	/// Called by the slap: the arm goes loose like a rope and stretches as far as it reaches for.
	/// </summary>
	public void RopeMode2()
	{
		m_ropeMode = true;
	}

	private void Update()
	{
		if (!m_ikMode)
		{
			return;
		}

		// The face in the end, the bare foot in foot mode, the ear before that.
		Transform spot = touchSonicFace ? sonic.neckJoint : footFetish ? sonic.nakedFoot.transform : sonic.rightEarLookObject.transform;
		Vector3 goal = m_restPosition;

		if (touchSonicFace)
		{
			goal = spot.position;
		}
		else if (tickleMode && IsLookedAt(spot))
		{
			goal = spot.position;
			if (tickleFingers)
			{
				// The fingers scratch: the hand shakes a few centimetres from side to side.
				goal += ik.target.right * (Mathf.Sin(Time.time * 30f) * 0.03f);
			}
			sonic.Tickle();
		}

		if (!m_ropeMode || nosctrech)
		{
			Vector3 shoulder = ik.upperArm.position;
			goal = shoulder + Vector3.ClampMagnitude(goal - shoulder, m_armLength);
		}

		ik.target.position = Vector3.Lerp(ik.target.position, goal, Time.deltaTime * handSpeed);
	}

	private bool IsLookedAt(Transform spot)
	{
		Transform view = cam.transform;
		return Vector3.Angle(view.forward, spot.position - view.position) < lookAngle;
	}
}
