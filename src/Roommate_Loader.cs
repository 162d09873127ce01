/*
 * Startup loader that chooses between headset and non-headset play. Start makes the window square
 * at the screen height and hides both object groups. On the third Update the loader checks for OVR
 * sensors. If a headset is found, it goes fullscreen and shows the first group until Space is
 * pressed. Otherwise it calls SetStage at once. Keys 1 and 2 pick a monitor through PlayerPrefs
 * and reapply the resolution in Switch while m_lock pauses Update. SetStage destroys both groups,
 * activates lol, detaches lol's children, removes the loader and starts the game.
 */
using UnityEngine;
using System.Collections;

public class Roommate_Loader : MonoBehaviour {
	
	public GameObject[] objects;
	public GameObject[] objects2;
	public GameObject start;
	public OVRCameraController cam;
	public Transform lol;
	public Camera camLeft;
	public Camera camRight;
	
	int baseHeight;
	
	public gamescript game;
	private bool full = true;
	
	private int m_waitFrames = 3;

	Resolution[] reso = new Resolution[0];

	

	void Start () {
		baseHeight = Screen.height;
		
		Screen.SetResolution(Screen.height,Screen.height,false);
		
		for(var i = 0; i < objects.Length;i++){
			objects[i].SetActive(false);
		}
		
		for(var i = 0; i < objects2.Length;i++){
			objects2[i].SetActive(false);
		}
		
	}
	
	void SetStage(){
		for(var i = 0; i < objects.Length;i++){
			Destroy(objects[i].gameObject);
		}
		
		for(var i = 0; i < objects2.Length;i++){
			Destroy(objects2[i].gameObject);
		}
		
		lol.gameObject.SetActive(true);
		// Always takes child 0, because each detach lowers childCount and shifts the remaining
		// children down.
		while(lol.childCount > 0){
			lol.GetChild(0).parent = null;
		}


		// Destroy only takes effect at the end of the frame, so TorvaBexStart still runs.
		Destroy(this);
		game.TorvaBexStart();
	}
	
	bool m_lock;
	IEnumerator Switch(int screen){
		m_lock = true;
		
		PlayerPrefs.SetInt("UnitySelectMonitor",screen);
		Screen.SetResolution(Screen.height,Screen.height,false);

		// Waits 0.1 s after the windowed square change before switching fullscreen to the current
		// resolution.
		yield return new WaitForSeconds(0.1f);

        Debug.Log("Rsolution" + Screen.width.ToString() + "   " + Screen.height.ToString());

		Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,true);
		
		m_lock = false;
	}
	
	void Update () {
		if(m_lock){
		  return;	
		}

        if (m_waitFrames > 0) {
			
			m_waitFrames --;
			// Reaches zero only once, so the sensor check runs a single time, on the third frame.
			if(m_waitFrames == 0){

			 	if(OVRDevice.SensorCount > 0){
			 		Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,true);
					for(var i = 0; i < objects.Length;i++){
						objects[i].SetActive(true);
					}
				}else{
				     SetStage();				
				}
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Alpha1)){
			StartCoroutine(Switch(0));
			reso = Screen.resolutions;
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Alpha2)){
			StartCoroutine(Switch(1));
			reso = Screen.resolutions;
			return;
		}	
		
		// Resets headset orientation and logs both eye camera poses before starting the stage.
		if(Input.GetKeyDown(KeyCode.Space) && !m_lock){

            OVRDevice.ResetOrientation(0);

            var cam = GameObject.Find("CameraRight");
			Debug.Log(cam.transform.localPosition);
			Debug.Log(cam.transform.localRotation.eulerAngles);
			
			var cam2 = GameObject.Find("CameraLeft");
			Debug.Log(cam2.transform.localPosition);
			Debug.Log(cam2.transform.localRotation.eulerAngles);
			
			SetStage();
		}
	}
}
