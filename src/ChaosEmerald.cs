/*
 * Drives a point light and a looping hold sound from whether this object is being dragged. Each
 * frame, Update picks a target range and intensity, steps two springs toward them and copies their
 * current values onto the light. It then sets the loop's volume from where the range spring sits
 * between the minimum and maximum range. Once the object has been grabbed with stayOn set, it
 * rests at 90% of the maximum after release instead of going dark.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ChaosEmerald : MonoBehaviour 
{
	public Light pointLight;
	public SpringFloat lightRangeSpring;
	public SpringFloat lightIntensitySpring;
	public float minLightRange = 0;
	public float maxLightRange;
	public float minIntensity = 0;
	public float maxIntensity;
	public bool stayOn = true;
	public AudioSource holdLoop;
	
	private bool _hasBeenGrabbed;
	private void Start() 
	{
		// The loop starts silent here and keeps playing, so Update only changes its volume and
		// never calls Play.
		holdLoop.loop = true;
		holdLoop.volume = 0;
		holdLoop.Play();
		
		lightRangeSpring.TargetValue = minLightRange;
		lightIntensitySpring.TargetValue = minIntensity;
	}
	
	private void Update() 
	{
		if (BetterDragRigidbodies.IsGettingDragged(gameObject))
		{
			lightRangeSpring.TargetValue = maxLightRange;
			lightIntensitySpring.TargetValue = maxIntensity;
			_hasBeenGrabbed = true;
		}
		else if (stayOn && _hasBeenGrabbed)
		{
			lightRangeSpring.TargetValue = maxLightRange*.9f;
			lightIntensitySpring.TargetValue = maxIntensity*.9f;
		}
		else
		{
			lightRangeSpring.TargetValue = minLightRange;
			lightIntensitySpring.TargetValue = minIntensity;
		}
		
		lightRangeSpring.Update();
		lightIntensitySpring.Update();
		
		pointLight.range = lightRangeSpring.CurrentValue;
		pointLight.intensity = lightIntensitySpring.CurrentValue;
		
		// InverseLerp clamps to 0..1, so spring overshoot cannot push the volume past full. For
		// example, min 0, max 10 and current 9 gives volume 0.9, which is the resting level after
		// release when stayOn holds.
		holdLoop.volume = Mathf.InverseLerp(minLightRange, maxLightRange, lightRangeSpring.CurrentValue);
	}
}
