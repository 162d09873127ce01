/*
 * Plays a finger's own audio when the pointer or middle finger returns to within 0.01 of its rest
 * point; mode2 selects the second pair of rest points. The two fingers are checked the same way,
 * each on its own.
 */
using UnityEngine;

public class Roommates_FingerTap : MonoBehaviour {
	public Transform pointer;
	public Transform middle;
	bool m_canTapPointer = false;
	bool m_canTapMiddle = false;
	int m_frameCountPointer = 0;
	int m_frameCountMiddle = 0;
	public bool mode2 = false;

	Vector3 pointerStart = new Vector3(1.8796f, 1.233669f, 0.646508f);
	Vector3 middleStart = new Vector3(2.080524f, 1.1654f, 0.5982466f);

	public Vector3 pointerStart2 = new Vector3(2.015111f, 1.245244f, 0.6060591f);
	public Vector3 middleStart2 = new Vector3(2.210109f, 1.206604f, 0.5168189f);

	// Update is called once per frame
	void Update () {
		middle.audio.volume = 0.5f;
		pointer.audio.volume = 0.5f;

		float pointerDist = mode2 ? Vector3.Distance(pointerStart2, pointer.position) : Vector3.Distance(pointerStart, pointer.position);
		float middleDist = mode2 ? Vector3.Distance(middleStart2, middle.position) : Vector3.Distance(middleStart, middle.position);

		// A sound plays only on arrival while armed, and arriving disarms it. The frame counters
		// are never reset, so after three frames away in total, any frame away re-arms.
		if (pointerDist < 0.01f) {
			if (m_canTapPointer) {
				pointer.audio.Play();
			}
			m_canTapPointer = false;
		}
		else {
			m_frameCountPointer++;
			if (m_frameCountPointer > 2) m_canTapPointer = true;
		}

		if (middleDist < 0.01f) {
			if (m_canTapMiddle) {
				middle.audio.Play();
			}
			m_canTapMiddle = false;
		}
		else {
			m_frameCountMiddle++;
			if (m_frameCountMiddle > 2) m_canTapMiddle = true;
		}

	}
}
