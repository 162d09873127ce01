// Scene set-up for `Roommates`: the room story (title, Sonic, the phone with Snake, Eggman, the void and the end button), no headset.
using UnityEngine;

namespace PlayerHost
{
	static class RoommatesScene
	{
		/// <summary>
		/// Shorthand that keeps the many coordinates in this file short.
		/// </summary>
		static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

		/// <summary>
		/// Make.Go parents the object first, and the position is then set in world space. So every
		/// p in this file is a world point, which is why children repeat their parents'
		/// coordinates.
		/// </summary>
		static GameObject At(string name, Transform parent, Vector3 p, bool active = true)
		{
			var go = Make.Go(name, parent, active);
			go.transform.position = p;
			return go;
		}

		/// <summary>
		/// A new material on each call, so no two renderers share one.
		/// </summary>
		static Material Mat(string shader) { return new Material(Shader.Find(shader)); }

		/// <summary>
		/// Only a renderer is added, with no mesh filter. The shader defaults to "Diffuse".
		/// </summary>
		static MeshRenderer Rend(string name, Transform parent, Vector3 p, string shader = "Diffuse")
		{
			var r = At(name, parent, p).AddComponent<MeshRenderer>();
			r.sharedMaterial = Mat(shader);
			return r;
		}

		/// <summary>
		/// A cube of the given edge length; several callers widen its size afterwards.
		/// </summary>
		static BoxCollider Box(GameObject go, float size)
		{
			var b = go.AddComponent<BoxCollider>();
			b.size = Vector3.one * size;
			return b;
		}

		// A gaze target: a box collider with a look object and a renderer.
		static Roommate_LookObject Look(string name, Transform parent, Vector3 p, float size, string shader = "Diffuse")
		{
			var r = Rend(name, parent, p, shader);
			Box(r.gameObject, size);
			return r.gameObject.AddComponent<Roommate_LookObject>();
		}

		/// <summary>
		/// The clip name is the object's name lowercased, for example "TitleIntro" loads
		/// "titleintro".
		/// </summary>
		static AudioSource Src(string name, Transform parent) { return Make.Audio(name, parent, name.ToLowerInvariant()); }

		/// <summary>
		/// Same as At, returning the added component.
		/// </summary>
		static T Add<T>(string name, Transform parent, Vector3 p) where T : Component { return At(name, parent, p).AddComponent<T>(); }

		// A mesh of a box (its eight corners), so bounds and baked copies have a size.
		static Mesh BoxMesh(string name, Vector3 size)
		{
			var v = new Vector3[8];
			for (int i = 0; i < 8; i++)
				v[i] = Vector3.Scale(size, V((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
			return new Mesh { name = name, vertices = v, triangles = new[] { 0, 1, 2, 1, 3, 2, 4, 6, 5, 5, 6, 7 } };
		}

		/// <summary>
		/// The limb's own transform is the upper arm at a. The forearm is its child at b, and the
		/// hand is the forearm's child at c, all given as world points.
		/// </summary>
		static IKLimb Limb(string name, Transform parent, Vector3 a, Vector3 b, Vector3 c, Transform target, bool on)
		{
			var ik = Add<IKLimb>(name, parent, a);
			ik.upperArm = ik.transform;
			ik.forearm = At(name + "Mid", ik.transform, b).transform;
			ik.hand = At(name + "End", ik.forearm, c).transform;
			ik.target = target;
			ik.IsEnabled = on;
			return ik;
		}

		public static void Build()
		{
			// Controls sits outside the stage, so its components are active from the start.
			var controls = Make.Go("Controls");
			controls.AddComponent<Roommates_Quit>();
			controls.AddComponent<BetterDragRigidbodies>();
			var loader = Make.Add<Roommate_Loader>("Loader");
			// The stage is created inactive, so everything built under it stays inactive with it.
			// The loader receives it in lol.
			var stage = Make.Go("Stage", null, false).transform;
			loader.lol = stage;

			// The player's own body: the camera's ray picks look objects, so it is made first and updates first.
			var player = Add<PlayerScript>("Player", stage, V(0, 0, 0));
			var pt = player.transform;
			// HandTarget is at the same world point as the arm's end, so the disabled limb starts
			// already at its target.
			var ikTarget = At("HandTarget", pt, V(0.25f, 0.8f, 0.45f)).transform;
			var arm = Limb("Shoulder", pt, V(0.2f, 1f, 0f), V(0.25f, 0.85f, 0.25f), V(0.25f, 0.8f, 0.45f), ikTarget, false);
			arm.elbowTarget = At("ElbowHint", pt, V(0.5f, 0.7f, 0.2f)).transform;
			player.ik = arm;
			player.shoulder = arm.upperArm;
			player.elbow = arm.forearm;
			player.hand = arm.hand;
			player.ikTarget = ikTarget;
			// The Fingers box is not stored anywhere; it only gives the hand a 0.05 collider.
			Box(At("Fingers", arm.hand, arm.hand.position), 0.05f);
			// All finger transforms start at the hand's position. ThumbKnuckle hangs under
			// ThumbBase and not directly under the hand.
			player.thumbBase = At("ThumbBase", arm.hand, arm.hand.position).transform;
			player.thumbKnuckle = At("ThumbKnuckle", player.thumbBase, arm.hand.position).transform;
			player.middle = At("Middle", arm.hand, arm.hand.position).transform;
			player.ring = At("Ring", arm.hand, arm.hand.position).transform;
			player.pinky = At("Pinky", arm.hand, arm.hand.position).transform;
			player.clav = At("Clavicle", pt, V(0.1f, 1.05f, 0f)).transform;
			// RealShoulder and RealHand share their points with the IK Shoulder and arm end.
			player.realShoulder = At("RealShoulder", pt, V(0.2f, 1f, 0f)).transform;
			player.realWrist = At("RealWrist", pt, V(0.25f, 0.8f, 0.4f)).transform;
			player.realHand = At("RealHand", pt, V(0.25f, 0.8f, 0.45f)).transform;
			player.realThumb = At("RealThumb", pt, V(0.27f, 0.8f, 0.45f)).transform;
			// The joint manager's references are filled in across Build: ik here, cam after the
			// camera rig, and sonic once BuildSonic has run.
			var bones = Add<roommatejointmanager>("ArmManager", pt, Vector3.zero);
			bones.ik = arm;
			player.jointsm = bones;

			// The camera rig: the headset pair (live from the start, switched off without a headset) and the mouse-look monoculus.
			var rig = Add<OVRCameraController>("OVRCameraController", null, V(0, 1.2f, 0));
			Make.Add<Camera>("CameraLeft", rig.transform);
			Make.Add<Camera>("CameraRight", rig.transform);
			// The monoculus is under the stage. Make.Camera tags it MainCamera and gives it an
			// AudioListener.
			var mono = Make.Camera("Monoculus", stage);
			mono.transform.position = V(0, 1.2f, 0);
			var look = mono.gameObject.AddComponent<SmoothMouseLook>();
			var camera = mono.gameObject.AddComponent<Roomate_Camera>();
			camera.player = player;
			// The crosshair sits 1.1 ahead of the camera's start, under the stage rather than the
			// camera. Both cross renderers are its children at the same point.
			camera.crosshair = At("Crosshair", stage, V(0, 1.2f, 1.1f)).transform;
			var crossOne = Rend("CrossOne", camera.crosshair, V(0, 1.2f, 1.1f));
			var crossTwo = Rend("CrossTwo", camera.crosshair, V(0, 1.2f, 1.1f));
			player.graphic = Rend("Graphic", stage, V(0, 0, 0)).transform;
			// Fade hangs on the camera, 0.3 in front of it.
			var fade = Rend("Fade", mono.transform, V(0, 1.2f, 0.3f));
			// The eyelids over the view, hidden until something closes them.
			Rend("LidMesh", At("Eyelid", mono.transform, V(0, 1.3f, 0.2f)).AddComponent<eylidscrip>().transform, V(0, 1.3f, 0.2f));
			// The upper and lower lids sit 0.1 above and below the camera's height of 1.2.
			var lids = Add<closemine>("Eyelids", mono.transform, V(0, 1.2f, 0.2f));
			lids.up = Rend("UpperLid", lids.transform, V(0, 1.3f, 0.2f)).transform;
			lids.low = Rend("LowerLid", lids.transform, V(0, 1.1f, 0.2f)).transform;
			// A camera with default settings, handed to the game as blackCam.
			var blackCam = Make.Add<Camera>("BlackCamera", stage);
			bones.cam = camera;

			// The title, seen from the tween point behind the room.
			var tween = At("CameraTweenPoint", stage, V(0, 1.2f, -4f)).transform;
			var begin = Look("START", stage, V(-0.5f, 1.2f, -2.5f), 1f, "Custom/NoLight");
			var exit = Look("EXIT", stage, V(0.5f, 1.2f, -2.5f), 1f, "Custom/NoLight");
			Rend("TitleLogo", stage, V(0, 1.6f, -2.5f), "Custom/NoLight");
			Rend("insideout", stage, V(0, 1.2f, -3f), "Custom/NoLight");
			// Src lowercases the names, so the clips loaded are "titleintro", "strumone" and
			// "strumtwo".
			var titleSounds = Add<Roomate_TitleSounds>("TitleSounds", stage, Vector3.zero);
			titleSounds.introSound = Src("TitleIntro", titleSounds.transform);
			titleSounds.strumOne = Src("StrumOne", titleSounds.transform);
			titleSounds.strumTwo = Src("StrumTwo", titleSounds.transform);

			// The room: lightmapped walls that fade in when the story starts, the TV and the remote.
			foreach (var wall in new[] { "Floor", "Walls", "Couch" })
				Rend(wall, stage, V(0, 0, 1.5f), "Custom/LightMap").material.SetFloat("_Pre", 1f);
			// The box is reshaped to 1.2 × 0.7 × 0.1 at z 3. The TV screen below sits 0.06 in
			// front of it.
			Box(At("polySurface5", stage, V(0, 1.3f, 3f)), 1f).size = V(1.2f, 0.7f, 0.1f);
			// This one source is shared by the video, the remote and the game.
			var tvAudio = Src("TvAudio", stage);
			var video = Rend("TVScreen", stage, V(0, 1.3f, 2.94f)).gameObject.AddComponent<PlayVideo>();
			// The two clips are loaded by name as MovieTextures.
			video.baseT = Resources.Load<MovieTexture>("tvloop");
			video.secret = Resources.Load<MovieTexture>("secretclip");
			video.secretAudio = Make.Clip("secretaudio");
			video.tv = tvAudio;
			var remote = Rend("Remote", stage, V(1f, 0.9f, 2.8f)).gameObject.AddComponent<Roommate_Remote>();
			Box(remote.gameObject, 0.1f);
			// No contact response in the stand-in physics: the remote lies still until the mouse drags it.
			remote.gameObject.AddComponent<Rigidbody>().useGravity = false;
			remote.video = video;
			remote.tv = tvAudio;
			// Copies the clip reference the video has just loaded, so the remote and the video
			// hold the same clip.
			remote.secretAudio = video.secretAudio;
			var steps = Add<roomatefootsteps>("FootstepsOutside", stage, V(-3f, 1f, 2f));
			steps.steps = new[] { Make.Clip("step1"), Make.Clip("step2") };
			// The footsteps start disabled and are handed to the game as footSteps.
			steps.enabled = false;

			// BuildSonic must run before the game is wired, because the game takes fingerTap from
			// the Sonic it returns. Sonic comes back inactive.
			var sonic = BuildSonic(stage, player);
			var phone = BuildPhone(stage, player);

			bones.sonic = sonic;
			// Its three lights are children of EggMan, so deactivating EggMan after the wiring
			// hides them too.
			var egg = Add<EggMan>("EggMan", stage, V(-1.2f, 1.6f, 2f));
			egg.gameObject.AddComponent<Animation>();
			egg.one = Add<Light>("EggLightOne", egg.transform, V(-1.2f, 2f, 2f));
			egg.two = Add<Light>("EggLightTwo", egg.transform, V(-1f, 2f, 2f));
			egg.three = Add<Light>("EggLightThree", egg.transform, V(-1.4f, 2f, 2f));
			egg.playr = player;
			// smooth is the SmoothMouseLook on the monoculus.
			egg.smooth = look;
			egg.gameObject.SetActive(false);

			// The game is the hub: the loader, EggMan and the phone all point back to it.
			var game = Add<gamescript>("Game", stage, Vector3.zero);
			loader.game = game;
			egg.m_game = game;
			phone.m_game = game;
			game.monoculus = mono.transform;
			game.cameraTweenPoint = tween;
			game.m_sonic = sonic;
			game.m_eggMan = egg;
			game.m_myBones = bones;
			game.exitLookObject = exit;
			game.beginLookObject = begin;
			game.exitLookObjectT = exit.transform;
			game.beginLookObjectT = begin.transform;
			game.blackCam = blackCam;
			// These load the clips "starthum", "exithum", "success" and "titlemusic".
			game.startButton = Src("StartHum", stage);
			game.exitButton = Src("ExitHum", stage);
			game.success = Src("Success", stage);
			game.titleMusic = Src("TitleMusic", stage);
			game.tvAudio = tvAudio;
			game.fadeRender = fade;
			game.crossOneRenderer = crossOne;
			game.crossTwoRenderer = crossTwo;
			game.fingerTap = sonic.fingerTap;
			game.skybox = new Color(0.2f, 0.25f, 0.4f);
			game.footSteps = steps;
			// GetChild(0) depends on PhoneBody being the first child BuildPhone creates; building
			// another child before it would change which Renderer this picks.
			game.device = phone.transform.GetChild(0).GetComponent<Renderer>();
			// A second arm limb under the player with no bones assigned, left disabled.
			game.phoneArmIk = Add<IKLimb>("PhoneArmIK", pt, V(-0.2f, 1f, 0f));
			game.phoneArmIk.IsEnabled = false;
			game.voidSound = Src("VoidSound", stage);
			// The low-pass filter starts disabled. This same source is passed to BuildVoid at the
			// end.
			game.voidSound.gameObject.AddComponent<AudioLowPassFilter>().enabled = false;

			// Sonic's shoe on its hinge, his leg and the bare foot under it.
			var sonicT = sonic.transform;
			var shoe = Rend("SonicShoe", sonicT, V(0.12f, 0.1f, 1.2f));
			Box(shoe.gameObject, 0.12f);
			// Without a joint solver the shoe would fall off its hinge at once, so it floats until dragged.
			shoe.gameObject.AddComponent<Rigidbody>().useGravity = false;
			game.sonicShoe = shoe.gameObject.AddComponent<HingeJoint>();
			shoe.gameObject.AddComponent<AudioSource>().clip = Make.Clip("shoepop");
			// The foot component acts on the shoe itself, through TargetObject.
			var feet = shoe.gameObject.AddComponent<RoommateSonicFoot>();
			feet.stretchSound = Src("ShoeStretch", shoe.transform);
			feet.TargetObject = shoe.transform;
			game.sonicfeet = feet;
			sonic.shoe = shoe.gameObject;
			sonic.angl = game.sonicShoe;
			// The leg target starts at the leg's end point, and the leg limb is disabled.
			var legTarget = At("SonicLegTarget", sonicT, V(0.12f, 0.1f, 1.2f)).transform;
			game.sonicLeg = Limb("SonicLeg", sonicT, V(0.1f, 0.6f, 1.5f), V(0.1f, 0.35f, 1.3f), V(0.12f, 0.1f, 1.2f), legTarget, false);
			// ShoePoint is a child of the leg's hand, so it follows the leg's end.
			game.shoePoint = At("ShoePoint", game.sonicLeg.hand, V(0.12f, 0.1f, 1.2f)).transform;
			game.sonicFoot = Rend("SonicFootMesh", sonicT, V(0.12f, 0.1f, 1.2f));
			// FootCollider and FootBack are 0.1 apart along z (1.15 and 1.25); FootBack starts
			// disabled.
			game.regfootcollider = new Collider[] { Box(At("FootCollider", sonicT, V(0.12f, 0.1f, 1.15f)), 0.1f) };
			game.footBack = Box(At("FootBack", sonicT, V(0.12f, 0.1f, 1.25f)), 0.1f);
			game.footBack.enabled = false;
			// Created inactive under the player, 0.05 beyond RealHand along z.
			game.secondhandcol = At("SecondHandCollider", pt, V(0.25f, 0.8f, 0.5f), false);
			Box(game.secondhandcol, 0.06f);
			// The two blushes mirror each other at x ±0.08.
			game.blushOne = Rend("BlushOne", sonicT, V(0.08f, 1.17f, 1.36f)).transform;
			game.blushTwo = Rend("BlushTwo", sonicT, V(-0.08f, 1.17f, 1.36f)).transform;

			// The eyes that grow when stared at, and the spinning rings around them.
			var blend = At("BlendEyes", sonicT, V(0, 1.2f, 1.33f)).transform;
			game.eyes_partOne = Eyes("EyesPartOne", sonicT);
			game.eyes_partTwo = Eyes("EyesPartTwo", blend);
			// These are the look objects Eyes added to each part.
			game.blendEyePartOneLook = game.eyes_partOne.GetComponent<Roommate_LookObject>();
			game.blendEyePartTwoLook = game.eyes_partTwo.GetComponent<Roommate_LookObject>();
			var spins = new Transform[4];
			// Each spin has its own holder, named from 1: i = 0 gives EyeSpinHolder1 with EyeSpin1
			// inside, all at one point.
			for (int i = 0; i < 4; i++)
				spins[i] = At("EyeSpin" + (i + 1), At("EyeSpinHolder" + (i + 1), sonicT, V(0, 1.2f, 1.3f)).transform, V(0, 1.2f, 1.3f)).transform;
			game.eyeSpinOne = spins[0];
			game.eyeSpinTwo = spins[1];
			game.eyeSpinThree = spins[2];
			game.eyeSpinFour = spins[3];

			// Runs last, because it needs the finished game and the void sound.
			game.theVoid = BuildVoid(stage, game, player, mono.transform, game.voidSound);
		}

		static SkinnedMeshRenderer Eyes(string name, Transform parent)
		{
			// The renderer is placed at a fixed world point whatever the parent.
			var eyes = At(name, parent, V(0, 1.2f, 1.33f)).AddComponent<SkinnedMeshRenderer>();
			// The mesh is 0.3 × 0.3 × 0.05 and takes the part's name. A MeshCollider and a look
			// object follow on the same object.
			eyes.sharedMesh = BoxMesh(name, V(0.3f, 0.3f, 0.05f));
			eyes.gameObject.AddComponent<MeshCollider>();
			eyes.gameObject.AddComponent<Roommate_LookObject>();
			return eyes;
		}

		static Transform Eye(string name, Transform parent, Vector3 p)
		{
			// The eye, its ball, iris and shine all start at the same world point p.
			var eye = At(name, parent, p).transform;
			var ball = At(name + "Ball", eye, p).transform;
			Rend(name + "Iris", ball, p);
			Rend(name + "Shine", ball, p);
			return eye;
		}

		static SonicScript BuildSonic(Transform stage, PlayerScript player)
		{
			var sonic = Add<SonicScript>("Sonic", stage, V(0, 0.6f, 1.5f));
			var t = sonic.transform;
			// Sonic is deactivated right after getting its Animation, so every child built below
			// starts inactive with him.
			sonic.gameObject.AddComponent<Animation>();
			sonic.gameObject.SetActive(false);
			sonic.player = player;
			sonic.ours = Rend("SonicBody", t, V(0, 0.7f, 1.5f));
			sonic.neckJoint = At("Neck", t, V(0, 1.05f, 1.5f)).transform;
			sonic.headLookObject = Look("SonicHead", t, V(0, 1.2f, 1.45f), 0.3f);
			// The eyeballs hang under the neck at x ±0.05. Their look objects hang directly on
			// Sonic, 0.02 further forward, as 0.04 boxes.
			sonic.rightEye = Eye("RightEye", sonic.neckJoint, V(0.05f, 1.22f, 1.33f));
			sonic.leftEye = Eye("LeftEye", sonic.neckJoint, V(-0.05f, 1.22f, 1.33f));
			sonic.rightEyeLookObject = Look("RightEyeLook", t, V(0.05f, 1.22f, 1.31f), 0.04f);
			sonic.leftEyeLookObject = Look("LeftEyeLook", t, V(-0.05f, 1.22f, 1.31f), 0.04f);
			sonic.rightEarLookObject = Look("RightEar", t, V(0.16f, 1.38f, 1.5f), 0.08f);
			sonic.browBone = At("Brow", sonic.neckJoint, V(0, 1.28f, 1.34f)).transform;
			sonic.eyelid = Rend("Eyelid", sonic.neckJoint, V(0, 1.24f, 1.33f));
			sonic.ankle = At("Ankle", t, V(0.12f, 0.12f, 1.25f)).transform;
			sonic.rightHip = At("RightHip", t, V(0.1f, 0.6f, 1.5f)).transform;
			sonic.shoulder = At("SonicShoulder", t, V(0.2f, 0.95f, 1.5f)).transform;
			sonic.sonicHandTarget = At("SonicHandTarget", t, V(0.3f, 0.7f, 1.4f)).transform;
			// Unlike the player's arm and the leg, this limb starts enabled.
			sonic.sonicIK = Limb("SonicArm", t, V(0.2f, 0.95f, 1.5f), V(0.3f, 0.8f, 1.45f), V(0.3f, 0.7f, 1.4f), sonic.sonicHandTarget, true);
			var foot = Rend("NakedFoot", t, V(0.12f, 0.1f, 1.2f));
			sonic.nakedFoot = foot.gameObject;
			var toes = new Transform[10];
			for (int i = 0; i < 10; i++)
				toes[i] = At("Toe" + i, foot.transform, V(0.1f + 0.01f * (i / 2), 0.1f, 1.15f)).transform;
			var curl = foot.gameObject.AddComponent<Roomate_SonicFoot>();
			curl.thumbToe1 = toes[0]; curl.thumbToe2 = toes[1];
			curl.pointerToe1 = toes[2]; curl.pointerToe2 = toes[3];
			curl.middleToe1 = toes[4]; curl.middleToe2 = toes[5];
			curl.ringToe1 = toes[6]; curl.ringToe2 = toes[7];
			curl.pinkyToe1 = toes[8]; curl.pinkyToe2 = toes[9];
			sonic.feeeeet = curl;
			// These load "soniclaugh", "sonicrings", "sonicslap" and "svonicclap" would be wrong:
			// they load "soniclaugh", "sonicrings", "sonicslap" and "sonicclap".
			sonic.laugh = Src("SonicLaugh", t);
			sonic.rings = Src("SonicRings", t);
			sonic.slap = Src("SonicSlap", t);
			sonic.clap = Src("SonicClap", t);

			var spin = Add<Roommate_SpinFast>("Spin", t, V(0, 0.7f, 1.5f));
			spin.spinSound = Src("SpinSound", spin.transform);
			spin.ringSound = Src("RingSound", spin.transform);
			spin.ohno = Src("OhNo", spin.transform);
			spin.gasm = Src("Gasm", spin.transform);
			sonic.spin = spin.gameObject;
			// The builder runs at once, so a live Ring with a default Rigidbody also stands at the
			// root, outside the inactive stage.
			sonic.ring = Make.Prefab("Roommates/Ring", () =>
			{
				var ring = Make.Go("Ring");
				ring.AddComponent<MeshRenderer>();
				ring.AddComponent<SphereCollider>().radius = 0.05f;
				ring.AddComponent<Rigidbody>();
				return ring;
			});
			// The tosser starts disabled.
			sonic.tosser = Add<Roommate_Tosser>("Tosser", t, V(0, 0.7f, 1.5f));
			sonic.tosser.enabled = false;
			// The lord holds a single bone whose matchTarget is Sonic's right hip.
			var lord = Add<Roommates_MatchBonesLord>("FakeLeg", t, V(0.1f, 0.5f, 1.4f));
			var bone = Add<Roommates_MatchBone>("FakeLegBone", lord.transform, V(0.1f, 0.5f, 1.4f));
			bone.matchTarget = sonic.rightHip;
			lord.bones = new[] { bone };
			sonic.fakefucker = lord;
			var tap = Add<Roommates_FingerTap>("FingerTap", t, V(0.2f, 0.6f, 1.3f));
			// pointer and middle are the transforms of two audio sources, which load "pointer" and
			// "middlefinger".
			tap.pointer = Src("Pointer", tap.transform).transform;
			tap.middle = Src("MiddleFinger", tap.transform).transform;
			sonic.fingerTap = tap;
			return sonic;
		}

		static Roommate_Phone BuildPhone(Transform stage, PlayerScript player)
		{
			var phone = Add<Roommate_Phone>("Phone", stage, V(0.25f, 0.85f, 0.5f));
			var t = phone.transform;
			// PhoneBody must be the phone's first child, since the game reads GetChild(0) to find
			// the device renderer. It gets three materials.
			var body = Rend("PhoneBody", t, t.position);
			body.sharedMaterials = new[] { Mat("Diffuse"), Mat("Diffuse"), Mat("Diffuse") };
			// The box is reshaped to 0.07 × 0.01 × 0.16.
			Box(body.gameObject, 1f).size = V(0.07f, 0.01f, 0.16f);
			phone.lookObject = body.gameObject.AddComponent<Roommate_LookObject>();
			// p is the phone's world position; the offsets below are relative to it.
			Vector3 p = t.position;

			// The flat mesh (height 0) is 0.006 above the body's centre and 0.025 forward. The
			// MeshCollider gives it something to hit.
			var screen = Rend("screen", t, p + V(0, 0.006f, 0.025f));
			screen.gameObject.AddComponent<MeshFilter>().sharedMesh = BoxMesh("screen", V(0.06f, 0f, 0.036f));
			screen.gameObject.AddComponent<MeshCollider>();
			phone.screen = screen.gameObject;
			phone.cooCam = At("Messages", t, p).transform;
			// Eleven message renderers sit under Messages, 0.002 above the screen.
			foreach (var m in new[] { "first", "igotu", "donotbelieve", "overhere", "follow", "lookatears", "distracted", "waitfor", "kill", "gusto", "toofar" })
				Rend(m, phone.cooCam, p + V(0, 0.008f, 0.025f));
			// Yes and No mirror each other in x. Next shares No's exact position.
			phone.yes = Button("Yes", t, p + V(0.018f, 0.012f, -0.02f));
			phone.no = Button("No", t, p + V(-0.018f, 0.012f, -0.02f));
			phone.next = Button("Next", t, p + V(-0.018f, 0.012f, -0.02f));
			phone.destroyList = new[] { phone.yes.gameObject, phone.no.gameObject, phone.next.gameObject };
			phone.flashOcculus = Rend("FlashOcculus", t, p);
			phone.flashNotOcculus = Rend("FlashMonitor", t, p);
			phone.phonrMouse = Rend("PhoneMouse", t, p);
			// The lights sit on the same sides as their buttons: NoLight at -x and YesLight at +x.
			phone.xLight = Add<Light>("NoLight", t, p + V(-0.02f, 0.02f, -0.02f));
			phone.cLight = Add<Light>("YesLight", t, p + V(0.02f, 0.02f, -0.02f));
			phone.flashColor = new Color(0.2f, 0.6f, 1f);
			phone.audioSource = Src("PhoneBuzz", t);

			// Snake on the phone's screen, steered by dragging the four keys below it.
			var snake = phone.gameObject.AddComponent<Roommates_Snake>();
			snake.phoneScreen = screen;
			snake.content = At("SnakeContent", t, p).transform;
			// The text starts inactive, with a font size of 0.004.
			snake.text = Add<ArcaneTextField>("SnakeText", t, p + V(0, 0.01f, 0.025f));
			snake.text.fontSize = 0.004f;
			snake.text.gameObject.SetActive(false);
			// The four keys form a cross centred 0.06 behind p: up at -0.05, down at -0.07, and
			// left and right at ±0.02.
			snake.up = SnakeKey("SnakeUp", t, p + V(0, 0.012f, -0.05f));
			snake.down = SnakeKey("SnakeDown", t, p + V(0, 0.012f, -0.07f));
			snake.left = SnakeKey("SnakeLeft", t, p + V(-0.02f, 0.012f, -0.06f));
			snake.right = SnakeKey("SnakeRight", t, p + V(0.02f, 0.012f, -0.06f));
			snake.normalMaterial = Mat("Snake/Body");
			snake.pickUpMaterial = Mat("Snake/PickUp");
			snake.edgeMaterial = Mat("Snake/Edge");
			snake.edgeCornerMaterial = Mat("Snake/Corner");
			// The quad is created at once and registered as the link template.
			snake.connection = Make.Prefab("Roommates/SnakeLink", () => GameObject.CreatePrimitive(PrimitiveType.Quad));
			snake.winSound = Src("SnakeOver", t);
			snake.pickUp = Src("SnakePickUp", t);
			ArcaneFontAsset.Register();
			return phone;
		}

		// A key the mouse drags in place (kinematic, so it stays put while held).
		static GameObject SnakeKey(string name, Transform phone, Vector3 p)
		{
			var key = At(name, phone, p);
			Box(key, 0.015f);
			key.AddComponent<Rigidbody>().isKinematic = true;
			return key;
		}

		/// <summary>
		/// A 0.025 look object with a phonebutton on the same object.
		/// </summary>
		static phonebutton Button(string name, Transform phone, Vector3 p)
		{
			var look = Look(name, phone, p, 0.025f);
			return look.gameObject.AddComponent<phonebutton>();
		}

		static Roommate_Void BuildVoid(Transform stage, gamescript game, PlayerScript player, Transform cam, AudioSource voidSound)
		{
			// The void is placed 20 units past the room, under the inactive stage.
			var v = Add<Roommate_Void>("Void", stage, V(0, 0, 20f));
			var t = v.transform;
			v.game = game;
			v.voidSound = voidSound;
			v.normalManMats = Rend("NormalMan", t, V(0, 1.2f, 22f));
			v.sonicManMats = Rend("SonicMan", t, V(0.5f, 1.2f, 22f));
			// Each Animator goes on the same object as its renderer.
			v.normMan = v.normalManMats.gameObject.AddComponent<Animator>();
			v.sonicMan = v.sonicManMats.gameObject.AddComponent<Animator>();
			// Only the first two walkers also get their own fields; the third is reachable only
			// through the array.
			v.walkingMats = new Renderer[] { Rend("WalkTop", t, V(0, 0, 22f)), Rend("WalkSideOne", t, V(-1f, 0, 22f)), Rend("WalkSideTwo", t, V(1f, 0, 22f)) };
			v.topWalk = v.walkingMats[0];
			v.sideWalkOne = v.walkingMats[1];
			v.zoom = Look("VoidZoom", t, V(0, 1.2f, 22f), 1f);
			v.cameraFaker = Rend("CameraFaker", t, V(0, 1.2f, 20f)).transform;
			v.sounds = Add<Roommates_Sound>("VoidSteps", t, V(0, 0, 22f));
			// Each sound list holds a single clip.
			v.sounds.footSteps = new[] { Make.Clip("voidstep") };
			v.sounds.grass = new[] { Make.Clip("grassstep") };
			v.sonicLeftFoot = At("SonicLeftFoot", t, V(0.4f, 2f, 22f)).transform;
			v.sonicRightFoot = At("SonicRightFoot", t, V(0.6f, 2f, 22f)).transform;
			v.nudeLeftFoot = At("NudeLeftFoot", t, V(-0.1f, 2f, 22f)).transform;
			v.nudeRightFoot = At("NudeRightFoot", t, V(0.1f, 2f, 22f)).transform;
			v.ringPickUp = Src("RingPickUp", t);
			v.sonicMusic = Src("SonicMusic", t);
			// Unlike the void sound's filter, this one is left enabled.
			v.lowpass = v.sonicMusic.gameObject.AddComponent<AudioLowPassFilter>();
			// The lamp hangs under the stage, not under the void.
			v.thingstoturnoff = new[] { At("RoomLamp", stage, V(0, 2.4f, 1f)) };
			// The source object is moved to world (0.3, 1.1, -1), then deactivated; its clip is
			// "phoneone".
			v.phoneOne = Src("PhoneOne", t).transform;
			v.phoneOne.position = V(0.3f, 1.1f, -1f);
			v.phoneOne.gameObject.SetActive(false);

			// The camera's path: two key frames ahead of the room, then back through the second TV to the button.
			v.lookPoint = At("VoidLookPoint", t, V(0, 1.3f, 22f)).transform;
			v.keyFrameOne = Add<Camera>("KeyFrameOne", t, V(0, 1.4f, 0.8f));
			v.keyFrameThree = Add<Camera>("KeyFrameThree", t, V(0, 1.45f, 0.9f));
			var four = Add<Camera>("KeyFrameFour", t, V(0, 1.2f, -1.5f));
			four.fieldOfView = 40f;
			// The chained assignment disables all three key-frame cameras. The fourth keeps a
			// field of view of 40 and is stored only as a transform.
			v.keyFrameOne.enabled = v.keyFrameThree.enabled = four.enabled = false;
			v.keyFrameFour = four.transform;
			v.midFour = At("MidFour", t, V(0, 2f, -0.5f)).transform;
			v.secondTvScreen = At("SecondTvScreen", t, V(0, 1.2f, -0.5f)).transform;
			// The second TV screen is turned -90 degrees about x.
			v.secondTvScreen.eulerAngles = V(-90f, 0, 0);

			// The last room with the button, shown once the camera passes the second TV.
			v.endTvRoom = At("EndTvRoom", t, V(0, 0.6f, -2.2f), false);
			var end = v.endTvRoom.transform;
			var finger = Add<Roommates_Finger>("Finger", end, V(0, 1.2f, -2.2f));
			// This puts the finger at local (0, 0.6, 0) under EndTvRoom, which is world (0, 1.2,
			// -2.2), the point At gave it.
			finger.transform.localPosition = V(0, 0.6f, 0);
			finger.fingerTip = At("FingerTip", finger.transform, V(0, 1.1f, -2.2f)).transform;
			finger.button = Rend("EndButton", end, V(0, 1f, -2.2f)).transform;
			finger.theVoid = v;
			v.finger = finger;
			finger.clickIn = Src("ClickIn", end);
			finger.clickOut = Src("ClickOut", end);
			// VoidRoom is inactive and hangs under the void, not the end room. Its roof quad is at
			// y 3 and its floor at y 0.
			finger.room = At("VoidRoom", t, V(0, 0, 25f), false);
			Rend("roof voidQuad", finger.room.transform, V(0, 3f, 25f));
			Rend("floor voidQuad", finger.room.transform, V(0, 0, 25f));
			finger.ourRoom = At("OurRoom", end, V(0, 0, -2.2f)).transform;
			finger.roomThingsToDestroy = new[] { At("OldRoomProp", end, V(0, 0, -2.2f)) };

			// The ocean world with its palms and rings.
			v.oceanWorld = At("OceanWorld", t, V(0, -1f, 30f), false);
			v.ocean = v.oceanWorld.AddComponent<OceanSurfaceEffects.Ocean>();
			// The walkway is shared by the palm template and the ring spawn.
			var walkWay = At("WalkWay", t, V(0, 0, 22f)).transform;
			v.palmSpawner = At("PalmSpawner", t, V(2f, 0, 60f)).transform;
			// The palm is built at once at the root, outside the stage, with its component
			// disabled.
			v.palm = Make.Prefab("Roommates/Palm", () =>
			{
				var palm = Make.Add<PalmTrees_Roommate>("Palm");
				palm.gameObject.AddComponent<MeshRenderer>();
				palm.walkWay = walkWay;
				palm.theVoid = v;
				palm.enabled = false;
				return palm.gameObject;
			});
			var ring = Add<Roommate_VoidRing>("VoidRingSpawn", t, V(0, 1.2f, 60f));
			ring.gameObject.AddComponent<MeshRenderer>();
			// player here is the camera transform passed in, not the PlayerScript.
			ring.player = cam;
			ring.walkWay = walkWay;
			ring.theVoid = v;
			ring.enabled = false;
			// The spawn's object, with its component disabled, is what the void keeps.
			v.ringSpawnPoint = ring.gameObject;
			return v;
		}
	}
}
