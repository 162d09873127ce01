// Scene set-up for `SeganetServer`: the server program's login screen (LoginController, AudioController, AmplitudeChecker,
// BackgroundController) and the console that ServerController writes to.
using Kender.uGUI;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	static class SeganetServerScene
	{
		public static void Build()
		{
			var camHolder = Make.Go("CamHolder").transform;
			// The camera is a child of CamHolder at local (0, 1, -10); CamHolder is handed to the
			// amplitude checker below, so moving the holder moves the camera.
			var cam = Make.Camera("Main Camera", camHolder);
			cam.transform.localPosition = new Vector3(0f, 1f, -10f);
			var canvas = Make.Add<Canvas>("Canvas").transform;
			Make.Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			var select = Make.Audio("SelectSound", null, "select");
			// Select and deselect sounds are made once at the root and shared by both
			// AudioController and LoginController.
			var deselect = Make.Audio("DeselectSound", null, "deselect");

			var sky = Make.Add<BackgroundController>("Background");
			sky.skyLight = Make.Add<Light>("SkyLight", sky.transform);
			sky.skyLight.intensity = 0.5f;
			sky.skyRenderer = Make.Add<MeshRenderer>("Sky", sky.transform);
			sky.skyRenderer.material = new Material(Shader.Find("Skybox/Gradient"));
			var marble = Make.Add<MeshRenderer>("Marble", sky.transform);
			// One expression gives the same new Material to both the marble renderer and
			// sky.marbleMat.
			marble.material = sky.marbleMat = new Material(Shader.Find("Standard"));
			sky.dayTopColor = new Color(0.35f, 0.65f, 1f);
			sky.dayBottomColor = Color.white;
			sky.nightTopColor = new Color(0.02f, 0.02f, 0.1f);
			sky.nightBottomColor = new Color(0.15f, 0.05f, 0.25f);
			sky.marbleDayColor = Color.white;
			sky.marbleNightColor = new Color(0.2f, 0.2f, 0.4f);
			// The day and night colour pairs are all set here, with the sky starting in day mode.
			sky.isDay = true;
			sky.curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

			var console = Make.Add<ConsoleDisplay>("Console", canvas);
			console.TargetText = Make.Text("ConsoleText", console.transform);
			console.BackgroundText = new[] { Make.Text("ConsoleShadow1", console.transform), Make.Text("ConsoleShadow2", console.transform) };
			// The console gets one live text, two shadow texts and a line prefab; ServerController
			// is then given this console.
			console.TextPrefab = Make.Prefab("ConsoleLine", () => Make.Add<Text>("ConsoleLine"));
			console.TextTarget = Make.Go("ConsoleTarget", console.transform).transform;
			console.LineClip = Make.Clip("consoleblip");
			var server = Make.Add<ServerController>("Server");
			server.ConsoleDisplay = console;

			var audio = Make.Add<AudioController>("MuteButtons", canvas);
			audio.muteButton = Make.Button("Mute", audio.transform, () => audio.SetMute(true)).gameObject;
			audio.unmuteButton = Make.Button("Unmute", audio.transform, () => audio.SetMute(false)).gameObject;
			audio.selectSound = select;
			audio.deselectSound = deselect;
			audio.jazz = Make.Audio("Jazz", null, "jazz", true);
			audio.loudMusic = Make.Audio("LoudMusic", null, "loudserver", true);
			// The distortion filter and amplitude checker sit on the loud music's object, next to
			// that AudioSource.
			audio.distortion = audio.loudMusic.gameObject.AddComponent<AudioDistortionFilter>();
			audio.ampChecker = audio.loudMusic.gameObject.AddComponent<AmplitudeChecker>();
			audio.ampChecker.camHolder = camHolder;
			audio.combo = Make.Add<ComboBox>("ServerType", canvas);
			// The drop-down's item rows: each selects its index.
			for (int i = 0; i < 6; i++)
			{
				// Copying i into index gives each lambda its own value; a for-loop variable is
				// shared, so without the copy every row would set SelectedIndex to 6.
				int index = i;
				Make.Button("ServerType" + i, audio.combo.transform, () => audio.combo.SelectedIndex = index);
			}
			audio.loudServerCheckbox = Make.Button("LoudServerCheckbox", canvas, audio.ToggleLoudMode).gameObject;

			var login = Make.Add<LoginController>("Login", canvas);
			login.UserNameField = Make.Add<InputField>("UserName", login.transform);
			login.PasswordField = Make.Add<InputField>("Password", login.transform);
			Make.Button("LoginButton", login.transform, login.TryLogin);
			login.ServerController = server;
			login.mainCam = cam.gameObject;
			// The X object is made with false as a third argument, 4 above the origin, and given a
			// Rigidbody.
			login.xObj = Make.Go("X", null, false);
			login.xObj.transform.position = new Vector3(0f, 4f, 0f);
			login.xObj.AddComponent<Rigidbody>();
			login.selectSound = select;
			login.deselectSound = deselect;
			login.welcomeAudioClip = Make.Clip("welcome");
		}
	}
}
