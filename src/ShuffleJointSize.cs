/*
 * Lets buttons randomize a character's joint scales and its body, eye and background colors, while
 * Update eases the scales and colors toward the chosen targets each frame. Scale targets are saved
 * to and restored from SecretDataTracker as a MySonicData record. The body color also goes there,
 * and SetSonicColor reads it back. Most shuffles play sounds through the SoundCustomizer found in
 * Start.
 */
using UnityEngine;

public class ShuffleJointSize : MonoBehaviour {
	public Transform[] joints;
	public float[] jointTargetScale;
	public Transform headJoint;
	public float headJointTargetScale = 1f;
	public Transform[] feetJoints;
	public float[] feetJointsTargetScale;
	public float speed = 3;
	public float minScale;
	public float maxScale;

	private Material sonicMat;
	private Material sonicBodyMat;
	public Renderer sonicRenderer;
	public Renderer sonicBodyRenderer;
	public Renderer sonicEyeRenderer;
	public Renderer sonicEyeRenderer2;
	public Material bgMat;
	private Material sonicEyeMat;
	private Material sonicEyeMat2;
	public Color sonicTargetColor;
	public Color bgTargetColor;
	private Color sonicOriginalColor;
	public HeadLookAt headLook;
	
	public ParticleSystem rings;
	public float ringsMax = 8;
	private SoundCustomizer sound;

	void Start() {
		sonicOriginalColor = sonicTargetColor;
		// Targets start at 1, and LoadSonic may then replace these arrays with saved ones.
		for(int i = 0; i< jointTargetScale.Length; i++) {
			jointTargetScale[i] = 1;
		}
		for(int i = 0; i< feetJointsTargetScale.Length; i++) {
			feetJointsTargetScale[i] = 1;
		}
		rings.Stop();
		sound = FindObjectOfType<SoundCustomizer>();
		
		// Renderer.material and materials give per-renderer instances, so tinting these leaves
		// shared assets untouched; bgMat is edited directly.
		sonicMat = sonicRenderer.materials[0];
		sonicBodyMat = sonicBodyRenderer.material;
		sonicEyeMat = sonicEyeRenderer.material;
		sonicEyeMat2 = sonicEyeRenderer2.material;

		LoadSonic();
	}
	
	public void ResetSonic() {
		for(int i = 0; i< jointTargetScale.Length; i++) {
			jointTargetScale[i] = 1;
		}
		for(int i = 0; i< feetJointsTargetScale.Length; i++) {
			feetJointsTargetScale[i] = 1;
		}
		headJointTargetScale = 1;
		sonicTargetColor = sonicOriginalColor;
		SecretDataTracker.SetSonicColor(sonicTargetColor);
		SaveSonic();
		EmitRing();
	}

	void Update() {
		for(int i = 0; i < joints.Length; i++) {
			// Uniform scale is driven by the x component. Each joint needs an entry at the same
			// index in its target array, and the feet arrays follow the same rule.
			float scale = 1 * Mathf.Lerp(joints[i].localScale.x, jointTargetScale[i], Time.deltaTime * speed);
			joints[i].localScale = new Vector3(scale, scale, scale);
		}
		float headScale = 1 * Mathf.Lerp(headJoint.localScale.x, headJointTargetScale, Time.deltaTime * speed);
		headJoint.localScale = new Vector3(headScale, headScale, headScale);
		for(int i = 0; i < feetJoints.Length; i++) {
			float footScale = 1 * Mathf.Lerp(feetJoints[i].localScale.x, feetJointsTargetScale[i], Time.deltaTime * speed);
			feetJoints[i].localScale = new Vector3(footScale, footScale, footScale);
		}
		
		bgMat.color = Color.Lerp(bgMat.color, bgTargetColor, Time.deltaTime * speed);
		sonicMat.color = Color.Lerp(sonicMat.color, sonicTargetColor, Time.deltaTime * speed);
		sonicBodyMat.color = Color.Lerp(sonicMat.color, sonicTargetColor, Time.deltaTime * speed);
	}
	
	public void EmitRing() {
		rings.Emit(1);
	}
	
	public void ShuffleColor() {
		// Only the target changes here. SecretDataTracker gets the new color at once, while the
		// material eases toward it over the next frames.
		sonicTargetColor = new Color(Random.Range(0,1f), Random.Range(0,1f), Random.Range(0,1f));
		sound.PlayCuckoo();
		sound.RandomlyEffectMusic();
		
		SecretDataTracker.SetSonicColor(sonicTargetColor);
	}
	
	public void ShuffleEyeColor() {
		sonicEyeMat.color = new Color(Random.Range(0,1f), Random.Range(0,1f), Random.Range(0,1f));
		sonicEyeMat2.color = sonicEyeMat.color;
		headLook.PickRandomLookPoint();
		sound.PlayShaker();
		sound.RandomlyEffectMusic();
	}
	
	public void ShuffleBGColor() {
		bgTargetColor = new Color(Random.Range(0,1f), Random.Range(0,1f), Random.Range(0,1f));
		RenderSettings.fog = true;
		// The fog tint is the background color lightened by 0.26 per channel minus another random
		// color, so it varies even for the same background.
		RenderSettings.fogColor = bgTargetColor + Color.white * 0.26f - (new Color(Random.Range(0,1f), Random.Range(0,1f), Random.Range(0,1f)));
		sound.PlayCuckoo();
		sound.RandomlyEffectMusic();
	}
	
	public void ShuffleHead() {
		sound.PlayTwitch();
		sound.PlayCreak();
		headJointTargetScale = Random.Range(minScale, maxScale);
		sound.RandomlyEffectMusic();
		SaveSonic();
	}
	
	public void ShuffleFeet() {
		sound.PlayTwitch();
		sound.PlayCreak();
		for(int i = 0; i < feetJointsTargetScale.Length; i++) {
			feetJointsTargetScale[i] = Random.Range(minScale, maxScale);
		}
		sound.RandomlyEffectMusic();
		SaveSonic();
	}

	/// <summary>
	/// Returns the material's current color, which lags sonicTargetColor right after a shuffle.
	/// </summary>
	public Color GetSonicColor()
	{
		return sonicMat.color;
	}

	public void Shuffle() {
		sound.PlayTwitch();
		sound.PlayCreak();
		for(int i = 0; i < joints.Length; i++) {
			jointTargetScale[i] = Random.Range(minScale, maxScale);
		}
		sound.RandomlyEffectMusic();
		SaveSonic();
	}

	public void SaveSonic()
	{
		// Called after every scale shuffle and reset, so the stored record follows the current
		// targets.
		SecretDataTracker.SetJointScale(new MySonicData{baseJointScale = jointTargetScale, feetJointScale = feetJointsTargetScale, headJointScale = headJointTargetScale});
	}

	private void LoadSonic()
	{
		var data = SecretDataTracker.GetJointScale();
		// With no saved record, the defaults of 1 and the inspector color stay.
		if(data != null) {
			headJointTargetScale = data.headJointScale;
			jointTargetScale = data.baseJointScale;
			feetJointsTargetScale = data.feetJointScale;
			sonicTargetColor = SecretDataTracker.GetSonicColor();
		}
	}
}
