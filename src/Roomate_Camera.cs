/*
 * Drives the camera field of view and a world-space crosshair for either one Unity camera or a
 * left/right eye pair under an OVR camera controller. SetFov sets target values, or jumps to them
 * when forced, and LateUpdate eases the current FOV toward the target and applies it. LateUpdate
 * then places the crosshair in front of the player and scales it to the visible frustum height at
 * that distance. At the end of every LateUpdate the targets fall back to the base values, so a
 * changed FOV lasts only while SetFov is called each frame. DoFadeOut closes the view from top and
 * bottom by shrinking the camera rects.
 */
using UnityEngine;
using System;
using System.Collections;

public class Roomate_Camera : MonoBehaviour {
	/// <summary>
	/// The target FOV
	/// </summary>
	float m_targetFov = 0f;
	float m_baseFov = 80.0f;
	float m_currentFov = 80.0f;

	/// <summary>
	/// Must be set before Start runs, because Start uses it to choose a base FOV of 100 or 80 and
	/// to build the white texture.
	/// </summary>
	[NonSerialized]
	public bool IsOcculus = false;

    OVRCrosshair Crosshair = new OVRCrosshair ();

	/// <summary>
	/// The offset.
	/// </summary>
	/// <description>
	/// Value for calculating the crosshair based on a constant fov.
	/// </description>
	public float offset = 0.7f; // occulus fov will always be same so there is no need to calculate this value..
	public OVRCameraController ovrCamController = null; // Used for https://developer.oculus.com/documentation/game-engines/latest/concepts/unityocc-frustums/

	float m_offset = 1.77f;
	public float forceOffset = 1.77f;
    public Transform crosshair = null;
	
	float crossScale = 0;
	float m_currentCrossScale = 0f;
	float m_targetCrossScale = 0f;
	
	public Camera rightCam = null;
	public Camera leftCam = null;
	
	public PlayerScript player = null;
	
	public Texture CrosshairImage;
	private Texture2D m_white;
	
	[NonSerialized]
	public bool useForceOffset = false;
	
	/// <summary>
	/// The size of the cross hair.
	/// </summary>
	public float screenSize =0;
	/// <summary>
	/// The size scale factor of the cross hair.
	/// </summary>
	public float size = 1.8f;
	
	void OnGUI(){
		var w = Screen.width;
		var h = Screen.height;
		
		var cameraHeight = 80f;
		var screenResolutionH = h/cameraHeight * 2f;
		var scale = screenResolutionH * 0.2f;
	}
	
	void Start ()
	{
		if(IsOcculus){
			
			// Create a 2x2 pixel picture used for hiding game stuff.
			m_white = new Texture2D(2,2);
			Color[] pixel = new Color[4] { Color.white, Color.white, Color.white , Color.white };
			m_white.SetPixels(pixel);
			m_white.Apply();

            m_baseFov = 100f;
		}else{
			m_baseFov = 80f;
		}

		// Current and target both start at the base, so there is no ease-in on the first frame.
		m_targetFov = m_baseFov;
		m_currentFov = m_baseFov;
		
		m_targetCrossScale = 1;
		m_currentCrossScale = 1;
	}

	void LateUpdate ()
	{
		// Exponential ease rather than a fixed duration: at 60 fps t is about 0.1, so going from
		// 80 toward 100 moves current to 82 in one frame.
		m_currentFov = Mathf.Lerp (m_currentFov, m_targetFov, Time.deltaTime * 6.0f);
		
		if (IsOcculus) {
			// If the controller is disabled, both eye cameras get the FOV directly.
			if(ovrCamController.enabled){
				ovrCamController.SetVerticalFOV(m_currentFov);
			}else{
				rightCam.fieldOfView = m_currentFov;
				leftCam.fieldOfView = m_currentFov;
			}
		} else {
			camera.fieldOfView = m_currentFov;
		}
		
		// Outside Oculus the crosshair sits at this fixed distance of 1.1 units.
		float final_offset = 1.1f;
		//Calculate the offset. Converting eye position to one point
		m_offset = Mathf.Lerp(m_offset,(useForceOffset)?forceOffset:offset,Time.deltaTime * 17.0f);
		if(IsOcculus){
			float dist = Vector3.Distance(rightCam.transform.position,leftCam.transform.position);
			float fixedDist = dist/ rightCam.aspect;
			// Example: eyes 0.064 apart with aspect 0.8 give fixedDist 0.08, and at 90 degrees
			// tan(45) is 1, so the distance is 0.04 before m_offset is added.
			final_offset = (fixedDist * 0.5f) / Mathf.Tan(rightCam.fieldOfView * 0.5f * Mathf.Deg2Rad);
			final_offset += m_offset;
		}
        crosshair.position = player.GetPosition() + player.GetForward().normalized * final_offset;
        crosshair.forward = player.GetForward().normalized;
		
		m_currentCrossScale = Mathf.Lerp(m_currentCrossScale,m_targetCrossScale,Time.deltaTime * 6.0f);

		// Frustum height divided by size keeps the crosshair at a constant share of the view. At
		// distance 1.1 and FOV 80, the height is 2*1.1*tan(40), about 1.846, and the scale is
		// about 1.03.
		crosshair.localScale = (Vector3.one * (FrustumHeightAtDistance(final_offset)/(size)));

		//Reset values: Using fixed crosshair distance for calculating scale.
		m_targetFov = m_baseFov;
		m_targetCrossScale = 1;
		offset = 1;
	}
	
	public void DoFadeOut(){
		
		StartCoroutine( FadeOut() );
	}

	/// <summary>
	/// timer grows by 0.07 per step, so the loop runs 15 times with 0.01 s waits. Size eases from 0
	/// to 0.5, so the viewport height 1-2*size ends at 0. Clamp01 caps the last ease input at 1.
	/// </summary>
	private IEnumerator FadeOut(){
		
		var timer = 0f;
		while( timer < 1.0f ){ 
			timer += 0.07f;		
			var size = TorvaBexEasing.EaseOutCubic(0,1,Mathf.Clamp01(timer)) * 0.5f;
			
			if(IsOcculus){
				rightCam.rect = new Rect(0.5f, size,4.999999f, 1f-(size*2f));
				leftCam.rect = new Rect(0f, size,0.5f, 1f-(size*2f));
			}else{
				camera.rect = new Rect(0, size, 1f, 1f-(size*2f));
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// Standard frustum height formula: 2*d*tan(FOV/2). In Oculus mode the right eye's FOV stands
	/// for both eyes.
	/// </summary>
	public float FrustumHeightAtDistance(float distance){
		var result = 0f;
		if(!IsOcculus){
			result = 2.0f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		}else{
			result = 2.0f  * distance * Mathf.Tan(rightCam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		return result;
	}
	
	/// <summary>
	/// In Oculus mode the cross value goes into offset, not the cross-scale target. With force, the
	/// current values jump at once and the FOV is pushed to the camera now instead of waiting for
	/// LateUpdate.
	/// </summary>
	public void SetFov(float targetFov,float occTargetFov, float targetCross,float occtargetCross,bool force = false)
	{
		
		if(IsOcculus){
			m_targetFov = occTargetFov;
			offset = occtargetCross;
			
			if(force){
				m_currentFov = occTargetFov;
				m_currentCrossScale = occtargetCross; 
			}
			
		}else{
			m_targetFov = targetFov;
			m_targetCrossScale = targetCross;
			
			if(force){
				m_currentFov = targetFov;
				m_currentCrossScale = targetCross; 
			}
		}
		
		if(force){
			if(IsOcculus){
				ovrCamController.SetVerticalFOV(m_currentFov);
			}else{
				camera.fieldOfView = m_currentFov;
			}
		}
	}
}
