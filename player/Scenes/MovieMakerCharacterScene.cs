// Scene set-up for `MovieMakerCharacter`: the take's controller, the camera man (film camera, aiming, drag, filters, subtitles, HUD) and the Sonic character the props pull and feed.
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	static class MovieMakerCharacterScene
	{
		public static void Build()
		{
			Make.Go("GameController").AddComponent<MovieMakerGameController>();

			// The camera man walks from the Horizontal/Vertical axes; "Player" touching an end trigger ends the take.
			var player = Make.Go("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(0f, 1f, -8f);
			player.AddComponent<FirstPersonDrifter>();
			player.AddComponent<ControllerCamera>();
			var cam = Make.Camera("Main Camera", player.transform);
			// With the player at y 1, this puts the camera's eye at world y 1.6.
			cam.transform.localPosition = new Vector3(0f, 0.6f, 0f);
			var aim = player.AddComponent<CamAimingController>();
			aim.CameraTransform = cam.transform;
			// ~0 sets every bit, so the focus mask covers all layers.
			aim.FocusLayerMask = ~0;
			var filters = cam.gameObject.AddComponent<FilterController>();
			// Each effect is added disabled, so the camera starts with no filter. The array order
			// is sepia, grayscale, noise.
			filters.ImageEffects = new MonoBehaviour[] { Effect(cam, "Hidden/Sepia"), Effect(cam, "Hidden/Grayscale"), Effect(cam, "Hidden/Noise") };
			var tutorial = Make.Add<MeshRenderer>("TutorialOverlay", cam.transform);
			tutorial.material = new Material(Shader.Find("Particles/Additive"));
			// Alpha 0 in the tint makes the overlay start fully transparent.
			tutorial.material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0f));
			var drag = player.AddComponent<BetterDragRigidbodies>();
			drag.DragGUIObject = Make.Go("DragPoint");

			// The character: a dragged body the props pull ("Player" too, so dragging it to an end trigger ends the take).
			var sonic = Make.Go("Sonic");
			sonic.tag = "Player";
			sonic.transform.position = new Vector3(-2f, 1f, -3f);
			sonic.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.2f, 0.6f);
			var body = sonic.AddComponent<Rigidbody>();
			// With no gravity, mass 10 and drag 3, Sonic hangs where he is placed and slows
			// quickly once let go.
			body.useGravity = false;
			body.mass = 10f;
			body.drag = 3f;
			var character = sonic.AddComponent<SonicController>();
			character.MainRigidBody = body;
			character.Head = Make.Go("Head", sonic.transform).transform;
			// Head is half a unit above Sonic's origin, at world y 1.5.
			character.Head.localPosition = new Vector3(0f, 0.5f, 0f);
			var bump = sonic.AddComponent<CollisionSound>();
			bump.Clip = Make.Clip("sonic_bump");
			bump.MinCollisionSpeed = 1f;

			// Unity UI only takes pointer and keyboard input while an EventSystem exists.
			Make.Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			var hud = Make.Add<Canvas>("HUD").transform;
			var border = hud.gameObject.AddComponent<CamBorderController>();
			border.TopImage = Make.Add<Image>("LetterboxTop", hud);
			border.BottomImage = Make.Add<Image>("LetterboxBottom", hud);
			var dragHud = Make.Add<CanvasGroup>("DragHUD", hud);
			Make.Text("DragHint", dragHud.transform, "right mouse: aim at what you drag");
			var context = hud.gameObject.AddComponent<MovieMakerHUDContext>();
			context.group = dragHud;
			context.tutRenderer = tutorial;
			context.easeType = TorvaBexEasing.EaseType.EaseOutCubic;
			// The recording bar and the out-of-film text hang straight on the HUD canvas, outside
			// the drag group.
			Make.Add<Image>("RecordingBar", hud).gameObject.AddComponent<ScaleByRecordingProgress>();
			Make.Text("OutOfFilm", hud, "OUT OF FILM").gameObject.AddComponent<SetActiveOnDoneRecording>();

			var subtitles = hud.gameObject.AddComponent<SubtitleController>();
			// The panel is created inactive, so the input field under it starts hidden. The
			// subtitle text sits on the HUD itself and stays active.
			var panel = Make.Go("SubtitlePanel", hud, false);
			subtitles.InputField = Make.Add<InputField>("SubtitleInput", panel.transform);
			subtitles.SubtitleText = Make.Add<GUIText>("Subtitle", hud);
		}

		/// <summary>
		/// Each call adds one more OVRImageEffectBase to the camera, with its own material made
		/// from the named shader, and leaves it disabled.
		/// </summary>
		static MonoBehaviour Effect(Camera cam, string shader)
		{
			var effect = cam.gameObject.AddComponent<OVRImageEffectBase>();
			effect.material = new Material(Shader.Find(shader));
			effect.enabled = false;
			return effect;
		}
	}
}
