/*
 * Drives three shader floats (_WaveAmount, _Pixelate, _Border) on every CanvasRenderer's material,
 * easing each toward its target with SmoothDamp in Update while the scale lerps back to one.
 * AnimateWaveAmountFromTo resets to an intro look: 6x scale, low pixelation, zero border and a
 * chosen wave start and end. Clicked plays a sound and kicks pixelation and scale so Update
 * animates them back. Each value keeps its own velocity field, which SmoothDamp updates between
 * frames.
 */
using UnityEngine;
using System;

public class WaveTitle : MonoBehaviour {
	public CanvasRenderer[] Renderers;

	public float dampLength = 1.5f;
	private float _smoothVelocity;
	private float _pixelSmoothVelocity;
	private float _borderSmoothVelocity;

	public AudioClip ClickClip;

	[SerializeField]
	private float _targetWaveAmount = 0.18f;
	[SerializeField]
	private float _currentWaveAmount = 0.18f;
	[SerializeField]
	private float _currentPixelate = 10.0f;
	[SerializeField]
	private float _targetPixelate = 128.0f;
	[SerializeField]
	private float _currentBorder = 0.9f;
	[SerializeField]
	private float _targetBorder = 0.49f;

	void Start() {
	}

	public void AnimateWaveAmountFromTo(float start, float end) {
		// Starts at 6x size; Update shrinks it toward one at 0.9 times deltaTime per frame.
		transform.localScale = Vector3.one * 6;

		_currentPixelate = 10.0f;
		SetPixelate(_currentPixelate);
		_currentWaveAmount = start;
		_targetWaveAmount = end;
		SetWaveAmount(_currentWaveAmount);
		_currentBorder = 0.0f;
		SetBorder(_currentBorder);
	}

	// Update is called once per frame
	void Update() {
		// The damping step and material write are skipped once the value is close enough to its
		// target.
		if(!Mathf.Approximately(
			_targetWaveAmount,
			_currentWaveAmount
		)) {
			_currentWaveAmount = Mathf.SmoothDamp(
				_currentWaveAmount,
				_targetWaveAmount,
				ref _smoothVelocity,
				dampLength
			);
			
			SetWaveAmount(_currentWaveAmount);
		}

		if(!Mathf.Approximately(transform.localScale.x, 1.0f)) {
			transform.localScale = Vector3.Lerp(transform.localScale,
				Vector3.one, Time.deltaTime*0.9f);
		}

		if(!Mathf.Approximately(
			_targetPixelate,
			_currentPixelate
		)) {
			// Pixelation damps 2.5 times slower, 3.75 s with the default 1.5 s.
			_currentPixelate = Mathf.SmoothDamp(
				_currentPixelate,
				_targetPixelate,
				ref _pixelSmoothVelocity,
				dampLength * 2.5f
			);
			
			SetPixelate(_currentPixelate);
		}

		// The border damps 5 times slower, 7.5 s with the default.
		SmoothDampHelper(
			ref _currentBorder,
			_targetBorder,
			ref _borderSmoothVelocity,
			SetBorder,
			5f
		);
	}

	/// <summary>
	/// Writes the damped value back through ref and applies it only while it is still away from the
	/// target.
	/// </summary>
	private void SmoothDampHelper(ref float current, float target, ref float velocity,
	                              Action<float> applyAction, float dampMod=1f)
	{
		if(!Mathf.Approximately(
			target,
			current
		)) {
			current = Mathf.SmoothDamp(
				current,
				target,
				ref velocity,
				dampLength * dampMod
			);
			
			applyAction(current);
		}
	}

	public void SetWaveAmount(float amount) {
		foreach(var r in Renderers) {
			// Renderers without a material are skipped.
			if(r.GetMaterial() != null) {
				r.GetMaterial().SetFloat("_WaveAmount", amount);
			}
		}
	}

	public void SetPixelate(float amount) {
		foreach(var r in Renderers) {
			if(r.GetMaterial() != null) {
				r.GetMaterial().SetFloat("_Pixelate", amount);
			}
		}
	}

	public void SetBorder(float amount) {
		foreach(var r in Renderers) {
			if(r.GetMaterial() != null) {
				r.GetMaterial().SetFloat("_Border", amount);
			}
		}
	}

	public void Clicked() {
		AudioClipUtil.PlayClip(ClickClip);
		_currentPixelate = 0.0f;
		SetPixelate(_currentPixelate);
		// Seeding a negative velocity makes SmoothDamp first carry the value below zero before it
		// turns back up toward the target.
		_pixelSmoothVelocity = -5f;

		// A z scale of 0 flattens the title; Update's lerp restores all three axes together.
		transform.localScale = new Vector3(0.5f, 0.9f, 0f);
	}
}
