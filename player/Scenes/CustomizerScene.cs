// Scene set-up for `Customizer`: the character on its stage (ShuffleJointSize, HeadLookAt, legs, honking nose), the
// photo booth, the sounds, the camera markers and the menus of CustomizerMenu (title, customizer, screenshot, Seganet).
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	/// <summary>
	/// Builds the scene's objects and wires them into CustomizerMenu. The character comes before
	/// its buttons, because they bind to its ShuffleJointSize methods.
	/// </summary>
	static class CustomizerScene
	{
		public static void Build()
		{
			SeganetAsset.Register();
			var camera = Make.Camera();
			camera.transform.position = new Vector3(0f, 1.5f, -6f);
			var canvas = Make.Add<Canvas>("Canvas").transform;
			Make.Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			// This same instance goes to menu.edgeDetection, so the menu controls the effect on
			// the camera that renders.
			var edges = camera.gameObject.AddComponent<OVRImageEffectBase>();
			edges.material = new Material(Shader.Find("Hidden/EdgeDetect"));

			var menu = Make.Add<CustomizerMenu>("CustomizerMenu");
			menu.cam = camera.transform;
			menu.edgeDetection = edges;
			// Each marker is a disabled camera whose transform and field of view are handed over.
			// All of them aim at (0, 1, 0).
			menu.camCustomizerPosition = Marker("CamCustomizer", new Vector3(0f, 1.5f, -6f), 60f);
			menu.camScreenPosition = Marker("CamScreen", new Vector3(0f, 1.2f, -4f), 40f);
			// The middle entry is the same transform as camScreenPosition, so the three positions
			// have CamScreen at index 1.
			menu.camScreenPositions = new[] { Marker("CamScreenLeft", new Vector3(-3f, 1.2f, -3f), 45f), menu.camScreenPosition, Marker("CamScreenRight", new Vector3(3f, 1.2f, -3f), 45f) };
			menu.camSeganetPosition = Marker("CamSeganet", new Vector3(0f, 20f, -6f), 50f);
			menu.directionalLight = Make.Add<Light>("DirectionalLight");
			menu.directionalLight.type = LightType.Directional;
			menu.spotLight = Make.Add<Light>("SpotLight");
			menu.spotLight.type = LightType.Spot;
			menu.errorSound = Make.Audio("ErrorSound", menu.transform, "glitch");
			menu.uploadSound = Make.Audio("UploadSound", menu.transform, "upload");
			menu.screenshotSound = Make.Clip("camerashutter");
			menu.renderTex = new RenderTexture(256, 256, 24);
			menu.titleMenuCam = Make.Add<Camera>("TitleCamera").gameObject;

			var ui = Make.Go("UI", canvas);
			// Hiding the UI object for a screenshot hides the menus built under it. ErrorGlitch
			// and the menu made at 517 sit directly on the canvas, outside UI.
			menu.hideDuringScreenshot = ui;
			menu.showDuringError = Make.Add<Image>("ErrorGlitch", canvas).gameObject;
			menu.titleMenu = Make.Go("TitleMenu", ui.transform);
			var logo = Make.Add<TorvaBexEaseComponent>("TitleLogo", menu.titleMenu.transform);
			menu.TitleIntroEasing = Make.GrowIn(logo, logo.gameObject, 1f);
			Make.Button("Start", menu.titleMenu.transform, menu.TitleStart);

			var sonic = BuildSonic(menu);
			var shaper = sonic.GetComponent<ShuffleJointSize>();
			// Stores the new object in menu.customizerMenu and uses its transform as the parent
			// for the buttons below.
			var c = (menu.customizerMenu = Make.Go("CustomizerButtons", ui.transform)).transform;
			Make.Button("Shuffle", c, shaper.Shuffle);
			Make.Button("ShuffleHead", c, shaper.ShuffleHead);
			Make.Button("ShuffleFeet", c, shaper.ShuffleFeet);
			Make.Button("ShuffleColor", c, shaper.ShuffleColor);
			Make.Button("ShuffleEyeColor", c, shaper.ShuffleEyeColor);
			Make.Button("ShuffleBGColor", c, shaper.ShuffleBGColor);
			Make.Button("ResetSonic", c, shaper.ResetSonic);
			Make.Button("EmitRing", c, shaper.EmitRing);
			Make.Button("SaveSonic", c, shaper.SaveSonic);
			Make.Button("ScreenshotMode", c, menu.ToggleMenu);
			Make.Button("Quit", c, menu.QuitButton);

			var booth = Make.Add<PhotoboothManager>("Photobooth");
			// The booth gets the backdrop's shared material, so the booth and the shaper change
			// the same material.
			booth.bgMaterial = shaper.bgMat;
			booth.bgTextures = new[] { Backdrop("GREEN HILL"), Backdrop("CITY"), Backdrop("SPACE") };
			booth.textMesh = Make.Add<TextMesh>("PhotoboothTitle", booth.transform);
			booth.light = Make.Add<Light>("PhotoboothLight", booth.transform).gameObject;

			var s = (menu.screenshotMenu = Make.Go("ScreenshotButtons", ui.transform)).transform;
			Make.Button("BackToCustomizer", s, menu.ToggleMenu);
			Make.Button("NextCam", s, menu.NextScreenCam);
			Make.Button("ColoringBook", s, menu.ToggleColoringBook);
			Make.Button("TakeScreenshot", s, menu.TakeScreenshot);
			Make.Button("NextBackground", s, booth.NextTexture);
			// The Upload button here calls menu.Error; UploadScreenshot is bound to the button
			// under LastScreenshot.
			Make.Button("Upload", s, menu.Error);
			menu.lastScreenshotUI = Make.Go("LastScreenshot", s);
			Make.Button("UploadScreenshot", menu.lastScreenshotUI.transform, menu.UploadScreenshot);
			TwitterAssets.Register(s);

			menu.seganetMenu = Make.Go("SeganetMenu", canvas);
			var symbol = Make.Add<RotateObject>("SeganetSymbol", menu.seganetMenu.transform);
			symbol.startRandomRot = false;
			menu.seganetSymbol = symbol.gameObject;
			var uploaded = Make.Add<MeshRenderer>("UploadedSonic", menu.seganetMenu.transform);
			uploaded.material = new Material(Shader.Find("Standard"));
			uploaded.gameObject.AddComponent<SetSonicColor>();
			menu.seganetOKMenu = Make.Go("SeganetOK", menu.seganetMenu.transform);
			Make.Button("UploadOK", menu.seganetOKMenu.transform, menu.UploadOK);

			var drag = Make.Add<BetterDragRigidbodies>("DragRigidbodies");
			drag.DragGUIObject = Make.Go("DragHand");
			menu.dragRigidbody = drag;
			Make.Add<CreateNewName>("NameMaker");

			var sound = Make.Add<SoundCustomizer>("Sound");
			sound.music = Make.Audio("Music", sound.transform, "customizermusic", true);
			sound.music.playOnAwake = true;
			sound.cuckoo = Make.Audio("Cuckoo", sound.transform, "cuckoo");
			sound.twitch = Make.Audio("Twitch", sound.transform, "twitch");
			sound.shaker = Make.Audio("Shaker", sound.transform, "shaker");
			sound.creak = Make.Audio("Creak", sound.transform, "creak");
		}

		/// <summary>
		/// The camera is disabled, so the marker only carries a pose and a field of view for the
		/// menu to copy.
		/// </summary>
		static Transform Marker(string name, Vector3 position, float fov)
		{
			var cam = Make.Add<Camera>(name);
			cam.enabled = false;
			cam.fieldOfView = fov;
			cam.transform.position = position;
			cam.transform.LookAt(new Vector3(0f, 1f, 0f));
			return cam.transform;
		}

		static PhotoBoothTex Backdrop(string title)
		{
			// The resource name is the lowercased title: "GREEN HILL" loads "photobooth_green
			// hill".
			return new PhotoBoothTex { texture = Resources.Load<Texture>("photobooth_" + title.ToLowerInvariant()), title = title };
		}

		/// <summary>
		/// Each part gets its own new Standard material at the given local position.
		/// </summary>
		static Renderer Part<T>(string name, Transform parent, Vector3 position) where T : Renderer
		{
			var r = Make.Add<T>(name, parent);
			r.transform.localPosition = position;
			r.material = new Material(Shader.Find("Standard"));
			return r;
		}

		static GameObject BuildSonic(CustomizerMenu menu)
		{
			var root = Make.Go("Sonic");
			// The 180-degree turn makes the model face -z, toward the camera at z -6.
			root.transform.position = new Vector3(0f, 0f, 1f);
			root.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			var shaper = root.AddComponent<ShuffleJointSize>();
			shaper.speed = 3f;
			shaper.minScale = 0.4f;
			shaper.maxScale = 2.2f;
			// These divide to about 0.42, 0.45 and 1.
			shaper.sonicTargetColor = new Color(107f / 255f, 114f / 255f, 1f);
			shaper.bgTargetColor = Color.white;
			// The three joints go with jointTargetScale of length 3; the feet, with two joints and
			// two scales, follow the same pairing.
			shaper.joints = new[] { Make.Go("Spine", root.transform).transform, Make.Go("ArmL", root.transform).transform, Make.Go("ArmR", root.transform).transform };
			shaper.jointTargetScale = new float[3];
			shaper.headJoint = Make.Go("HeadJoint", root.transform).transform;
			shaper.headJoint.localPosition = new Vector3(0f, 2f, 0f);
			shaper.sonicBodyRenderer = Part<SkinnedMeshRenderer>("Body", root.transform, new Vector3(0f, 1f, 0f));
			shaper.sonicRenderer = Part<SkinnedMeshRenderer>("Head", shaper.headJoint, Vector3.zero);
			shaper.sonicEyeRenderer = Part<MeshRenderer>("EyeL", shaper.headJoint, new Vector3(-0.2f, 0.2f, 0.4f));
			shaper.sonicEyeRenderer2 = Part<MeshRenderer>("EyeR", shaper.headJoint, new Vector3(0.2f, 0.2f, 0.4f));
			// A null parent puts the backdrop at the scene root, 5 units behind the model.
			var backdrop = Part<MeshRenderer>("Backdrop", null, new Vector3(0f, 0f, 5f));
			shaper.bgMat = backdrop.sharedMaterial;
			shaper.rings = Make.Add<ParticleSystem>("Rings", root.transform);
			var nose = Make.Go("Nose", shaper.headJoint);
			nose.transform.localPosition = new Vector3(0f, 0f, 0.6f);
			// The nose's collider is a trigger, and Honker sits on the same object.
			nose.AddComponent<BoxCollider>().isTrigger = true;
			nose.AddComponent<Honker>();

			var look = root.AddComponent<HeadLookAt>();
			look.headJoint = shaper.headJoint;
			look.lookFrequency = 3f;
			look.tolerance = 0.2f;
			look.offsetRotation = new Vector3(0f, 0f, 90f);
			shaper.headLook = look;

			var legs = root.AddComponent<LegsController>();
			legs.force = 3f;
			legs.leftLeg = Leg("Left", root.transform, -0.4f);
			legs.rightLeg = Leg("Right", root.transform, 0.4f);
			// The feet joints come from the legs built just above, so the legs must be made first.
			shaper.feetJoints = new[] { legs.leftLeg.footJoint, legs.rightLeg.footJoint };
			shaper.feetJointsTargetScale = new float[2];
			return root;
		}

		// Physics boxes joined by hinges drive the leg's rig joints; the foot box can be pushed and dragged.
		static Leg Leg(string side, Transform root, float x)
		{
			// Builds three physics boxes for the top, lower leg and foot. They are spaced 0.4
			// apart down from y 0.8, with drag and no gravity.
			var leg = new Leg();
			Rigidbody above = null;
			Transform rig = root;
			var names = new[] { "LegTop", "LegBottom", "Foot" };
			var boxes = new Transform[3];
			var joints = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				var box = Make.Add<Rigidbody>(side + names[i], root);
				box.transform.localPosition = new Vector3(x, 0.8f - 0.4f * i, 0f);
				box.useGravity = false;
				box.drag = 4f;
				box.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.4f, 0.3f);
				var hinge = box.gameObject.AddComponent<HingeJoint>();
				hinge.axis = Vector3.forward;
				// Each hinge connects to the box above it; the top hinge gets the null left in
				// above.
				hinge.connectedBody = above;
				above = box;
				boxes[i] = box.transform;
				// The rig joints nest, each under the one before, while the boxes are all direct
				// children of root.
				rig = joints[i] = Make.Go(side + names[i] + "Joint", rig).transform;
			}
			leg.legTop = boxes[0];
			leg.legBottom = boxes[1];
			leg.foot = boxes[2];
			leg.legTopJoint = joints[0];
			leg.legBottomJoint = joints[1];
			leg.footJoint = joints[2];
			return leg;
		}
	}
}
