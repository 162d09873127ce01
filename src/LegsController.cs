/*
 * Pushes each foot's rigidbody from the player-one axes every frame, with the right foot mirrored.
 * It then copies both legs' hinge angles onto their rig joints.
 */
using UnityEngine;

public class LegsController : MonoBehaviour {
	public float force;
	public Leg leftLeg;
	public Leg rightLeg;
	private CustomizerMenu customizerMenu;
	
	void Start() {
		leftLeg.Setup();
		rightLeg.Setup();
		customizerMenu = FindObjectOfType<CustomizerMenu>();
	}
	
	void Update() {
		float horizontal = Input.GetAxis("Player1 Horizontal");
		leftLeg.foot.rigidbody.AddForce(Vector3.right * force * horizontal);
		
		float vertical = Input.GetAxis("Player1 Vertical");
		leftLeg.foot.rigidbody.AddForce(Vector3.up * vertical * 2 * force);
		
		// Flipping both inputs moves the right foot opposite the left; vertical force is always
		// twice the horizontal.
		horizontal *= -1;
		rightLeg.foot.rigidbody.AddForce(Vector3.right * force * horizontal);
		
		vertical *= -1;
		rightLeg.foot.rigidbody.AddForce(Vector3.up * vertical * 2 * force);

		leftLeg.Update();
		rightLeg.Update();
	}
}
