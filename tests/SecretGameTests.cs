/*
 * Plays the secret game by moving the character with axis commands until it reaches target points.
 * The tests cover feeding worms, the rising sand, ascension, code uploads to the local services,
 * and the login scene's three states. WalkTo re-reads the Heron and the camera on every step,
 * because scene loads replace both. The login test hosts a Seganet server in a second AppDomain,
 * and it disconnects that server in finally even when an assertion fails, since the server holds a
 * fixed port.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SecretGameTests
{
	/// <summary>
	/// Looked up on every access, because each scene load or reload replaces the object.
	/// </summary>
	static Transform Heron { get { return GameObject.Find("Heron").transform; } }

	/// <summary>
	/// GameObject.Find returns only active objects, so a panel that exists but is hidden counts as
	/// not shown.
	/// </summary>
	static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	// Steers with the axes (relative to the camera, as the controller reads them) until the character stands at x, z.
	static void WalkTo(float x, float z)
	{
		// Moves in steps of up to 1000 four-frame batches and stops within 0.2 units of the
		// target. If the target is never reached, the loop just ends without failing, and a later
		// assertion is what catches it.
		for (int i = 0; i < 1000; i++)
		{
			Vector3 d = new Vector3(x - Heron.position.x, 0f, z - Heron.position.z);
			if (d.magnitude < 0.2f)
				break;
			Vector3 f = Camera.main.transform.forward;
			f.y = 0f;
			// Rotates the world-space direction into the camera's flattened frame, which gives the
			// axis values the controller expects. The strength is scaled by distance over 0.3 and
			// capped at 1, so the character slows near the target; 0.15 units away gives 0.5.
			Vector3 a = Quaternion.Inverse(Quaternion.LookRotation(f)) * d.normalized * Mathf.Min(1f, d.magnitude / 0.3f);
			// InvariantCulture keeps the decimal point as '.', so the command parser reads the
			// axis values the same way in every locale.
			Play.Run(string.Format(CultureInfo.InvariantCulture, "axis Horizontal {0}", a.x), string.Format(CultureInfo.InvariantCulture, "axis Vertical {0}", a.z), "frames 4");
		}
		// Both axes are zeroed so the character does not keep walking during the caller's next
		// waits.
		Play.Run("axis Horizontal 0", "axis Vertical 0");
	}

	[Fact]
	public void EightWormsRaiseTheSandThenEggmanEatsTheHeronAndTheAscensionIsRecordedAndUploaded()
	{
		Play.StartServices();
		Play.Start("secretgame");
		// The character is created before the first wait so that the name tag already shows it in
		// the first frame checked.
		SecretDataTracker.CreateCharacter("HERON");
		string log = Play.Run("wait 1");
		Assert.Equal("<HERON>", Object.FindObjectOfType<TextMesh>().text);
		var sonic = Object.FindObjectOfType<SecretSonic>();
		var arrow = GameObject.Find("ArrowMesh").GetComponent<Renderer>();
		var body = GameObject.Find("EggmanBody").transform;
		var ground = GameObject.Find("Ground").transform;
		for (int i = 0; i < 8; i++)
		{
			// Quacking by a burrow pops the worms near it; walking over one picks it up.
			WalkTo(-3f + 2f * (i % 4), 4f + 2f * (i / 4));
			log += Play.Run("key J", "wait 1");
			if (i == 0)
				Assert.True(sonic.hasWorm && arrow.enabled);
			// Walks back to (0, 13) to hand the carried worm over, which clears hasWorm and the
			// arrow.
			WalkTo(0f, 13f);
			Play.Run(i == 7 ? "wait 2.2" : "wait 2.5");
			Assert.False(sonic.hasWorm || arrow.enabled);
		}
		Assert.Contains("Pinged!", log);
		Assert.Contains("Hit Worm", log);
		// After eight feeds the body's x scale is expected to be 1 + 7 × 1.5, which is 11.5. After
		// the ninth it is expected to be 13.
		Assert.Equal(1f + 7 * 1.5f, body.localScale.x, 1);

		// A ninth worm fed while the sand rises grows him and leaves the rise going.
		var ninth = Object.FindObjectsOfType<SecretWorm>().First(w => !w.GetBuried() && w.worm.gameObject.activeSelf);
		WalkTo(ninth.worm.position.x, ninth.worm.position.z);
		Assert.True(sonic.hasWorm);
		WalkTo(0f, 13f);
		float lastY = 0f;
		// Thirty half-second samples: the ground must never move down between samples and must end
		// at 19.2.
		for (int t = 0; t < 30; t++)
		{
			log += Play.Run("wait 0.5");
			Assert.True(ground.position.y >= lastY);
			lastY = ground.position.y;
		}
		Assert.Equal(19.2f, lastY, 1);
		Assert.Equal(1f + 8 * 1.5f, body.localScale.x, 1);
		Assert.Contains("Got him", log);

		log = Play.Run("wait 20");
		Assert.Contains("ATE SOMNOIC", log);
		Assert.Equal("Sonic Has Ascended!!\nYou have 1 Ascensions", GameObject.Find("AscensionDialogText").GetComponent<UnityEngine.UI.Text>().text);
		Play.Run("click AscensionDialog");
		Assert.Equal(1, SecretDataTracker.GetNumAscended());
		Assert.Null(SecretDataTracker.GetCharacter());
		// "abc-12x" is uploaded as "ABC12", so the code is upper-cased, loses its '-', and keeps
		// five characters.
		log = Play.Run("type CodeInput abc-12x", "click Upload", "wait 1");
		Assert.Contains("ascension upload: {\"name\":\"ABC12\",\"ascensions\":1}", log);
		Assert.Contains("level secretgamelogin", log);

		Play.Run("wait 0.5", "click Play", "wait 0.2");
		// The login scene reads the recorded ascension count back and shows it.
		Assert.Equal("1", GameObject.Find("AscensionText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains("OpenURL: http://sanctuary.example", Play.Run("click ChaoGarden"));
	}

	[Fact]
	public void ACodeWithAnAccentedLetterIsUploadedUnderThatLetter()
	{
		Play.StartServices();
		Play.Start("secretgame", "wait 0.5");
		Object.FindObjectOfType<WormEater>().ShowAscensionUploadDialog();
		// The accented letter survives and is upper-cased to É.
		string log = Play.Run("type CodeInput élan", "click Upload", "wait 1");
		Assert.Contains("ascension upload: {\"name\":\"ÉLAN\",\"ascensions\":1}", log);
	}

	// A Seganet server: legacy Network is one peer per program, so it runs in a second domain of this process.
	static AppDomain seganet;

	/// <summary>
	/// Runs inside the second domain through DoCallBack, so it uses that domain's own Network. It
	/// allows up to 32 connections on port 25000, without NAT.
	/// </summary>
	static void ServeSeganet()
	{
		Network.incomingPassword = "SERVER_PASSWORD";
		Network.InitializeServer(32, 25000, false);
	}

	static void StopSeganet()
	{
		Network.Disconnect();
	}

	[Fact]
	public void LoginShowsOnlyWhenConnectedToSeganetWithASavedCharacter()
	{
		// The first pass has no server running: the scene shows NoAdapterMessage, and Exit returns
		// to the Loader.
		Play.Start("secretgamelogin", "wait 0.5");
		SecretDataTracker.CreateCharacter("HERON");
		Play.Run("click Play", "wait 0.2");
		Assert.True(Shown("NoAdapterMessage"));
		Assert.False(Shown("Login") || Shown("ErrorMessage") || Shown("AscensionPanel") || Shown("ChaoGarden"));
		Assert.Contains("level Loader", Play.Run("click Exit", "frames 1"));

		// The domain shares this one's setup information, so it loads the same assemblies.
		seganet = AppDomain.CreateDomain("Seganet", null, AppDomain.CurrentDomain.SetupInformation);
		seganet.DoCallBack(ServeSeganet);
		try
		{
			// Play.Start makes a fresh data folder, so there is no saved character; with the
			// server connected, the scene shows ErrorMessage.
			Play.Start("secretgamelogin", "wait 0.5", "click Play", "wait 0.2");
			Assert.True(Shown("ErrorMessage"));
			Assert.False(Shown("Login") || Shown("NoAdapterMessage"));

			SecretDataTracker.CreateCharacter("HERON");
			// With a character saved, a reload of the scene shows Login and the connected icon.
			Play.Run("load secretgamelogin", "wait 0.5", "click Play", "wait 0.2");
			Assert.True(Shown("Login") && Shown("ConnectedIcon"));
			Assert.False(Shown("ErrorMessage") || Shown("NoAdapterMessage"));
			Assert.Contains("level secretgame", Play.Run("click Login", "frames 1"));
		}
		finally
		{
			seganet.DoCallBack(StopSeganet);
		}
	}

	[Fact]
	public void ChaoTalksAndFallingOffTheWorldAscendsAndAnUploadSignedWithAnotherKeyIsRefusedButReturnsToTheTitle()
	{
		Play.StartServices();
		Play.Start("secretgame", "wait 0.5");
		SecretDataTracker.CreateCharacter("HERON");
		WalkTo(-4f, 0f);
		Play.Run("key J", "wait 0.5");
		Assert.Equal("CHAO", GameObject.Find("Nametag").GetComponent<UnityEngine.UI.Text>().text);
		// x of 101 is past the edge of the world. The 17 s wait covers the fall and the ascension
		// dialog.
		WalkTo(101f, 0f);
		string log = Play.Run("wait 17");
		Assert.False(Shown("Heron") || Shown("Dialogue"));
		Assert.Contains("You have 1 Ascensions", GameObject.Find("AscensionDialogText").GetComponent<UnityEngine.UI.Text>().text);
		Play.Run("click AscensionDialog");

		// Replaces the key file in the data folder with a different key, so the services refuse
		// the signed upload with 401. The game still returns to the login scene, and the ascension
		// count stays at 1.
		File.WriteAllText(Path.Combine(Application.dataPath, "ascension.txt"), "// not the served key\nanother-key\n");
		log = Play.Run("type CodeInput WORM1", "click Upload", "wait 1");
		Assert.Contains("ascension upload: 401", log);
		Assert.Contains("level secretgamelogin", log);
		Assert.Equal(1, SecretDataTracker.GetNumAscended());
	}
}
