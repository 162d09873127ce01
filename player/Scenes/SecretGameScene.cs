// Scene set-up for `secretgame`: the worm game (SecretSonic, worms, dialogue, WormEater) and the ascension dialogs.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PlayerHost
{
	static class SecretGameScene
	{
		public static void Build()
		{
			// The Seganet prefab lists "secretgame" in AllowedScenes, so this scene registers it
			// too, in case it is the first scene run.
			SeganetAsset.Register();
			Make.Go("EventSystem").AddComponent<EventSystem>();
			var canvas = Make.Add<Canvas>("Canvas").transform;

			// Sand 200 x 200 with its top at y 0, under the holder that the ending lifts.
			var holder = Make.Go("Ground").transform;
			var sand = Make.Add<BoxCollider>("Sand", holder);
			// A centre of -5 and a height of 10 make the box span y -10 to 0; it is a child of
			// holder, so whatever moves holder (eater.holder below) carries the sand with it.
			sand.center = new Vector3(0f, -5f, 0f);
			sand.size = new Vector3(200f, 10f, 200f);

			var heron = Make.Go("Heron");
			var body = heron.AddComponent<BoxCollider>();
			// A centre of (0, 1, 0) and a height of 2 make the collider span y 0 to 2, so the
			// heron's origin sits at its feet, level with the sand top.
			body.center = Vector3.up;
			body.size = new Vector3(1f, 2f, 1f);
			heron.AddComponent<Rigidbody>().isKinematic = true;
			heron.AddComponent<PlatformCharacterController>();
			var sonic = heron.AddComponent<SecretSonic>();
			sonic.hasWorm = false;
			sonic.wormQuackDist = 4f;
			sonic.searchMaxTime = 3f;
			// The held worm starts as a child of the heron, and hasWorm is false when the scene
			// opens.
			sonic.worm = Make.Go("HeldWorm", heron.transform);
			sonic.worm.AddComponent<MeshRenderer>();
			Make.Add<MeshRenderer>("HeronBody", heron.transform).gameObject.AddComponent<SetSonicColor>();
			Make.Go("Beak", heron.transform).transform.localPosition = new Vector3(0f, 1.5f, 0.5f);
			// The worm joint sits 0.1 in front of the beak, at the same height of 1.5.
			Make.Go("sonicWormJoint", heron.transform).transform.localPosition = new Vector3(0f, 1.5f, 0.6f);
			sonic.pluckSound = Make.Audio("PluckSound", heron.transform, "pluck");
			sonic.stepSound = Make.Audio("StepSound", heron.transform, "step");
			sonic.quackSound = Make.Audio("QuackSound", heron.transform, "quack");
			sonic.startingClip = Make.Clip("secretstart");
			sonic.speedSpellSound = Make.Clip("speedspell");
			sonic.quackParticle = Make.Add<ParticleSystem>("QuackParticle", heron.transform);
			sonic.speedSpellParticle = Make.Add<ParticleSystem>("SpeedSpellParticle", heron.transform);
			sonic.speedTrailParticle = Make.Add<ParticleSystem>("SpeedTrailParticle", heron.transform);
			// The search line is made at the scene root, not under the heron.
			sonic.searchLine = Make.Add<LineRenderer>("SearchLine");
			var powers = Make.Go("PowersInputPanel", canvas);
			var speed = Make.Button("SpeedButton", powers.transform, sonic.TryCastSpeed);
			// The heron keeps the Image of each power button rather than the Button, while each
			// button still calls TryCastSpeed or TryCastSearch.
			sonic.speedButton = speed.GetComponent<Image>();
			sonic.searchButton = Make.Button("SearchButton", powers.transform, sonic.TryCastSearch).GetComponent<Image>();

			var cam = Make.Camera();
			cam.transform.position = new Vector3(0f, 3f, -8f);
			// The camera starts 3 up and 8 behind the origin, and follows the heron from there.
			cam.gameObject.AddComponent<SmoothFollowCamera>().target = heron;
			var tag = Make.Add<TextMesh>("OnlineName");
			tag.gameObject.AddComponent<SonicOnlineName>().textMesh = tag;

			// Twelve burrows in a field between the start and Eggman.
			var spawner = Make.Add<SecretWormSpawner>("WormSpawner");
			spawner.positions = new Transform[12];
			for (int i = 0; i < 12; i++)
			{
				spawner.positions[i] = Make.Go("WormSpot" + i, spawner.transform).transform;
				// i % 4 picks the column and i / 4 the row: for example, i = 5 gives x = -3 + 2 =
				// -1 and z = 4 + 2 = 6, so the twelve spots form a 4 by 3 grid from (-3, 4) to (3,
				// 8), on the sand top.
				spawner.positions[i].position = new Vector3(-3f + 2f * (i % 4), 0f, 4f + 2f * (i / 4));
			}
			spawner.wormPrefab = Make.Prefab("SecretWorm", () =>
			{
				var w = Make.Add<SecretWorm>("SecretWorm");
				// The worm's trigger box sits half a unit up, and that box's transform is what
				// w.worm refers to.
				var box = Make.Add<BoxCollider>("worm", w.transform);
				box.isTrigger = true;
				box.center = new Vector3(0f, 0.5f, 0f);
				w.worm = box.transform;
				w.particles = Make.Add<ParticleSystem>("Dirt", w.transform);
				w.popOutSound = Make.Audio("PopOut", w.transform, "wormpop");
				return w.gameObject;
			});

			// The dialogue lives under the canvas; its panel, name tag and text are all this one
			// object or its children.
			var dialogue = Make.Add<SecretDialogue>("Dialogue", canvas);
			// The panel is the dialogue's own object: it shrinks away at the start and after each talk.
			dialogue.show = false;
			dialogue.panel = dialogue.gameObject;
			dialogue.nametag = Make.Text("Nametag", dialogue.panel.transform);
			dialogue.textBox = Make.Text("DialogueText", dialogue.panel.transform);
			dialogue.sound = Make.Audio("DialogueSound", dialogue.transform, "dialogue");
			Npc("Chao", new Vector3(-6f, 0f, 0f), "CHAO", "Quack by the sand and the worms come up.");
			Npc("Elder", new Vector3(6f, 0f, 10f), "ELDER", "He is hungry. Eight worms, and the sand will rise.");

			BuildEggman(canvas, holder, heron, cam, powers);
		}

		static void Npc(string name, Vector3 at, string tag, string text)
		{
			var npc = Make.Add<SecretDialogueTrigger>(name);
			npc.transform.position = at;
			// Component.name sets the GameObject's name, so the name passed to Make.Add is
			// replaced: "Chao" becomes "CHAO".
			npc.name = tag;
			npc.dialogueText = text;
			npc.gameObject.AddComponent<LookAtSonic>();
		}

		static void BuildEggman(Transform canvas, Transform holder, GameObject heron, Camera cam, GameObject powers)
		{
			var eater = Make.Add<WormEater>("Eggman");
			eater.transform.position = new Vector3(0f, 0f, 16f);
			var zone = eater.gameObject.AddComponent<BoxCollider>();
			zone.isTrigger = true;
			zone.center = new Vector3(0f, 3f, 0f);
			// The trigger zone spans x -5 to 5, y 0 to 6 and z 12 to 20 around Eggman at z 16.
			zone.size = new Vector3(10f, 6f, 8f);
			var arrow = Make.Add<EggmanArrow>("EggmanArrow", heron.transform);
			// The arrow rides 3 above the heron as its child, and it is given Eggman's transform
			// as its target.
			arrow.transform.localPosition = Vector3.up * 3f;
			arrow.target = eater.transform;
			Make.Add<MeshRenderer>("ArrowMesh", arrow.transform);

			eater.body = Make.Add<Animation>("EggmanBody", eater.transform).transform;
			eater.body.gameObject.AddComponent<MeshRenderer>();
			eater.body.gameObject.AddComponent<EggLookAtSonic>();
			eater.origHeadPos = Make.Go("HeadRest", eater.transform).transform;
			eater.origHeadPos.localPosition = new Vector3(0f, 18f, 0f);
			eater.eggmanHead = Make.Add<MeshRenderer>("EggmanHead", eater.transform).transform;
			// The head starts at its rest position; both are children of the eater, so the same
			// local (0, 18, 0) means the same place, y 18 at z 16.
			eater.eggmanHead.localPosition = eater.origHeadPos.localPosition;
			eater.eggmanMouth = Make.Go("Mouth", eater.eggmanHead).transform;
			eater.eggmanMouth.localPosition = new Vector3(0f, -1.5f, 0f);
			// The mouth starts 1.5 below the head, while mouthClosedPos holds a height of -1 for
			// it.
			eater.mouthClosedPos = new Vector3(0f, -1f, 0f);
			eater.wormMouthHoldPos = Make.Go("MouthHold", eater.eggmanMouth).transform;
			eater.mouthParticles = Make.Add<ParticleSystem>("MouthParticles", eater.eggmanMouth);
			// The head-move curve maps 0 to 0 and 1 to 1 in a straight line.
			eater.headMoveCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			eater.worm = Make.Go("MouthWorm", eater.transform);
			eater.wormMouthEnd = Make.Add<Rigidbody>("WormMouthEnd", eater.worm.transform).transform;
			// Both worm ends are Rigidbody children of MouthWorm, one named for the mouth and one
			// for the heron.
			eater.wormSonicEnd = Make.Add<Rigidbody>("WormSonicEnd", eater.worm.transform).transform;
			eater.wormSonic = Make.Go("HeronInBeak", eater.transform);
			eater.stretchSound = Make.Audio("StretchSound", eater.transform, "stretch", true);
			eater.scaleSound = Make.Audio("ScaleSound", eater.transform, "grow");
			eater.popSound = Make.Audio("PopSound", eater.transform, "pop");
			eater.endingSound = Make.Audio("EndingSound", eater.transform, "ending");
			eater.music = Make.Audio("Music", eater.transform, "wormmusic", true);
			// Of the eater's sounds, only the music is set to play on awake.
			eater.music.playOnAwake = true;
			eater.dustParticles = Make.Add<ParticleSystem>("Dust", eater.transform);
			eater.sandDropParticles = Make.Add<ParticleSystem>("SandDrop", eater.transform);
			eater.avalancheSound = Make.Clip("avalanche");
			eater.dialogSound = Make.Clip("dialog");
			// The eater gets the Ground transform that holds the sand.
			eater.holder = holder;
			eater.sonicLandingPos = Make.Go("LandingSpot").transform;
			// The landing spot at z 10 lines up with the camera trigger below, which sits at the
			// same x and z.
			eater.sonicLandingPos.position = new Vector3(0f, 0f, 10f);
			eater.PowersInputPanel = powers;

			// Once the sand is up: the camera backs off on the way, and a step toward the mouth is eaten.
			var camTrigger = Make.Add<BoxCollider>("CameraTrigger");
			camTrigger.isTrigger = true;
			camTrigger.transform.position = new Vector3(0f, 17f, 10f);
			// The 4 by 2 by 4 box centred at y 17 spans y 16 to 18, far above the sand top at y 0.
			camTrigger.size = new Vector3(4f, 2f, 4f);
			camTrigger.gameObject.AddComponent<SecretCameraTrigger>();
			var eat = Make.Add<BoxCollider>("EatTrigger");
			eat.isTrigger = true;
			eat.transform.position = new Vector3(0f, 20f, 14f);
			// The eat trigger spans y 18 to 22 and z 12 to 16, ending at Eggman's z, near the head
			// set 18 up.
			eat.size = new Vector3(4f, 4f, 4f);
			eat.gameObject.AddComponent<SecretEatTrigger>();

			// The ascension dialog is itself a button on the canvas, wired to
			// OnClickedAscensionDialog.
			eater.ascensionDialog = Make.Button("AscensionDialog", canvas, eater.OnClickedAscensionDialog).gameObject;
			eater.ascensionDialogText = Make.Text("AscensionDialogText", eater.ascensionDialog.transform);
			var upload = Make.Add<AscensionUploadDialog>("AscensionUpload", canvas);
			// ShowDialog and Upload both read CodeInput, so it must be assigned before the upload
			// dialog is used.
			upload.CodeInput = Make.Add<InputField>("CodeInput", upload.transform);
			Make.Button("Upload", upload.transform, upload.Upload);
			Make.Button("Cancel", upload.transform, upload.Cancel);
			// The eater holds the upload dialog, whose Upload and Cancel buttons call its own
			// methods.
			eater.AscensionUploadWindow = upload;
		}
	}
}
