/*
 * Drives a scripted headset scene as a state machine keyed on act. A title screen lets a held gaze
 * on one of two objects begin or exit. A chain of acts then advances on phone choices, flags set
 * by the characters, a breaking shoe joint, gaze on morphing eyes and a thrown phone, and ends by
 * starting theVoid. TorvaBexStart must run first: it picks the headset or single camera, instances
 * the room and title materials and zeroes their _Pre value, which the title and act 0 then fade.
 * Update tests every act block in source order and decrements the shared m_timer last, while
 * LateUpdate reloads the scene when the headset view stays motionless.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gamescript : MonoBehaviour{
	/// <summary>
	/// Current step of the sequence; the values are ids, not an order. The flow is -1 (title),
	/// 328947, 0, 1, 2 or 3, 4, 6969666, 5, 6, 88, 89, 112, 999, 90, 7, 8, 922, 6372, 9.
	/// </summary>
	int act = -1;
	/// <summary>
	/// True on the first frame of an act; entry blocks do their one-time setup and clear it, and
	/// each transition sets it again.
	/// </summary>
	bool startAct = true;

	public SkinnedMeshRenderer eyes_partOne;
	public SkinnedMeshRenderer eyes_partTwo;

	public Color skybox;


	bool noOcculusMode = false;

	public AudioSource tvAudio;

    GameObject sonicShoeGO;
	public SonicScript m_sonic;
	public EggMan m_eggMan;
	PlayerScript m_player;
	public Transform monoculus;
	Roommate_Phone m_phone;
	public roommatejointmanager m_myBones;
	/// <summary>
	/// Seconds spent in act 88 before the "distracted" message; afterwards it is set to 1e24 so the
	/// countdown cannot fire again during play.
	/// </summary>
	float hurryup = 40;

	/// <summary>
	/// Shared countdown in seconds: acts set it on entry and test it, and Update subtracts
	/// Time.deltaTime once per frame, so it keeps going negative when no act resets it.
	/// </summary>
	float m_timer;

	public HingeJoint sonicShoe;
	public Collider[] regfootcollider;
	public Transform shoePoint;
	public IKLimb sonicLeg;
	public Renderer sonicFoot;
	public GameObject secondhandcol;

	public Transform blushOne;
	public Transform blushTwo;

	public Collider footBack;

	public Transform freakJoint;

	public roomatefootsteps footSteps;

	public RoommateSonicFoot sonicfeet;
	
	/// <summary>
	/// Instanced room materials; roomMatsStart holds their original _Pre values at the same index,
	/// both filled by TorvaBexStart.
	/// </summary>
	List<Material> roomMats;
	List<float> roomMatsStart;
	
	void SetPrecision(float pre, Material mat){
		mat.SetFloat("_Pre", pre);
	}
	
	void SetAllPrecision(float pre){
		for(int a = 0; a < roomMats.Count; a++){
			SetPrecision(pre, roomMats[a]);
		}
	}
	
	/// <summary>
	/// Moves _Pre linearly from its current value to target, advancing t by 0.02 per resume, so
	/// about time/0.02 steps are taken whatever the real frame time. For example, time 2 from 0 to
	/// 1 sets 0.01, 0.02 and so on, and stops at 1 after 100 steps; if the value already equals
	/// target it returns at once.
	/// </summary>
	IEnumerator Pre(float time, float target, Material mat){
		float startValue = mat.GetFloat("_Pre");		 
		float currentValue = startValue;
		float t = 0;
		while(Mathf.Abs(target - currentValue) > 0.001f){
			t += 0.02f;
			currentValue = startValue + (target-startValue)*(t/time);
			SetPrecision(currentValue, mat);
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Fades every room material back to the _Pre value it had before TorvaBexStart zeroed it;
	/// roomMatsStart is index-aligned with roomMats.
	/// </summary>
	void PreCo(){
		for(int a = 0; a < roomMats.Count; a++){
			StartCoroutine(Pre(2, roomMatsStart[a], roomMats[a]));
		}

		
	}

	
	
	public float titleMatsStart;
	public Roomate_Camera cam;
	public Transform cameraTweenPoint;
	Vector3 starPointCam;
	
	
	/// <summary>
	/// Fades every title material's _Pre to 0 over 1 s when the title act is left.
	/// </summary>
	void PreTitle(){
		for(int a = 0; a < titleMats.Count; a++){
			StartCoroutine(Pre(1, 0, titleMats[a]));
		}
	}

	/// <summary>
	/// Material of the object named "insideout", kept out of titleMats and faded on its own at the
	/// start of act 0.
	/// </summary>
	Material checkedwall;

	bool firstSlap = false;


	//TITLE STUFF============
	public Roommate_LookObject exitLookObject;
	public Roommate_LookObject beginLookObject;
	public Transform exitLookObjectT;
	public Transform beginLookObjectT;
	
	float m_exitTime = 0;
	float m_beginTime = 0;
	
	
	List<Material> titleMats;
	
	public OVRCameraController camcontr;

	public Camera blackCam;
	public Roomate_TitleSounds title;

    /// <summary>
    /// Must run before the first Update, which dereferences sonicShoeGO, cam and the material lists
    /// set here.
    /// </summary>
    public void TorvaBexStart()
    {

		QualitySettings.antiAliasing = 2;
		

        // Cached because the HingeJoint component is destroyed when it breaks in act 89; sonicShoe
        // then compares equal to null, but the GameObject and its other components remain.
        sonicShoeGO = sonicShoe.gameObject;

		MeshRenderer[] ms = FindObjectsOfType<MeshRenderer>();



		roomMats = new List<Material>();
		titleMats = new List<Material>();
		roomMatsStart = new List<float>();
		
		string shaderCompare = string.Empty;
		for(int a = 0; a < ms.Length; a++){
			for(int x = 0; x < ms[a].sharedMaterials.Length; x++){
				shaderCompare = ms[a].sharedMaterials[x].shader.name;
				if(shaderCompare == "Custom/LightMap" || shaderCompare == "Custom/NoLightMap" || 
				   shaderCompare == "Custom/NoLightII" || shaderCompare == "Custom/NoLightMapIgnoreStencil" || shaderCompare == "Custom/LightMapIgnoreStencil" || shaderCompare == "Custom/NoLightMapStencilContent"){
					// renderer.materials returns per-renderer instances, so zeroing _Pre affects
					// only this renderer; the start value is saved first so PreCo can restore it.
					roomMats.Add(ms[a].materials[x]);
					roomMatsStart.Add(roomMats[roomMats.Count-1].GetFloat("_Pre"));
					roomMats[roomMats.Count-1].SetFloat("_Pre", 0);
				}
				if(shaderCompare == "Custom/NoLightColor" || shaderCompare == "Custom/NoLight"){
					if(ms[a].gameObject.name == "insideout"){
						checkedwall = ms[a].material;
						
					}else{
						titleMats.Add(ms[a].materials[x]);
					}
				}
			}
			
		}
		
		SkinnedMeshRenderer[] skm = FindObjectsOfType<SkinnedMeshRenderer>();
		for(int a = 0; a < skm.Length; a++){
			for(int x = 0; x < skm[a].sharedMaterials.Length; x++){
				shaderCompare = skm[a].sharedMaterials[x].shader.name;
				if(shaderCompare == "Custom/NoLightMap" || shaderCompare == "Custom/NoLightMap" || 
				   shaderCompare == "Custom/NoLightII"  || shaderCompare == "Custom/NoLightMapIgnoreStencil" 
				    || shaderCompare == "Custom/NoLightMapIgnoreContent"
				    ){
					roomMats.Add(skm[a].materials[x]);
					roomMatsStart.Add(roomMats[roomMats.Count-1].GetFloat("_Pre"));
					roomMats[roomMats.Count-1].SetFloat("_Pre", 0);
				}
			}
		}
		
		sonicShoe.collider.enabled = false;
		
		m_player = FindObjectOfType<PlayerScript>();
		
		m_phone = FindObjectOfType<Roommate_Phone>();
		

		// With a headset sensor the monoculus camera is disabled and the OVR controller's
		// Roomate_Camera is used; otherwise the OVR rig and both eye cameras are switched off and
		// monoculus drives the view. noOcculusMode records the choice for IsOcculus and
		// LateUpdate.
		if(OVRDevice.SensorCount > 0){
			monoculus.gameObject.SetActive(false);
			monoculus = null;
			noOcculusMode = false;
		
			GameObject theCam = FindObjectOfType<OVRCameraController>().gameObject;
			m_player.monoculusCamera = null;
			
			
			
			cam = theCam.GetComponent<Roomate_Camera>();
			
			
		}else{
			noOcculusMode = true;
			GameObject theCam = FindObjectOfType<OVRCameraController>().gameObject;
			theCam.SetActive(false);
			Camera left = theCam.transform.GetChild(0).GetComponent<Camera>();
			Camera right = theCam.transform.GetChild(1).GetComponent<Camera>();
			left.enabled = false;
			right.enabled = false;
			cam = monoculus.GetComponent<Roomate_Camera>();
			m_player.monoculusCamera = monoculus;
			
			
		}
		
		
		
		
		
		m_eggMan.cam = cam;
		
		
		m_myBones.cam = cam;
		
		
		cam.SetFov(33, 43, 1.77f, 1.77f, true);

		eyes_partOne.gameObject.SetActive(false);
		eyes_partTwo.gameObject.SetActive(false);


		// Stores the camera's scene position, then parks it at cameraTweenPoint for the title; act
		// 328947 tweens it back.
		starPointCam = cam.transform.position;
		cam.transform.position = cameraTweenPoint.position;

		startButton.volume = 0;
		exitButton.volume = 0;
    }

	/// <summary>
	/// True when a headset sensor was found in TorvaBexStart.
	/// </summary>
	public bool IsOcculus(){
		return !noOcculusMode;
	}


	public AudioSource startButton;
	public AudioSource exitButton;


	public Renderer fadeRender;


	public AudioSource success;


	public AudioSource titleMusic;

	float tweenBackTimer = 0;

	/// <summary>
	/// Waits 0.8 s, matching the white fade, before loading the "Loader" scene.
	/// </summary>
	IEnumerator Leave(){
		yield return new WaitForSeconds(0.8f);
		Application.LoadLevel("Loader");
	}



	public Roommates_FingerTap fingerTap;
	public Renderer crossOneRenderer;
	public Renderer crossTwoRenderer;

	bool quiting = false;
	float quittimer = 0;


	bool frown = false;





	public Renderer screen;
	public Renderer device;
	bool m_switchedShader;

	GameObject phone;

	public Roommate_LookObject blendEyePartOneLook;
	public Roommate_LookObject blendEyePartTwoLook;

	Vector3 m_blendEyesStarPos;
	Vector3 m_blendEyeStartPos;

	Mesh m_eyeCollider;

	float m_spinSpeed;

	Vector3 phoneBasePos;

	float eyeTimer = 0;

	bool eystate = false;

	int timesEyed = 0;

	float flashTime;
	public Renderer phoneRend;
	bool flash;

	/// <summary>
	/// Act blocks are tested in source order. A switch to an act whose block appears further down
	/// therefore runs that block's entry in the same frame; the only switch to an earlier block,
	/// act 3 to act 2, waits one frame.
	/// </summary>
	void Update(){

		Screen.lockCursor = true;

		if(act == -1){
			// Title entry detaches the shoe, disables finger tapping, zeroes all room materials
			// and fades the overlay to transparent over 2 s; m_timer = 1 drives the music fade-in
			// below.
			if(startAct){
            sonicShoeGO.transform.parent = null;
   				fingerTap.enabled = false;
				SetAllPrecision(0);
				
				startAct = false;
				startButton.Play();
				exitButton.Play();
				iTween.ColorTo(fadeRender.gameObject, new Color(1,1,1,0), 2f);
				m_timer = 1.0f;

				crossOneRenderer.material.color = Color.black;
				crossTwoRenderer.material.color = Color.black;
			}

			cam.SetFov(33, 43, 1.77f, 1.77f, false);
			
			float holdTime = 2;


			if(quiting){
				exitLookObject.SetLookTime(0);
			}
			if(quiting){
				beginLookObject.SetLookTime(0);
			}

			// Gaze hold timer: it rises 1.3/s while looked at and falls 4.6/s otherwise, clamped
			// to 0..holdTime. A full selection takes 2/1.3 ≈ 1.54 s of steady gaze, and looking
			// away drains it in about 0.43 s.
			m_exitTime = Mathf.Clamp(m_exitTime + (exitLookObject.IsLooking()?1.3f:-4.6f)*Time.deltaTime, 0, holdTime);

			exitLookObjectT.renderer.sharedMaterial.SetFloat("_Amount", m_exitTime/holdTime);
			exitLookObjectT.renderer.sharedMaterial.SetColor("_ColorBase", new Color(Random.Range(0.95f, 0.98f), Random.Range(0.8f, 0.98f), Random.Range(0.8f, 0.98f)));
			// The easing input saturates once the timer reaches 0.2, so the button reaches full
			// size within about 0.15 s of gazing.
			exitLookObjectT.localScale = Vector3.one*TorvaBexEasing.EaseOutBack(0.21f, 0.229f ,Mathf.Clamp01(m_exitTime*5));

			m_beginTime = Mathf.Clamp(m_beginTime + (beginLookObject.IsLooking()?1.3f:-4.6f)*Time.deltaTime, 0, holdTime);

			beginLookObjectT.renderer.sharedMaterial.SetFloat("_Amount", m_beginTime/holdTime);
			beginLookObjectT.renderer.sharedMaterial.SetColor("_ColorBase", new Color(Random.Range(0.8f, 0.98f), Random.Range(0.95f, 0.98f), Random.Range(0.8f, 0.98f)));
			beginLookObjectT.localScale = Vector3.one*TorvaBexEasing.EaseOutBack(0.21f, 0.229f ,Mathf.Clamp01(m_beginTime*5));


			// Volume is full once the timer reaches 0.5; pitch uses the raw timer and stops
			// changing at 1, since Mathf.Lerp clamps its t.
			startButton.volume = Mathf.Lerp(0,0.7f,m_beginTime*2.0f);
			startButton.pitch = Mathf.Lerp(0.5f, 0.8f ,m_beginTime);
			exitButton.volume = Mathf.Lerp(0,0.7f,m_exitTime*2.0f);
			exitButton.pitch = Mathf.Lerp(0.8f, 0.2f, m_exitTime);
			
			// With m_timer starting at 1, the music is silent for the first 0.5 s and at full
			// volume after 1 s; negative m_timer later keeps it at 1.
			titleMusic.volume = Mathf.Clamp01(1.0f-m_timer*2.0f);

			// Button sounds stay muted for the first 0.9 s after the level loads, overriding the
			// lerps above.
			if(Time.timeSinceLevelLoad < 0.9f){
				startButton.volume = 0;
				exitButton.volume = 0;
			}

			if(!titleMusic.isPlaying){
				titleMusic.Play();
			}

			// During the exit quittimer starts at 0.8, so the music drops from 0.96 to 0 over the
			// same 0.8 s as the white fade and Leave's delay.
			if(quiting){
				titleMusic.volume = Mathf.Clamp01(quittimer*1.2f);
			}
			quittimer -= Time.deltaTime;
			
			// the end
			if(m_exitTime >= holdTime && !quiting){
				
				// quiting also keeps Leave from being started a second time.
				quiting = true;
				quittimer = 0.8f;
				
				iTween.ColorTo(fadeRender.gameObject, Color.white, 0.8f);
				StartCoroutine(Leave());
				
			}
			if(m_beginTime >= holdTime){
				startAct = true;
				act = 328947;
				m_sonic.gameObject.SetActive(true);
				// Re-enables the shoe collider that TorvaBexStart disabled.
				sonicShoe.collider.enabled = true;

				success.Play();
			}
		}

		if(act == 328947){
			
			if(startAct){
				
				if(cam.IsOcculus){
					cam.ovrCamController.BackgroundColor = skybox;
				}else{
					cam.camera.backgroundColor = skybox;	
				}




				blackCam.backgroundColor = Color.black;
				PreTitle();
				// The music holds at full while m_timer is above 1, then fades to 0 over the last
				// second; act 0 starts once m_timer goes negative.
				m_timer = 2.2f;
				startAct = false;

				tweenBackTimer = 1.5f;


				
			}
			cam.SetFov(33, 43, 1.77f, 1.77f, false);














			titleMusic.volume = Mathf.Lerp(1.0f,0,1.0f-Mathf.Clamp01(m_timer));

	
			
			startButton.volume = 0;
			exitButton.volume = 0;

			// With tweenBackTimer starting at 1.5, the crosses stay black for 0.3 s, turn white
			// over the next second and stay white once it falls to 0.2 or below.
			crossOneRenderer.material.color = Color.Lerp(Color.white, Color.black, Mathf.Clamp01(tweenBackTimer-0.2f));
			crossTwoRenderer.material.color = Color.Lerp(Color.white, Color.black, Mathf.Clamp01(tweenBackTimer-0.2f));
				
			// When tweenBackTimer reaches 0, 1.5 s in, the camera tweens back to the position stored
			// in TorvaBexStart.
			if(tweenBackTimer > 0){
				tweenBackTimer -= Time.deltaTime;
				if(tweenBackTimer <= 0){

					iTween.MoveTo(cam.gameObject, starPointCam, 0.8f);

				}
			}
			
			if(m_timer < 0){
				
				act = 0;
				startAct = true;
				
				Destroy(titleMusic.gameObject);
				
			}
		}


		//
		// THIS IS THE ACTUAL FUCKING GAME 
		//

		if(act == 0){

			if(startAct){
				fingerTap.enabled = true;

				startButton.Stop();
				exitButton.Stop();
				// Fades the "insideout" wall to 0 over 1 s while PreCo restores the room materials
				// over 2 s.
				StartCoroutine(Pre(1f, 0, checkedwall));
				PreCo();
				startAct = false;






                
                sonicShoeGO.GetComponent<RoommateSonicFoot>().Play();
                
				footSteps.enabled = true;
				m_sonic.canStare = true;
				tvAudio.Play();
			}
			// Eases the TV volume toward 0.358, with a step that shrinks as it gets closer.
			tvAudio.volume = Mathf.Lerp(tvAudio.volume, 0.358f, Time.deltaTime*1.2f);

			if(m_sonic.gaveThumbsup){
				
				act = 1;
				startAct = true;
				
			}
		}

		if(act == 1){
			if(startAct){
				m_sonic.headLookObject.m_collisionObject.collider.enabled = false;
				m_phone.RecieveMessage("first",1, 1);
				
				startAct = false;
			}
			
			
			// no is checked before yes, so if both unlock in the same frame, act 2 wins.
			if(m_phone.no.unlocked){
				act = 2;
				startAct = true;
				
				
			}else if(m_phone.yes.unlocked){
				act = 3;
				startAct = true;
				
				
			}
			
		}


		if(act == 2){
			if(startAct){
				m_phone.RecieveMessage("igotu",0,0);
				
				m_timer = 3;
				startAct = false;
			}
			
			if(m_timer < 0){
				
				act = 4;
				startAct = true;
			}
		}

		if(act == 3){
			if(startAct){
				m_phone.RecieveMessage("donotbelieve",0,2);
				startAct = false;
			}
			
			if(m_phone.next.unlocked){
				act = 2;
				startAct = true;
			}
		}

		if(act == 4){
			if(startAct){
				m_phone.RecieveMessage("overhere",0,0);
				
				startAct = false;
				m_timer = 3;
			}
			
			// Waits until the phone has stopped flashing and at least 3 s have passed.
			if(!m_phone.flash && m_timer <= 0){
				startAct = true;
				act = 6969666;
			}
		}

		if(act == 6969666){ // EGGMAN???
			if(startAct){
				m_eggMan.gameObject.SetActive(true);

				m_eggMan.haha = false;


				// Shoe position before the following acts; act 5 records it again and act 89
				// measures the pull from it.
				startPositionForFoot = sonicShoe.transform.position;

				m_eggMan.begin = true;
				startAct = false;
			}
			if(m_eggMan.dont){
				act = 5;
				startAct = true;
				
			}


		}



		///now things get real
		///



		if(act == 5){
			if(startAct){
				startPositionForFoot = sonicShoe.transform.position;
				startAct = false;
				m_phone.RecieveMessage("follow",2,0);
			}
			
			if(m_phone.next.unlocked){
				act = 6;
				startAct = true;
			}


		}

		if(act == 6){
			
			if(startAct){
		
				startAct = false;
				m_phone.RecieveMessage("lookatears",0,0);
				m_timer = 1;
				cool = false;
			}
			
			// cool makes the tickle and IK setup run once, 1 s after the message.
			if(m_timer < 0 && !cool){
				
				cool = true;
			
				m_myBones.tickleMode = true;
				m_myBones.tickleFingers = true;
				m_myBones.IKMode();
				
			}

			if(m_myBones.m_ropeMode){
				act = 88;
				startAct = true;

			}
		}

		if(act == 88){

			m_sonic.tickleMode = true;
			hurryup -= Time.deltaTime;
			if(hurryup < 0){
				m_phone.RecieveMessage("distracted",0,0);
				
				hurryup = 1e+24f;
			}


			// Act 89's block is further down, so its entry runs this same frame and sends "kill"
			// right after "waitfor".
			if(m_sonic.spinMode){
				
				m_sonic.tickleMode = false;
				m_myBones.tickleFingers = false;
				
				
				m_phone.RecieveMessage("waitfor",0,0);
				
				startAct = true;
				act = 89;
				
			}
		}

		if(act == 89){
			
			if(startAct){
				
				m_timer = 2;
				cool = true;
				m_phone.RecieveMessage("kill",0,0);
				startAct = false;
			}
			
			// Until the phone stops flashing the shoe stays attached; after that the leg IK,
			// second hand collider and back collider are applied each frame.
			if(!m_phone.flash){
				
				sonicfeet.volMult = 1;
			 
				m_myBones.tickleFingers = true;
				cool = false;

				secondhandcol.SetActive(true);
				// doOnce disables the collider on the player's hand's first child only the first
				// time.
				if(doOnce){
				
					m_player.ik.hand.GetChild(0).collider.enabled = false;

					doOnce = false;
				}

				shoePoint.parent = null;
				sonicLeg.IsEnabled = true;

				foreach(Collider col in regfootcollider){
					col.enabled = false;
				}
				footBack.enabled = true;

				// Once the shoe is pulled more than 0.7 units from startPositionForFoot, zero
				// break limits make the physics engine break the joint, which destroys the
				// HingeJoint component.
				if(sonicShoe != null){
					if(Vector3.Distance(sonicShoe.transform.position, startPositionForFoot) > 0.7f){
						sonicShoe.breakForce = 0;
						sonicShoe.breakTorque = 0;
					}
				}
			}
			// The visible foot is hidden on every frame of this act; act 112 shows it again.
			sonicFoot.gameObject.SetActive(false);
			
			// A destroyed HingeJoint compares equal to null, which is how the break is detected;
			// the cached sonicShoeGO is used because sonicShoe can no longer be dereferenced.
			if(sonicShoe == null){
                sonicShoeGO.GetComponent<AudioSource>().Play();
                sonicShoeGO.GetComponent<RoommateSonicFoot>().stretchSound.Stop();
                sonicShoeGO.GetComponent<RoommateSonicFoot>().enabled = false;


				startAct = true;
				act = 112;
			}
		}

		if(act == 112){
			if(startAct){
				sonicFoot.gameObject.SetActive(true);
				sonicLeg.target = shoePoint;
				footBack.enabled = false;
				foreach(Collider col in regfootcollider){
					col.enabled = true;
				}
				m_myBones.footFetish = true;
				m_sonic.footMode = true;
			}

			if(m_sonic.spinMode){
				sonicLeg.IsEnabled = false;
				act = 999;
				startAct = true;

			}


		}
		if(act == 999){
			if(startAct){
				fingerTap.enabled = false;
				startAct = false;
				m_timer = 3;
				m_myBones.tickleFingers = false;
				
				m_myBones.nosctrech = true;
				m_myBones.ik.elbowTarget.position += Vector3.down*2;
				
				m_myBones.touchSonicFace = true;
				m_myBones.ik.dontRot = true;

				m_sonic.tickleMode = false;
				m_player.realShoulder.localEulerAngles = new Vector3(332.3f, 358.5f, 20.9f);
			}
			if(m_timer <= 0){
				
				startAct = true;
				act = 90;
			}



		}
		
		

		if(act == 90){

			if(startAct){
				startAct = false;
				m_timer = 3;
			}

			// Blends toward opaque red at a rate of 2/s; after the 3 s act the colour is about 1 -
			// e^-6, close to 99.8% of the way.
			blushOne.GetComponent<MeshRenderer>().material.color = Color.Lerp(blushOne.GetComponent<MeshRenderer>().material.color, new Color(1, 0, 0, 1),Time.deltaTime*2);
			blushTwo.GetComponent<MeshRenderer>().material.color = Color.Lerp(blushTwo.GetComponent<MeshRenderer>().material.color, new Color(1, 0, 0, 1),Time.deltaTime*2);



			if(m_timer < 0){


				startAct = true;
				act = 7;
			}


		}
		if(act == 7){
			
			if(startAct){
				
				// Sonic's own eyes are hidden and replaced by the blendable eyes_partOne mesh.
				m_sonic.leftEye.gameObject.SetActive(false);
				m_sonic.rightEye.gameObject.SetActive(false);
				
				eyes_partOne.gameObject.SetActive(true);
				m_sonic.getONknees();
				startAct = false;
				
				m_timer = 3.5f;
			}
			
			
			
			if(m_timer <= 0){
				act = 8;
				startAct = true;
			}
		}

		if(act == 8){

			if(startAct){
				// The eye parent's local position is the base that the drift below interpolates
				// from.
				m_blendEyeStartPos = eyes_partTwo.transform.parent.localPosition;
				m_blendEyesStarPos = eyes_partTwo.transform.localPosition;
				


				voidSound.Play();
				voidSound.volume = 0;
				
    			startAct = false;
				m_player.moveclavtoface();
				eyeTimer = 0;
				
				

				m_phone.RecieveMessage("gusto",0,0);
				m_timer = 1;
			}








			float eyeAmount = 0;
			if(m_timer <= 0){

				// eyeTimer grows 1/s while either eye is looked at and drains 1/s otherwise, never
				// below 0; it is the only input to every effect below.
				if(blendEyePartOneLook.IsLooking() || blendEyePartTwoLook.IsLooking()){
					eyeTimer += Time.deltaTime;
				}else{
					eyeTimer = Mathf.Clamp(eyeTimer-Time.deltaTime, 0, 10000000f);
				}
				// The previous frame's baked mesh is destroyed before a new one is made, since a
				// Mesh is baked every frame and Mesh objects are not freed by garbage collection.
				Destroy(m_eyeCollider);
				m_eyeCollider = new Mesh();






				eyeAmount = eyeTimer;

                
                // Spin is 0 until eyeAmount reaches 3 and 1 at 4; brow width, eye drift and shrink
                // all complete at 4; the sound starts at 1 and is full at 4. For example, at 3 the
                // brow x-scale is 1 - 0.7 × 0.75 = 0.475 and the volume is 2/3.
                m_spinSpeed = Mathf.Clamp01(eyeAmount-3);
                
				m_sonic.browBone.localScale = new Vector3(Mathf.Lerp(1f, 0.3f, Mathf.Clamp01(eyeAmount/4f)), 1f, 1f);

                eyes_partTwo.transform.parent.localPosition = Vector3.Lerp(m_blendEyeStartPos, m_blendEyeStartPos - (Vector3.right * 0.095f) - (Vector3.up * 0.125f), Mathf.Clamp01(eyeAmount/4f));

				voidSound.volume = Mathf.Clamp(eyeAmount-1,0,3)/3f;

                eyes_partTwo.transform.parent.localScale = Vector3.Lerp(Vector3.one, Vector3.one*0.8f, Mathf.Clamp01(eyeAmount/4f));


				// Above 2 the second eye mesh takes over with weight (eyeAmount - 2)/2 × 100, so 3
				// gives 50. Below 2 the first mesh uses eyeAmount/2 × 100, so each shape spans
				// 0..100 over two seconds of gaze.
				if(eyeAmount > 2){

					eyes_partOne.gameObject.SetActive(false);
					eyes_partTwo.gameObject.SetActive(true);


					
					eyes_partTwo.SetBlendShapeWeight(0, (eyeAmount-2)/2f*100);
					// Baking the skinned mesh into the MeshCollider keeps the collider's shape
					// matching the blend shape shown.
					eyes_partTwo.BakeMesh(m_eyeCollider );
					eyes_partTwo.gameObject.GetComponent<MeshCollider>().sharedMesh = m_eyeCollider;
					if(eyeAmount >= 4){

						startAct = true;
						act = 922;

					}
				}else{



					eyes_partOne.gameObject.SetActive(true);
					eyes_partTwo.gameObject.SetActive(false);
					
					
					
					
					eyes_partOne.SetBlendShapeWeight(0, eyeAmount/2f*100);
					eyes_partOne.BakeMesh(m_eyeCollider);
					eyes_partOne.gameObject.GetComponent<MeshCollider>().sharedMesh = m_eyeCollider;
				}
					
			}
		}

		// From act 922 on, the eye parent spins about its local Y axis at 99 × m_spinSpeed degrees
		// per second.
		if(act == 922 || act == 6372 || act == 9){

			eyes_partTwo.transform.parent.Rotate(new Vector3(0,Time.deltaTime*99*m_spinSpeed,0), Space.Self);	
		}

        // These run every frame in every act; m_spinSpeed stays 0 until act 8 raises it. The rates
        // are 1 to 4 times m_spinSpeed degrees per second about local Z.
        eyeSpinOne.transform.parent.Rotate(new Vector3(0, 0, Time.deltaTime * 1 * m_spinSpeed), Space.Self);
        eyeSpinTwo.transform.parent.Rotate(new Vector3(0, 0, Time.deltaTime * 2 * m_spinSpeed), Space.Self);
        eyeSpinThree.transform.parent.Rotate(new Vector3(0, 0, Time.deltaTime * 3 * m_spinSpeed), Space.Self);
        eyeSpinFour.transform.parent.Rotate(new Vector3(0, 0, Time.deltaTime * 4 * m_spinSpeed), Space.Self);

        // Scale is 2 at rest and shrinks to 1 as m_spinSpeed reaches 2.5.
        eyeSpinOne.parent.localScale = Vector3.one * Mathf.Lerp(2, 1, Mathf.Clamp01(m_spinSpeed/2.5f));


        



		if(act == 922){
			// Runs on every frame of this act, not only on entry. Starting from 1, where act 8
			// left it, the speed reaches 2.5 after 0.75 s and the cap of 10 after 4.5 s.
			m_spinSpeed = Mathf.Clamp(m_spinSpeed + Time.deltaTime*2, 0, 10f);

			if(startAct){
				startAct = false;

				m_phone.RecieveMessage("toofar",0,0);
			}
			
			if(!m_phone.flash){
				
				
				act = 6372;
				startAct = true;
				
			}
		}

		if(act == 6372){
			
			if(startAct){
				
				startAct = false;
	
				m_timer = 2.5f;
				
				// A new holder takes the phone's first child and a kinematic Rigidbody, so script
				// can move it while the Roommate_Phone component is disabled.
				phone = new GameObject("PhoneHolder");
				phone.transform.position = m_phone.transform.position;
				m_phone.transform.GetChild(0).parent = phone.transform;
				m_phone.GetComponent<Roommate_Phone>().enabled = false;
				phone.AddComponent<Rigidbody>();
				phone.rigidbody.isKinematic = true;
				
				
				phoneNewPosition = eyes_partTwo.transform.position + Vector3.right*0.2f;
				
				phoneArmIk.IsEnabled = true;
				
				


				// Base local position for the jitter applied each frame below.
				phoneBasePos = m_phone.transform.localPosition;

				
				m_phone.DestroyShit();
				m_player.grabPhone = true;
			}
			
			// The holder drifts toward a point 0.2 units right of the eyes plus a random offset of
			// up to 4.1, at a rate of only 0.1 × deltaTime per frame.
			phone.transform.position = Vector3.Lerp(phone.transform.position, phoneNewPosition + Random.insideUnitSphere*4.1f, 0.1f*Time.deltaTime);
			m_phone.transform.localEulerAngles = Vector3.Slerp(m_phone.transform.localEulerAngles, new Vector3(45, 183, 293), Time.deltaTime);
			// Jitter of up to 0.01 units around phoneBasePos in local X and Y; insideUnitCircle
			// has no z component.
			m_phone.transform.localPosition = phoneBasePos + (Vector3)Random.insideUnitCircle*0.01f;
			
			// After 2.5 s the holder snaps to the phone, becomes its parent and is released with
			// gravity off. It gets one impulse toward theVoid's normalManMats plus 0.3 up and 0.3
			// right, a steady 0.1 downward ConstantForce and a random spin.
			if(m_timer < 0){

				phone.transform.position = m_phone.transform.position;
				m_phone.transform.parent = phone.transform;
				phone.rigidbody.isKinematic = false;
				
				phone.rigidbody.useGravity = false;

				phone.rigidbody.AddForce(((theVoid.normalManMats).transform.position - phone.transform.position).normalized + Vector3.up*0.3f + Vector3.right*0.3f, ForceMode.Impulse);

				phone.AddComponent<ConstantForce>();



				phone.GetComponent<ConstantForce>().force = Vector3.down*0.1f;


				
				
				phone.rigidbody.AddTorque(Random.onUnitSphere, ForceMode.Impulse);
				startAct = true;
				act = 9;
			}
			
		}
		 

		if(act == 9){

			if(startAct){
				startAct = false;
			}
	


			// Once the flying holder passes below z 0.835, the device's three materials switch
			// shaders and get _Ref 1, a single time guarded by m_switchedShader; m_timer then
			// allows 2 s before the void starts.
			if(phone.transform.position.z < 0.835f && !m_switchedShader){

				m_switchedShader = true;
				device.materials[2].shader = Shader.Find("Custom/NoLightIIII");
				device.materials[2].SetInt("_Ref", 1);
				device.materials[0].shader = Shader.Find("Custom/NoLightMap");
				device.materials[0].SetInt("_Ref", 1);
				device.materials[1].shader = Shader.Find("Custom/NoLightMap");
				device.materials[1].SetInt("_Ref", 1);
				m_timer = 2;
			}


			// The activeSelf check keeps theVoid from being started twice. With the headset it is
			// given the camera's first child, otherwise the camera itself.
			if(m_switchedShader && m_timer <= 0 && !theVoid.gameObject.activeSelf){
				if(cam.IsOcculus){
					theVoid.TorvaBexStart(cam.transform.GetChild(0));
				}else{
					theVoid.TorvaBexStart(cam.transform);
				}
				

				theVoid.gameObject.SetActive(true);


			}
		}


		// The single decrement shared by every act, applied after all blocks have run.
		m_timer -= Time.deltaTime;











	}
	
	

	/// <summary>
	/// Guard for act 6's one-time IK setup.
	/// </summary>
	bool cool = false;
	
	Vector3 startPositionForFoot;
	
	public bool release = false;
	
	bool restartArmed = false;
	Vector3 lastDir;

	float tim = 0;

	float restartTimer = 0;

	void LateUpdate(){

		// restartTimer builds across frames: the restart needs more than 2.2 s while the view
		// direction stays exactly unchanged, a dot product of at least 1. Only with the headset: the
		// mouse's view rests whenever the hand does.
		// Arms the idle restart only after the player has turned the view once, after the first
		// 0.2 s.
		if(Vector3.Dot(m_player.dir, lastDir) < 0.998f && tim > 0.2f && !restartArmed){

			restartArmed = true;

		}
		
		if(restartArmed && !noOcculusMode && Vector3.Dot(m_player.dir, lastDir) >= 1){
			restartTimer += Time.deltaTime;
			if(restartTimer > 2.2f){
				// Reloads the current scene, which starts again from the title act.
				Application.LoadLevel(Application.loadedLevel);

			}

		}else{
			restartTimer = 0;
		}


		tim += Time.deltaTime;

		// Stored last, so the next frame compares against this frame's direction.
		lastDir = m_player.dir;

	}

	public Roommate_Void theVoid;

	Vector3 phoneNewPosition;

	Vector3 m_phoneOffset;

	public IKLimb phoneArmIk;

    public Transform eyeSpinOne;
    public Transform eyeSpinTwo;
    public Transform eyeSpinThree;
    public Transform eyeSpinFour;

	public AudioSource voidSound;

	float baseFov = 80;

    float m_occTimeout = 1f;

    /// <summary>
    /// Lets act 89 disable the player's hand collider only on its first pass.
    /// </summary>
    bool doOnce = true;
}
