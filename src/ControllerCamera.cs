using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's film camera. From the start of the take it records the screen, FramesPerSecond
/// frames a second scaled down to FrameWidth, until MaxRecordingTime is used up.
/// </summary>
public class ControllerCamera : MonoBehaviour
{
	public float MaxRecordingTime = 30f;
	public int FramesPerSecond = 12;
	public int FrameWidth = 160;

	/// <summary>
	/// Share of MaxRecordingTime used so far, from 0 to 1. Static so the HUD needs no reference.
	/// </summary>
	public static float RecordingProgressRatio { get; private set; }

	/// <summary>
	/// Raised once, when the film runs out.
	/// </summary>
	public event Action RecordingTimeMaxedOut;

	/// <summary>
	/// The frames as an uncompressed AVI stores them: 24-bit BGR rows, bottom row first, each
	/// row padded to a multiple of 4 bytes.
	/// </summary>
	public List<byte[]> Frames { get; private set; }

	/// <summary>
	/// Follows the screen's aspect, rounded to an even number of rows.
	/// </summary>
	public int FrameHeight { get; private set; }

	private bool _recording;
	private bool _capturing;
	private float _recordedTime;
	private Texture2D _screenGrab;

	private void Start()
	{
		Frames = new List<byte[]>();
		FrameHeight = Mathf.Max(2, Mathf.RoundToInt(FrameWidth * (float)Screen.height / Screen.width * 0.5f) * 2);
		RecordingProgressRatio = 0f;
		_recording = true;
	}

	private void Update()
	{
		if (!_recording)
		{
			return;
		}

		_recordedTime = Mathf.Min(_recordedTime + Time.deltaTime, MaxRecordingTime);
		RecordingProgressRatio = _recordedTime / MaxRecordingTime;

		// A frame is due every 1 / FramesPerSecond seconds of the take.
		if (!_capturing && Frames.Count < _recordedTime * FramesPerSecond)
		{
			StartCoroutine(Co_CaptureFrame());
		}

		if (_recordedTime >= MaxRecordingTime)
		{
			StopRecording();
			if (RecordingTimeMaxedOut != null)
			{
				RecordingTimeMaxedOut();
			}
		}
	}

	public void StopRecording()
	{
		_recording = false;
	}

	private IEnumerator Co_CaptureFrame()
	{
		_capturing = true;

		// The screen can be read only once the frame is drawn.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		if (_screenGrab == null || _screenGrab.width != width || _screenGrab.height != height)
		{
			_screenGrab = new Texture2D(width, height, TextureFormat.RGB24, false);
		}
		_screenGrab.ReadPixels(new Rect(0, 0, width, height), 0, 0);

		// When frames take longer than a frame interval the same picture fills the gap, so the
		// movie keeps the take's timing.
		byte[] frame = ScaleToFrame(_screenGrab.GetPixels(), width, height);
		do
		{
			Frames.Add(frame);
		}
		while (Frames.Count < _recordedTime * FramesPerSecond);

		_capturing = false;
	}

	/// <summary>
	/// Nearest-pixel scaling of the screen, whose rows also run bottom first.
	/// </summary>
	private byte[] ScaleToFrame(Color[] pixels, int width, int height)
	{
		int stride = (FrameWidth * 3 + 3) & ~3;
		byte[] frame = new byte[stride * FrameHeight];
		for (int y = 0; y < FrameHeight; y++)
		{
			int sourceRow = y * height / FrameHeight * width;
			for (int x = 0; x < FrameWidth; x++)
			{
				Color c = pixels[sourceRow + x * width / FrameWidth];
				int i = y * stride + x * 3;
				frame[i] = (byte)(Mathf.Clamp01(c.b) * 255f);
				frame[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255f);
				frame[i + 2] = (byte)(Mathf.Clamp01(c.r) * 255f);
			}
		}
		return frame;
	}

	/// <summary>
	/// The player lives on a CharacterController: landing on top of a birthing character counts as
	/// a stomp.
	/// </summary>
	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		SonicBirthingController birthing = hit.collider.GetComponentInParent<SonicBirthingController>();
		if (birthing != null && hit.normal.y > 0.5f)
		{
			birthing.OnPlayerStomp(hit);
		}
	}
}
