/*
 * Shows or hides this object depending on whether ControllerCamera has raised
 * RecordingTimeMaxedOut yet.
 */
using UnityEngine;

public class SetActiveOnDoneRecording : MonoBehaviour
{
	public bool ActiveBeforeDoneRecording;
	public bool ActiveAfterDoneRecording = true;

	bool _doneRecording = false;

	ControllerCamera ControllerCamera { get { return FindObjectOfType<ControllerCamera>(); } }

	void Start()
	{
		// The handler is subscribed before UpdateState may hide the object, so the later event can
		// still switch it back on.
		ControllerCamera.RecordingTimeMaxedOut += OnDoneRecording;

		UpdateState();
	}

	void OnDoneRecording()
	{
		_doneRecording = true;
		UpdateState();
	}

	void UpdateState()
	{
		gameObject.SetActive(_doneRecording ? ActiveAfterDoneRecording : ActiveBeforeDoneRecording);
	}
}
